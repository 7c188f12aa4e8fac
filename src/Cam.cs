using UnityEngine;

/// <summary>
/// The race camera: follows the main car from behind, at the distance the track's zoom zones ask
/// for (GM.FarCamZoom). It opens on the far view and, when that start shot is over, raises
/// GM.EndStartAnimation, which starts the countdown.
/// </summary>
public class Cam : MonoBehaviour
{
    public enum Zoom
    {
        close,
        normal,
        far
    }

    /// <summary>
    /// Seconds of the start shot.
    /// </summary>
    public float startAnimationTime = 2f;
    /// <summary>
    /// Distance behind the car (x) and height above it (y) for close, normal and far.
    /// </summary>
    public Vector2[] distances = { new Vector2(3f, 1.5f), new Vector2(5f, 2.5f), new Vector2(9f, 5f) };
    public float smooth = 5f;

    private Zoom zoom = Zoom.far;

    void Awake()
    {
        GM.FarCamZoom += SetZoom;
    }

    void OnDestroy()
    {
        GM.FarCamZoom -= SetZoom;
    }

    void Start()
    {
        zoom = Zoom.far;
        Invoke("EndStartAnimation", startAnimationTime);
    }

    void EndStartAnimation()
    {
        zoom = Zoom.normal;
        if (GM.EndStartAnimation != null)
        {
            GM.EndStartAnimation();
        }
    }

    void SetZoom(Zoom z)
    {
        zoom = z;
    }

    void LateUpdate()
    {
        if (GM.mainCar == null)
        {
            return;
        }
        Transform car = GM.mainCar.transform;
        Vector2 d = distances[(int)zoom];
        Vector3 dest = car.position - car.forward * d.x + V3.up * d.y;
        transform.position = Vector3.Lerp(transform.position, dest, Time.deltaTime * smooth);
        transform.LookAt(car);
    }
}
