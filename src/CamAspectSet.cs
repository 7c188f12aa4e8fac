/*
 * Reapplies the inspector aspect to the camera every frame, so edits show live.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CamAspectSet : MonoBehaviour
{
    [Range(.1f, 2f)]
    public float aspect = 1f;

    private void Update()
    {
        camera.aspect = aspect;
    }
}
