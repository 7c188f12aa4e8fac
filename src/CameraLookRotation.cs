/*
 * When a car enters the trigger, turns and moves the car root's Pivotte child each frame for
 * Seconds seconds, then destroys this object.
 */
using UnityEngine;

public class CameraLookRotation : MonoBehaviour
{
    bool Enter;
    public Vector3 CameraRotation;
    public Vector3 CameraMovement;
    Transform Point;
    public float Seconds;
    float TimeToDead;
	
	void Update ()
	{
        if (Enter)
        {
            // Seconds also scales speed. With Seconds 2 and rotation 10, the total turn is 10 × 2
            // × 2 = 40 degrees.
            Point.Rotate(CameraRotation * Time.deltaTime * Seconds, Space.World);
            Point.Translate(CameraMovement * Time.deltaTime * Seconds, Space.World);

            if (Time.time >= TimeToDead)
                Destroy(this.gameObject);
        }
	}

    void OnTriggerEnter(Collider Car)
    {
        // Turning off the collider makes the trigger fire only once.
        this.collider.enabled = false;
        Point = Car.transform.root.FindChild("Pivotte");
        TimeToDead = Time.time + Seconds;
        Enter = true;

    }
}
