/*
 * Spins the object and bobs it between its start height and twice height above, only while it is
 * visible.
 */
using UnityEngine;

public class PowerUpAnim : MonoBehaviour {

	public float speedRotation = 5;
	public float speedHover = 180;
	public float height = 0.5F;
	
	float count = 0;
	Vector3 oPos;
	
	void Start() {
        oPos = transform.position;
	}
	
	void Update() {
        if (renderer.isVisible)
        {
            transform.Rotate(V3.up * speedRotation * Time.deltaTime);
            // count is in degrees, so speedHover 180 gives one bob every two seconds.
            transform.position = oPos + V3.up * Mathf.Cos(count * Mathf.Deg2Rad) * height + V3.up * height;
            count += speedHover * Time.deltaTime;
        }
    }
	
}
