/*
 * When a car triggers it, this pickup spawns one random power-up, gives it the car, blasts its
 * pieces apart and plays a bang.
 */
using UnityEngine;

public class RandomGround : PowerUpGround {
    [SerializeField] private GameObject[] activate;
    [SerializeField] private AudioClip bangSound;

    override public PowerUpActive Activate(Car car) {
        // The int Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked.
        GameObject activateObject = Instantiate(activate[Random.Range(0, activate.Length)], transform.position, transform.rotation) as GameObject;
        // The delay lets the debris and the bang below play out first.
        Destroy(gameObject, 5);
        PowerUpActive powerUpActive = activateObject.GetComponent<PowerUpActive>();
        powerUpActive.InitPowerUp(car);

        collider.enabled = false;
        rigidbody.isKinematic = true;
        // Children without colliders are removed; the rest are pushed outward from this object's
        // centre.
        foreach (Transform t in transform) {
            if (t.collider == null) {
                Destroy(t.gameObject);
            } else {
                t.collider.enabled = true;
                t.rigidbody.isKinematic = false;
                t.rigidbody.AddExplosionForce(200, transform.position, 10);
            }
        }

        audio.Stop();
        audio.clip = bangSound;
        audio.Play();
        return powerUpActive;
    }
}
