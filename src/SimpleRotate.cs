/*
 * Rotates by speed degrees per second on each axis while visible.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {
    public Vector3 speed = Vector3.up;

    void Update()
    {
        if (renderer.isVisible)
        {
            transform.Rotate(speed * Time.deltaTime);
        }
    }
}
