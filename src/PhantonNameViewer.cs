/*
 * Each LateUpdate turns this object to face along target's forward axis.
 */
using UnityEngine;

public class PhantonNameViewer : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        transform.rotation = Quaternion.LookRotation(target.forward);
    }
}
