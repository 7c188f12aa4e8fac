using UnityEngine;

/// <summary>
/// The visible wheel of a wheel collider: it turns about its up axis by steerAngle.
/// </summary>
public class WheelSincronize : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;

    [HideInInspector]
    public float steerAngle;

    private Vector3 oRot;

    void Start()
    {
        oRot = transform.localEulerAngles;
    }

    void Update()
    {
        Vector3 rot = oRot;
        rot.y += steerAngle;
        transform.localEulerAngles = rot;
    }
}
