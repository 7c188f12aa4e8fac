using UnityEngine;
/// <summary>
/// THIS SCRIPT WAS FOR TESTING ONLY
/// </summary>
public class FollowObjectOnGround : MonoBehaviour {

	void LateUpdate () {
		if(GM.mainCar==null)return;
		RaycastHit raycast;
		if(Physics.Raycast(GM.mainCar.transform.position,V3.down,out raycast,512))
		{
			transform.position=raycast.point+V3.up*.01f;
		}
	}
}
