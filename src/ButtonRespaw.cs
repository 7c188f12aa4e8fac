using UnityEngine;

/// <summary>
/// This script is to add the logic to the respawn button
/// </summary>
public class ButtonRespaw : MonoBehaviour {
	public BasicButton button;
	ShowAndHideAnim anim;
	bool show;
	float lastTime;
	void Awake ()
	{
		anim=GetComponent<ShowAndHideAnim>();
		anim.HideImd();
		button.onClick+=OnButtonRespawClick;
		GM.NewLap+=StartButton;
		enabled=false;
	}
	
	void OnDestroy()
	{
		GM.NewLap-=StartButton;
	}
	
	/// <summary>
	/// The logic to show the respawn button, we do this by checking the player car velocity
	/// </summary>
	void Update () 
	{
		// Without a recorded lastCollider there is no spot to respawn at, so the button is never
		// offered.
		if(GM.mainCar.lastCollider==null)return;
		if(GM.mainCar.velMag<.5f)
		{
			// After a respawn, the button stays hidden for 2 seconds even if the car is stopped.
			if(Time.time-lastTime<2)return;
			show=true;
			anim.Show();
		}
		else
		{
			if(show)
			{
				anim.Hide();
				show=false;
			}
		}	
	}
	
	/// <summary>
	/// This is called when the respawn button is clicked
	/// </summary>
	void OnButtonRespawClick()
	{
		GM.mainCar.RepositionAt(GM.mainCar.lastCollider.transform);
		anim.Hide();
		show=false;
		lastTime=Time.time;
	}
	
	void StartButton()
	{
		// Enables checking only from the first lap event, and only once.
		GM.NewLap-=StartButton;
		enabled=true;
	}
}
