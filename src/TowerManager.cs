/*
 * Hides this object's sprite at start and shows it after any left mouse click, wherever the click
 * lands.
 */
using UnityEngine;

public class TowerManager : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;


    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            spriteRenderer.enabled = true;
        }
    }
}
