/*
 * Component type that Enemy keeps a serialized reference to.
 */
using UnityEngine;

public class holytree : MonoBehaviour
{
    public void AddTreeDamage()
    {
        

    }
}
