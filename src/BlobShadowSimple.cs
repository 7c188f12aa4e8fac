using UnityEngine;

/// <summary>
/// This script is the shadow belonging to a specific car
/// </summary>
public class BlobShadowSimple : MonoBehaviour {
	/// <summary>
	/// Simple :P The texture is duplicated per car
	/// </summary>
	public Transform car;
	Material mat;
	void Awake ()
	{
		mat=renderer.material;
	}
	
	void LateUpdate () 
	{
		RaycastHit ray;
		// The ray starts .2 above the car so it still hits ground the car is resting on.
		if(Physics.Raycast(car.position+V3.up*.2f,V3.down,out ray,512))
		{
			// Lifted .05 along the normal to avoid z-fighting with the ground.
			transform.position=ray.point+ray.normal*.05f;
			var q=Quaternion.FromToRotation(V3.right,ray.normal);
			q.SetLookRotation(car.forward,V3.down);
			transform.rotation=q*Quaternion.Euler(-90,0,180);
			if(!renderer.enabled)renderer.enabled=true;
			var col=mat.color;
			// Fades linearly with height: fully clear once the car is 1 unit above the ground.
			col.a=Mathf.Clamp01(1-Vector3.Distance(car.position,transform.position));
			mat.color=col;
		}
		else if(renderer.enabled)
		{
			renderer.enabled=false;
			return;
		}
	}
}
