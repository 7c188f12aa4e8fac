using UnityEngine;

/// <summary>
/// The power-up a car holds, made from GM.powerUps, and what happens when it is released: a
/// PowerUpGround is left on the track behind the car for the cars that hit it, a PowerUpActive
/// alone acts on the car itself (double coins, magnet).
/// </summary>
public class PowerUpUser
{
    /// <summary>
    /// How far behind the car a released ground power-up is left, so the car does not hit it.
    /// </summary>
    private const float DROP_DISTANCE = 2f;

    private GameObject item;
    private Car car;
    private float createdTime;

    /// <summary>
    /// Creates power-up 'index' held by the car at the local offset.
    /// </summary>
    public static PowerUpUser Create(int index, Transform car, Vector3 offset)
    {
        PowerUpUser pu = new PowerUpUser();
        pu.car = car.GetComponent<Car>();
        pu.createdTime = Time.time;
        pu.item = Object.Instantiate(GM.powerUps[index], car.position, car.rotation) as GameObject;
        pu.item.transform.parent = car;
        pu.item.transform.localPosition = offset;
        // Held, it touches nothing.
        if (pu.item.collider != null)
        {
            pu.item.collider.enabled = false;
        }
        return pu;
    }

    /// <summary>
    /// Released once the shuffle of GM.POWERUP_WAIT seconds is over.
    /// </summary>
    public bool CanRelease
    {
        get { return item != null && Time.time - createdTime >= GM.POWERUP_WAIT; }
    }

    /// <summary>
    /// -1 when released behind the car, 0 when it acts on the car itself.
    /// </summary>
    public int ReleaseDirection
    {
        get
        {
            if (item == null) return 0;
            return item.GetComponent<PowerUpGround>() != null ? -1 : 0;
        }
    }

    public void DestroyPU()
    {
        if (item != null)
        {
            Object.Destroy(item);
        }
        item = null;
    }

    public void Release()
    {
        if (item == null)
        {
            return;
        }
        GameObject released = item;
        item = null;
        released.transform.parent = null;

        if (released.GetComponent<PowerUpGround>() != null)
        {
            Transform t = car.transform;
            released.transform.position = t.position - t.forward * DROP_DISTANCE;
            if (released.collider != null)
            {
                released.collider.enabled = true;
            }
            return;
        }

        PowerUpActive active = released.GetComponent<PowerUpActive>();
        if (active != null)
        {
            active.InitPowerUp(car);
        }
    }
}
