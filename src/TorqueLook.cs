/*
 * Turns the car with a yaw torque from a proportional controller toward a desired direction and
 * publishes the matching steering angle. AI cars aim at their path target plus a push away from
 * cars within 5 units. The player blends the heading set through GM.SetWheelRotation with the
 * target direction according to speed. SetAI subscribes only non-AI cars to the camera and wheel
 * events, and force stays small until GM.Start scales it.
 */
using UnityEngine;

public class TorqueLook : MonoBehaviour {
	Vector3 direction;
	Vector3 backDir;
	float force;
	Car car;
	AITarget aiTarget;
	VectorPid headingController=new VectorPid(60,0,0);
	public float angle { get; set; }
	
	void Awake()
	{
		GM.Start+=StartRunning;
		car=GetComponent<Car>();
		car.SetAICallBack+=SetAI;
	}
	
	void SetAI(bool ai)
	{
		if(ai)
		{
			GM.SetCamera -= SetCamera;
			GM.SetWheelRotation -= SetWheelRotation;
			headingController=new VectorPid(80,0,0);
		}
		else
		{
			GM.SetCamera += SetCamera;
			GM.SetWheelRotation += SetWheelRotation;
			headingController=new VectorPid(40,0,0);
		}
	}
	
	void Start () 
	{
		GM.SetWheelRotation(direction=transform.forward);
		force = .01f;
	}
	
	void OnDestroy()
	{
		GM.SetCamera -= SetCamera;
		GM.SetWheelRotation -= SetWheelRotation;
		GM.Start-=StartRunning;
		car.SetAICallBack-=SetAI;
	}
	
	void StartRunning()
	{
		force = car.torqueLookForce * 0.25f;
	}
	
	void FixedUpdate () 
	{
		if(aiTarget==null)
		{
			aiTarget=car.aiTarget=AITarget.Create(GM.mainPath,transform);
			aiTarget.car=car;
		}
		
		if(car.AI)
		{
			direction = Vector3.Normalize(aiTarget.transform.position - transform.position);
			//Collision avoidance
			int amount=0;
			var collisionVector=Vector3.zero;
			for(int i=0,c=GM.cars.Length;i<c;i++)
			{
				Car o=GM.cars[i];
				if(o==car)continue;
				float mag=Vector3.Distance(transform.position,o.transform.position);
				if(mag>5)continue;
				mag=5-mag;
				// The weight grows with the cube of closeness: a car 3 units away scales the
				// offset by (5-3)^3=8, and one 4.5 away by only 0.125.
				collisionVector+=(transform.position-o.transform.position)*mag*mag*mag;
				amount++;
			}
			int finalAmount=0;
			var finalAvoidVector=Vector3.zero;
			if(amount>0)
			{
				finalAvoidVector+=collisionVector/amount*.01f;
				finalAmount++;
			}
			if(finalAmount>1)
			{
				finalAvoidVector/=finalAmount;
			}
			direction+=finalAvoidVector;
		}
		else
		{
			var blend=car.velMag/(car.properties.speed*GM.maxVel)*.5f;
			direction=backDir*(1-blend)+Vector3.Normalize(aiTarget.transform.position - transform.position)*blend*.8f;
		}
		
		var directionForce=direction*force*car.wheelsOnTheGround;
		var forward=transform.forward;
		
		var cError = Vector3.Cross(forward, directionForce);
		
		var headingRate=headingController.Update(cError,Time.fixedDeltaTime);
		// Only the y component is kept, so AddRelativeTorque turns the car about its own up axis.
		headingRate.x=headingRate.z=0;
		rigidbody.AddRelativeTorque(headingRate);
		var sdn = Vector3.Cross(V3.up, forward); //get a vector perpendicular to car-desired
		// The signed angle between the desired direction and forward is positive when it lies on
		// sdn's side, then clamped to ±40 degrees.
		angle=Mathf.Clamp((Vector3.Angle(directionForce, forward) * (Vector3.Dot(directionForce, sdn)>0 ? 1 : (-1))),-40,40);
	}
	
	void SetWheelRotation(Vector3 dir)
	{
		if(car.AI)return;
		backDir=new Vector3(dir.x,0,dir.y);
	}
	
	void SetCamera(int camIndex)
	{
		if(camIndex==0)
		{
			enabled=true;
			GM.SetWheelRotation(direction=transform.forward);
		}
		else
		{
			enabled=false;
		}
	}
}
