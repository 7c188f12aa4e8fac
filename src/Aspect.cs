/*
 * Sets the camera aspect once at start: 3:4 when the screen is taller than wide, otherwise 3:2.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Aspect : MonoBehaviour
{
    void Start()
    {
        if (Screen.height > Screen.width)
        {
            camera.aspect = 3f / 4f;
        }
        else
        {
            camera.aspect = 3f / 2f;
        }
    }
}
