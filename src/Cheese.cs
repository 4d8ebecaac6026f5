/*
 * Keeps the player's cheese balance and shows it as "Cheese: N" in a Text on the same object.
 * Other classes change the balance through static methods that act on the last instance whose
 * Start ran, so Start must run before either method is called.
 */
using UnityEngine;

using UnityEngine.UI;

public class Cheese : MonoBehaviour
{
    [SerializeField]
    public int AmountCheese = 20;
    private static Cheese instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public static void IncreaseAmountCheese()
    {
        // Enemy.Damage calls this once, when an enemy reaches zero health.
        instance.AmountCheese += 1;

        instance.GetComponent<Text>().text = "Cheese: " + instance.AmountCheese.ToString();
    }


    public static void DecreaseAmountCheese()
    {
        instance.AmountCheese -= 5;

        instance.GetComponent<Text>().text = "Cheese: " + instance.AmountCheese.ToString();
    }

}
