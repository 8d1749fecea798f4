/*
 * Pins this object at a fixed world offset from its parent, with no rotation.
 */
using UnityEngine;

public class WorldOffset : MonoBehaviour 
{
    [SerializeField]
    private Vector3 offset;

    void LateUpdate()
    {
        transform.position = transform.parent.position + offset;
        transform.rotation = Quaternion.identity;
    }
}
