/*
 * Tracks which menu screen is active by listening to IM's navigation events. SetUp subscribes the
 * handlers and OnDestroy removes them, so SetUp must run once before ThatState follows the menus.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	
	public enum CameraState {
		Customize,
		TournamentList,
		Tournament
	}
	
	[HideInInspector]
	public CameraState ThatState;
	
	
	public void SetUp () {
		
		IM.ShowMainMenu += UnactiveTournamentMode;
		IM.ShowCustomize += UnactiveTournamentModeS;
		IM.ShowTournament += ActiveTournamentModeTorneo;
		IM.ShowTournamentList += ActiveTournamentMode;
		
	}
	
	void OnDestroy () {
		
		IM.ShowMainMenu -= UnactiveTournamentMode;
		IM.ShowCustomize -= UnactiveTournamentModeS;
		IM.ShowTournament -= ActiveTournamentModeTorneo;
		IM.ShowTournamentList -= ActiveTournamentMode;
		
	}
	
	void ActiveTournamentMode () {
		
		ThatState = CameraState.TournamentList;
		
	}
	
	/// <summary>
	/// Adapter that drops the customize state, so the customize event gives the same result as the
	/// main-menu event.
	/// </summary>
	public void UnactiveTournamentModeS (OptionsController.CustomState state) {
		UnactiveTournamentMode ();
	}
	
	public void UnactiveTournamentMode () {
		
		ThatState = CameraState.Customize;
		
	}
	
	void ActiveTournamentModeTorneo (TournamentMode.TournamentDesc obj) {
		
		ThatState = CameraState.Tournament;
		
	}
	
}
