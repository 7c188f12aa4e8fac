using UnityEngine;

/// <summary>
/// THIS SCRIPT WAS FOR TESTING ONLY
/// </summary>
public class FollowObject : MonoBehaviour {
	public Transform target;
	void LateUpdate () {
		var pos=transform.position;
		transform.position=target.position+target.forward*5;
		var newPos=transform.position;
		// Only horizontal position follows the target; the height is kept.
		newPos.y=pos.y;
		transform.position=newPos;
	}
}
