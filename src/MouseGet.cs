/*
 * On a press, shows the first child image and clones the scene object named "Bullet" at that
 * image's position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseGet : MonoBehaviour, IPointerDownHandler
{

    private Sprite sprite;
    private GameObject objToSpawn;
    private Image imageChild;

    public void OnPointerDown(PointerEventData eventData)
    {
        imageChild = transform.GetChild(0).GetComponent<Image>();
        imageChild.enabled = true;
        Debug.Log(imageChild);
        Attack();
    }
    public void Attack()
    {
        GameObject bullet = GameObject.Find("Bullet");
        imageChild = transform.GetChild(0).GetComponent<Image>();
        // The clone is created at mouse screen coordinates and then moved onto the child image, so
        // only the final position counts.
        var bulletInstanz = Instantiate(bullet, Input.mousePosition, Quaternion.identity);
        Debug.Log("Tower X:" + imageChild.transform.position.x);
        Debug.Log("Bullet X:" + bulletInstanz.transform.position.x);
        bulletInstanz.transform.position = imageChild.transform.position;
    }

}
