/*
 * Publishes this object's children, in hierarchy order, as the static path every Enemy follows.
 */
using UnityEngine;

public class WayPoints : MonoBehaviour
{
    public static Transform[] points;
    
    void Awake()
    {
        // Each Awake rebuilds the array, so a second WayPoints object would replace it.
        points = new Transform[transform.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = transform.GetChild(i);
        }
    }
}
