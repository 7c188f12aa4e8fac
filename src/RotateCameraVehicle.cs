/*
 * Orbits the camera around target. OnEnable tweens the camera to a fixed pose over 0.5 seconds and
 * accepts touch input only after that. In FixedUpdate, one finger rotates the camera and two or
 * more pinch-zoom. A touch whose ray hits a collider skips the frame.
 */
using UnityEngine;

public class RotateCameraVehicle : MonoBehaviour {

	public float CameraSpeed = 25;
	private float xSpeed = 75,
	ySpeed = 25,
	minDistance = 1.5f, 
	maxDistance = 4.0f, 
	distance;
	
	public int yMinLimit = 0, 
	yMaxLimit = 80;
	float x ,y;

	public Transform target, Element;
	public Camera RayCamera;
	private RaycastHit Hit;
	private Ray _Ray;

	private bool EnableScript;

	void OnEnable()
	{
		// The orbit radius starts as the target-to-Element distance and is clamped to 1.5–4 only
		// once a pinch runs ZoomCamera.
		distance = Vector3.Distance(target.position,Element.position);

		Vector3 angles = this.transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(190.7f,-18.5f,4.2f),"time",0.5f));
		iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(2.6f,262.9f,0f),"time",0.5f));
		Invoke("RealEnable",0.5f);
	}

	void OnDisable()
	{
		EnableScript = false;
	}

	private void RealEnable()
	{
		EnableScript = true;
	}

	void FixedUpdate ()
	{
		if(target && Element && EnableScript)
		{
			if(Input.touchCount > 0)
			{
				if(Input.touchCount == 1)
				{
					_Ray = RayCamera.ScreenPointToRay(Input.GetTouch(0).position);

					// A hit within 100 units returns early, which also skips the position update
					// for this frame.
					if(Physics.Raycast(_Ray,out Hit,100))
					{
						if(Hit.collider != null)
						{
							return;
						}
					}

					// A 10-pixel drag turns yaw by 10 × 75 × 0.01 = 7.5 degrees.
					x += Input.GetTouch(0).deltaPosition.x * xSpeed * 0.01f;
					y -= Input.GetTouch(0).deltaPosition.y * ySpeed * 0.01f;
				}
				else
				{
					foreach (Touch touch in Input.touches)
					{
						_Ray = RayCamera.ScreenPointToRay(touch.position);
						
						if(Physics.Raycast(_Ray,out Hit,100))
						{
							if(Hit.collider != null)
							{
								return;
							}
						}
					}

					ZoomCamera();
				}
			}
			
			// Pitch is kept between 0 and 80 degrees.
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// The camera sits distance units behind target along the rotation. For example, yaw 0,
			// pitch 0 and distance 2 give target + (0, 0, -2).
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			// In FixedUpdate, Time.deltaTime is the fixed step, so 0.02 × 25 = 0.5 moves halfway
			// each step. The 0.1 shift to the right is added every step.
			transform.position = Vector3.Lerp(transform.position,position,Time.deltaTime * CameraSpeed) + transform.right * 0.1f;
			transform.rotation = rotation;
		}
	}

	void ZoomCamera()
	{
		DetectTouchMovement.Calculate();
		
		if (Mathf.Abs(DetectTouchMovement.pinchDistanceDelta) > 0) // pinch
		{
			// Zoom scales with the current distance. At distance 2 with a delta of 10, the result
			// is 2 + 10 × 2 × 0.025 = 2.5.
			distance += DetectTouchMovement.pinchDistanceDelta * distance * 0.025f;
		}
		
		distance = Mathf.Clamp(distance, minDistance, maxDistance);
	}
	
	void OnDrawGizmos()
	{
		if(target && Element)
		{
			Debug.DrawLine(target.position,Element.position);
		}
	}
	
	/// <summary>
	/// Wraps once by 360, so -370 becomes -10, then clamps that to the limits.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		
		return Mathf.Clamp(angle, min, max);
	}
	
	void OnGUI()
	{
	}
}
