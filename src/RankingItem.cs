using UnityEngine;

public class RankingItem : MonoBehaviour {

	/// <summary>
	/// The user name text.
	/// </summary>
	[SerializeField]
	private TextMesh txUserName;
	/// <summary>
	/// The user time text.
	/// </summary>
	[SerializeField]
	private TextMesh txUserTime;
	/// <summary>
	/// The user position text.
	/// </summary>
	[SerializeField]
	private TextMesh txUserPosition;
	
	/// <summary>
	/// Sets the User propieties.
	/// </summary>
	/// <param name="name">User Name.</param>
	/// <param name="time">User Time.</param>
	/// <param name="position">User Position.</param>
	public void UserPropieties(string name, float time, string position, bool convertTime = true)
	{
		txUserName.text = name;
		// With convertTime false, time is shown as a multiplier of at least two digits: 3.0
		// becomes "x03".
		txUserTime.text = convertTime ? CupFrame.TimeFormat(System.TimeSpan.FromSeconds(time)) : "x" + time.ToString("00");
		txUserPosition.text = position;
	}
	
}
