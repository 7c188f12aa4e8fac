using UnityEngine;

/// <summary>
/// A power-up lying on the track (tag "PUA"): the car that hits it gets its effect. The effect is
/// the PowerUpActive on this same object, which moves onto the car.
/// </summary>
public class PowerUpGround : MonoBehaviour
{
    public virtual PowerUpActive Activate(Car car)
    {
        // Hit once: it stops being a pickup and becomes the effect on the car.
        collider.enabled = false;
        PowerUpActive powerUpActive = GetComponent<PowerUpActive>();
        powerUpActive.InitPowerUp(car);
        return powerUpActive;
    }
}
