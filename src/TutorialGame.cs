/*
 * Shows in-race tutorial panels on circuits marked tutorial, and destroys itself on any other
 * circuit. Race start, a new lap, a power-up icon, a coin and the main car hitting a box each show
 * their panel once and then unsubscribe. While a panel is up, time runs at 1% and volume at 10%.
 * The close button returns both to normal and hides every panel.
 */
using UnityEngine;

public class TutorialGame : MonoBehaviour {

	public GameObject tutorialBox;
	public GameObject tutorialCoins;
	public GameObject tutorialControl;
	public GameObject tutorialPowerUps;
	public GameObject tutorialTouch;
	
	public Collider pauseCollider;
	
	private bool touch;
	
	public BasicButton closeButton;
	public GameObject back;

	void Awake () {
		
		GM.Start += RaceStarted;
		GM.NewLap += RotateWheel;
		GM.SetPowerUpIcon += ShowPowerUp;
		GM.GotCoin += GotCoin;
		GM.CarBoxCollider += BoxCollision;
		
		
		closeButton.onClick += closeClick;
	}
	void OnDestroy(){
		GM.Start -= RaceStarted;
		GM.NewLap -= RotateWheel;
		GM.SetPowerUpIcon -= ShowPowerUp;
		GM.GotCoin -= GotCoin;
		GM.CarBoxCollider -= BoxCollision;
		
		closeButton.onClick -= closeClick;
	}
	
	void Start(){
		
		// Destroying here still runs OnDestroy, which removes the handlers added in Awake.
		if(GM.currentCircuit == null || !GM.currentCircuit.tutorial){
			Destroy(gameObject);
			return;
		}
		
		tutorialBox.SetActive(false);
		tutorialCoins.SetActive(false);
		tutorialControl.SetActive(false);
		tutorialPowerUps.SetActive(false);
		tutorialTouch.SetActive(false);
		back.SetActive(false);
		
		closeButton.gameObject.SetActive(false);
	}
	
	void RaceStarted(){
		if(!touch)
			ActivateTutorial(tutorialTouch);
		
		// Unsubscribes whether or not the panel was shown, so this check happens only at the first
		// start.
		GM.Start -= RaceStarted;
	}
	
	void RotateWheel(){
		ActivateTutorial(tutorialControl);
		GM.NewLap -= RotateWheel;
	}
	void ShowPowerUp(int i){
		ActivateTutorial(tutorialPowerUps);
		GM.SetPowerUpIcon -= ShowPowerUp;
	}
	
	void GotCoin(GameObject o){
		ActivateTutorial(tutorialCoins);
		GM.GotCoin -= GotCoin;
	}
	void BoxCollision(Car c){
		// Only the main car counts; other cars' box hits leave the handler subscribed.
		if(c == GM.mainCar){
			ActivateTutorial(tutorialBox);
			GM.CarBoxCollider -= BoxCollision;
		}
	}
	
	void ActivateTutorial(GameObject tut){
		// The pause collider stays off while a panel is open and is turned back on in GoNormal.
		pauseCollider.enabled = false;
		tut.SetActive(true);
		back.SetActive(true);
		// With timeScale 0.01, a 0.001 physics step comes about every 0.1 real seconds, roughly
		// ten steps per real second.
		Time.fixedDeltaTime = 0.001f;
		Time.timeScale = 0.01f;
		AudioListener.volume = 0.1f;
		closeButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Restores fixed values, a 0.03 physics step and full speed and volume, rather than whatever
	/// they were before.
	/// </summary>
	void GoNormal(){
		pauseCollider.enabled = true;
		DeactivateAll();
		Time.fixedDeltaTime = 0.03f;
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
	}
	
	/// <summary>
	/// Hides every panel, since two events before a close can leave several panels shown at once.
	/// </summary>
	void DeactivateAll(){
		tutorialBox.SetActive(false);
		tutorialCoins.SetActive(false);
		tutorialControl.SetActive(false);
		tutorialPowerUps.SetActive(false);
		tutorialTouch.SetActive(false);
		
		closeButton.gameObject.SetActive(false);
		back.SetActive(false);
	}
	
	void closeClick(){
		GoNormal();
	}
}
