/*
 * Shows one tournament's circuits as clickable frames and starts the chosen circuit's race. Each
 * Frame loads its level image from Resources and shows the saved finishing position with up to
 * three stars. A frame is clickable only when that image loads. A click spends one health point
 * and sets the shared cantSelect lock. Half a second later the parent TournamentFrame records the
 * level name and loads either the tutorial or the normal circuit loading scene.
 */
using UnityEngine;

public class TournamentFrame : MonoBehaviour {
	
	/// <summary>
	/// One circuit slot. It is filled by Configure, and OnClick starts the race.
	/// </summary>
	[System.Serializable]
	public class Frame
	{
		public BasicButton buttonFrame;
		public Renderer frame;
		public Renderer position;
		
		public Renderer star1;
		public Renderer star2;
		public Renderer star3;
		
		/// <summary>
		/// Static, so it is shared by every frame. An accepted click sets it, and loadLevelFrame
		/// clears it, so only one level load is pending at a time.
		/// </summary>
		public static bool cantSelect;
		
		/// <summary>
		/// Kept so that Unload can release the texture again.
		/// </summary>
		private Texture imag;
		private string nameL;
		
		
		public void Configure(string levelName, Texture outFrame, Texture[] positions)
		{
			// Releases the previous texture before this slot is reused for another circuit.
			Unload ();
			
			imag = Resources.Load("Textures/Levels/"+levelName, typeof(Texture)) as Texture;
			nameL = levelName;
			
			// The key is the tournament name, the level name and "P". For example, "Desert" and
			// "Dunes" give "DesertDunesP".
			var keyPos = TournamentControl.lastTournament.name+nameL+"P";
			if(GhostPrefs.HasKey(keyPos))
			{
				// The clamp keeps the index inside positions. A saved 1 shows positions[1] and two
				// stars. A saved 3 or more shows the position with no stars.
				var pos = Mathf.Clamp(GhostPrefs.GetInt(keyPos,5),0,positions.Length - 1);
				position.material.mainTexture = positions[pos];
			
				position.enabled = true;
				star1.enabled    = false;
				star2.enabled    = false;
				star3.enabled    = false;
			
				switch(pos)
				{
					case 0:
						star1.enabled = true;
						star2.enabled = true;
						star3.enabled = true;
					break;
					case 1:
						star1.enabled = true;
						star2.enabled = true;
					break;
					case 2:
						star1.enabled = true;
					break;
				}
			}
			else
			{
				position.enabled = false;
				star1.enabled = false;
				star2.enabled = false;
				star3.enabled = false;
			}
			
			// Without a level image, the slot shows outFrame and its button is blocked.
			if(imag == null)
			{
				frame.material.mainTexture = outFrame;
				buttonFrame.onClick = null;
				buttonFrame.block   = true;
			}
			else
			{
				frame.material.mainTexture = imag;
				buttonFrame.onClick = OnClick;
				buttonFrame.block   = false;
			}
		}
		
		private void OnClick()
		{
			if(cantSelect)
				return;
			
			iTween.PunchScale(frame.transform.parent.gameObject, iTween.Hash("x",1,"y",1,"islocal",true));
			
			//Health
			if(HealthMoto.health <= 0)
			{
				EnergyPopUp.Show();
				return;
			}
			else 
				HealthMoto.health--;
			
			HealthMoto.SaveHealth(HealthMoto.health);
			
			cantSelect = true;
			PlaySound.Play("ButtonGeneric");
			
			// Expects the frame renderer to sit two levels below the TournamentFrame object.
			var tournamentFrame = frame.transform.parent.parent.GetComponent<TournamentFrame>();
			tournamentFrame.WaitLoadLevel(nameL);
		}
		
		public void Unload()
		{
			frame.material.mainTexture = null;
			if(imag != null)
				Resources.UnloadAsset(imag);
		}
	}
	
	public Frame[] frames;
	
	[HideInInspector]
	public ShowAndHideAnim anim;
	
	public void SetUp ()
	{
		anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd();	
	}
	
	public void Configure(TournamentMode.CircuitDesc[] circuits, Texture outFrame, Texture[] positions)
	{
		for (int i = 0; i < frames.Length; i++) 
		{
			// Frames beyond the circuit count are configured with an empty name.
			frames[i].Configure(i < circuits.Length ? circuits[i].name : string.Empty, outFrame, positions);
		}
		
		gameObject.SetActive(true);
	}
	
	private string levelToLoad;
	public void WaitLoadLevel(string levelName)
	{
		levelToLoad = levelName;
		// The 0.5 second delay lets the punch animation and click sound play before the scene
		// changes.
		Invoke ("loadLevelFrame", 0.5f);
	}
	
	private void loadLevelFrame()
	{
		// The flag is static and outlives the scene, so it must be cleared before leaving.
		Frame.cantSelect = false;
		
		GA.API.Design.NewEvent("Adventure:" + TournamentControl.lastTournament.name.Replace(" ", string.Empty) + ":" + levelToLoad);

		LoadCircuit.levelName = levelToLoad;
		MainMenu.BackFromRace = true;
		
		if(TournamentControl.lastTournament != null)
		{
			// A circuit marked as a tutorial gets its own loading scene.
			var cir = TournamentControl.lastTournament.GetCircuit(levelToLoad);
			if(cir != null && cir.tutorial)
			{
				//Tournament first circuit,, the TUTORIAL!!! :D
				Application.LoadLevel("LoadCircuitTutorial");
				return;
			}
		}
		
		Application.LoadLevel("LoadCircuit");
	}
	
}
