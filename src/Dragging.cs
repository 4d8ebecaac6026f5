/*
 * Lets the player drag a UI icon to place a unit. Pressing shows the AttackerMouse image, and
 * beginning a drag shows that object's second child image. While dragging, the icon follows the
 * cursor in screen space and an optional preview object follows it in world space. Releasing
 * spawns MouseObject if the cheese balance allows, then hides the drag image and resets the icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dragging : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 initialPosition;
    public GameObject worldObject;
    public GameObject MouseObject;
    public Image AttackerMouse;
    void Start()
    {
        // Stored so OnEndDrag can snap the icon back.
        initialPosition = transform.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // Needs a scene object named AttackerMouse that has an Image component.
        GameObject.Find("AttackerMouse").GetComponent<Image>().enabled = true;

    }
    public void OnBeginDrag(PointerEventData eventData)
    {

        // The image at child index 1 stays visible for the length of the drag.
        var up = GameObject.Find("AttackerMouse").transform.GetChild(1).GetComponent<Image>();
        up.enabled = true;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log(Input.mousePosition);
        // The icon is a UI element, so it follows raw screen coordinates.
        transform.position = Input.mousePosition;

        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(eventData.position);
        // The screen-to-world conversion keeps the camera's z; setting it to zero puts the preview
        // on the 2D plane.
        worldPosition.z = 0;
        Debug.Log(worldPosition);
        if (worldObject != null)
        {
            worldObject.transform.position = worldPosition;
        }
    }
    /// <summary>
    /// Drops a copy at the cursor, flattened to z 0 so the camera sees it, and charges 5 cheese
    /// while the balance covers that; then returns the icon.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Reads the first Cheese found. The threshold equals the 5 that DecreaseAmountCheese
        // subtracts, so a balance of 5 drops to 0 and a balance of 4 places nothing.
        if (FindObjectsOfType<Cheese>()[0].AmountCheese >= 5)
        {
            var g = Instantiate(MouseObject, Input.mousePosition, Quaternion.identity);
            g.transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
            g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, 0);
            // Subtractig 5 from the cheese account when instanziating
            Cheese.DecreaseAmountCheese();
        }


        // Runs whether or not a unit was placed.
        var up = GameObject.Find("AttackerMouse").transform.GetChild(1).GetComponent<Image>();
        up.enabled = false;
        transform.position = initialPosition;
    }
}
