using UnityEngine;

/// <summary>
/// The garage's interface buttons.
/// </summary>
public class InterfaceButtons : MonoBehaviour
{
	/// <summary>
	/// Called by ConfirmItem once a part choice is over and no other part screen follows: the camera
	/// goes back to turning the bike, and the buttons are shown again.
	/// </summary>
	public void CustomIsSaved()
	{
		CameraBehaviour.State = CameraBehaviour.Phase.Close;
		gameObject.SetActive(true);
	}
}
