/*
 * Drives one tournament series card in the cups menu: it shows the saved best time and entry
 * price, charges diamonds once before letting the player into the series, and switches between
 * this week's and last week's rankings. Data must be filled before Setup, which reads per-series
 * keys built from Data.id and installs the button handlers. The two ranking callbacks parse a JSON
 * reply and rebuild their scroll lists by cloning the UserBadge template. ResetTournament clears
 * the saved keys, and GoToThisTournament copies the series into CupsManager.InfoTrack before
 * moving on to customization.
 */
using SimpleJSON;
using System;
using UnityEngine;

public class CupFrame : MonoBehaviour
{
	/// <summary>
	/// Paired by index with DifMax, and each of the 16 entries is no greater than its DifMax
	/// counterpart. For example, entry 2 spans 1.00 to 1.20.
	/// </summary>
	public static readonly float[] DifMin = new float[] {
																												0.85f, //1
																												1.00f, //2
																												1.10f, //3
																												1.10f, //4
																												1.20f, //5
																												1.35f, //6
																												1.40f, //7
																												1.45f, //8
																												1.45f, //9
																												1.45f, //10
																												1.45f, //11
																												1.45f, //12
																												1.45f, //13
																												1.50f, //14
																												1.55f, //15
																												1.55f}; //16

	public static readonly float[] DifMax = new float[] {
																												0.90f, //1
																												1.20f, //2
																												1.20f, //3
																												1.30f, //4
																												1.35f, //5
																												1.40f, //6
																												1.44f, //7
																												1.50f, //8
																												1.50f, //9
																												1.50f, //10
																												1.50f, //11
																												1.55f, //12
																												1.55f, //13
																												1.55f, //14
																												1.60f, //15
																												1.60f}; //16

	[SerializeField] private ScrollBox myRankingList;
	[SerializeField] private ScrollBox myLastRanking;

	[SerializeField] private BasicButton TrackButton;
	[SerializeField] private BasicButton btnCurrentWeek;
	[SerializeField] private BasicButton btnLastWeek;
	[SerializeField] private BasicButton btnAbout;

	[SerializeField] private Sprite buttonActive;
	[SerializeField] private Sprite buttonUnactive;

	[SerializeField] private Renderer trackSprite;
	[SerializeField] private Collider frameCollider;
	[SerializeField] private TextMesh TrackTime;
	[SerializeField] private TextMesh PriceToPlay;

	private int serieNumber = -1;
	private int weekTrack;
	private int priceToPlay;

	[SerializeField] private Transform UserBadge;
	private Transform Pascal;

	private Vector3 currentScale;
	private Vector3 lastScale;

	[HideInInspector] public CupsManager.CupData Data;

	private bool paidToPlayCurrent;

	public class UserRanking
	{
		public string name;
		public string id;
		public float time;
		public int position;
	}

	string userName = string.Empty;
	bool inTournamentBadge;
	float userTime;
	string userPosition = string.Empty;

	void Start()
	{
		// Full scales are kept so the week toggles can restore them. Last week starts at 75%, so
		// the current week looks selected.
		currentScale = btnCurrentWeek.transform.localScale;
		lastScale = btnLastWeek.transform.localScale;

		btnLastWeek.transform.localScale = lastScale * 0.75f;

		btnAbout.onClick += IM.Manager.cupsManager.aboutPopUp.Show;
	}

	public void Setup()
	{
		// In series T4 the first racer is replaced by an entry of PoffPowerGirls picked by the
		// CurrentGirl index, which ResetTournament cycles.
		if (Data.id == "T4")
		{
			Data.charracters[0] = CupsManager.PoffPowerGirls[GhostPrefs.GetInt("CurrentGirl", 0)];
		}

		// T0 to T4 map to 1 to 5. Any other id leaves serieNumber unchanged, which is -1 on first
		// use.
		switch (Data.id)
		{
			case "T0": serieNumber = 1; break;
			case "T1": serieNumber = 2; break;
			case "T2": serieNumber = 3; break;
			case "T3": serieNumber = 4; break;
			case "T4": serieNumber = 5; break;
		}

		string tKey = Data.id + "-SerieTime";

		if (!CryptoPlayerPrefs.HasKey(tKey))
		{
			TrackTime.text = "--:--:--";
		}
		else
		{
			TrackTime.text = TimeFormat(System.TimeSpan.FromSeconds(CryptoPlayerPrefs.GetFloat(tKey)));
		}

		priceToPlay = CryptoPlayerPrefs.GetInt(Data.id + "-PlayPriceDiamond", 0);
		// A missing Unlocked key reads as 1, so a series without that key counts as already paid
		// when Setup runs.
		paidToPlayCurrent = System.Convert.ToBoolean(CryptoPlayerPrefs.GetInt(Data.id + "-Unlocked", 1));

		if (priceToPlay > 0)
		{
			// The price badge is visible only when a price is set and has not been paid yet.
			PriceToPlay.transform.parent.gameObject.SetActive(!paidToPlayCurrent);
			PriceToPlay.text = priceToPlay.ToString();
		}
		else
		{
			PriceToPlay.transform.parent.gameObject.SetActive(false);
		}

		// These handlers are set, not added, so calling Setup again (a new week) keeps one per tap.
		TrackButton.onClick = delegate {
			if (!CupsManager.CanPlayTournament)
			{
				return;
			}

			if (!paidToPlayCurrent)
			{
				// Diamonds are taken once. Saving Unlocked = 1 makes later Setup calls treat the
				// series as paid, so later taps go straight to the tournament.
				if (Money.GameDiamonds >= priceToPlay)
				{
					Money.GameDiamonds -= priceToPlay;
					Money.SaveDiamonds();
					Money.HeaderDiamonds(IM.Manager.diamonds);
					paidToPlayCurrent = true;
					CryptoPlayerPrefs.SetInt(Data.id + "-Unlocked", 1);
					PriceToPlay.transform.parent.gameObject.SetActive(false);

					GoToThisTournament();
				}
				else
				{
					IM.ShowPopUp(PopUpBasic.PredefMessage.NoDiamonds);
				}
			}
			else
			{
				GoToThisTournament();
			}
		};

		btnCurrentWeek.onClick = delegate {
			btnCurrentWeek.collider.enabled = false;
			btnLastWeek.collider.enabled = true;

			btnCurrentWeek.GetComponent<SpriteRenderer>().sprite = buttonActive;
			btnLastWeek.GetComponent<SpriteRenderer>().sprite = buttonUnactive;

			LeanTween.scale(btnCurrentWeek.gameObject, currentScale, 0.15f).setEase(LeanTweenType.easeSpring);
			LeanTween.scale(btnLastWeek.gameObject, lastScale * 0.75f, 0.15f);
			
			myRankingList.gameObject.SetActive(true);
			myLastRanking.gameObject.SetActive(false);
		};

		btnLastWeek.onClick = delegate {
			btnLastWeek.collider.enabled = false;
			btnCurrentWeek.collider.enabled = true;

			btnCurrentWeek.GetComponent<SpriteRenderer>().sprite = buttonUnactive;
			btnLastWeek.GetComponent<SpriteRenderer>().sprite = buttonActive;

			LeanTween.scale(btnLastWeek.gameObject, lastScale, 0.15f).setEase(LeanTweenType.easeSpring);
			LeanTween.scale(btnCurrentWeek.gameObject, currentScale * 0.75f, 0.15f);

			myRankingList.gameObject.SetActive(false);
			myLastRanking.gameObject.SetActive(true);
		};

		// The tutorial badge appears 0.75 s later unless the TournamentRanking tutorial flag is
		// already 1.
		if (CryptoPlayerPrefs.GetInt("TutorialTournamentRanking", 0) != 1)
		{
			Invoke("InvokingPro", 0.75f);
		}
	}

	public void UpdateRankingSuccess(string success)
	{
		// T0 to T4 select series 0 to 4 of the reply, and any other id falls back to series 0.
		int serieId = 0;
		switch (Data.id)
		{
			case "T0": serieId = 0; break;
			case "T1": serieId = 1; break;
			case "T2": serieId = 2; break;
			case "T3": serieId = 3; break;
			case "T4": serieId = 4; break;
		}

		JSONNode jSong = JSON.Parse(success);

		int trackCounter = 0;
		int userCounter = 0;
		float highestOffset = 0;

		// trace is 1-based, so trace 3 loads the texture named by circuit[2] and sets currentTrack
		// to 3, which GoToThisTournament uses as its index.
		weekTrack = jSong["trace"].AsInt;
		trackSprite.material.mainTexture = (Texture)Resources.Load("Cups/" + Data.circuit[weekTrack - 1], typeof(Texture));
		Data.currentTrack = weekTrack;

		if(myRankingList.transform.childCount > 0)
		{
			DestroySons(myRankingList.transform);
		}

		// The template must be active so its clones start active. It is hidden again once all rows
		// are built.
		if(!UserBadge.gameObject.activeSelf)
		{
			UserBadge.gameObject.SetActive(true);
		}

		// Each track's users are read from its first one, numbered from 1.
		while (jSong["series"][serieId][trackCounter] != null)
		{
			userCounter = 0;
			while (jSong["series"][serieId][trackCounter]["users"][userCounter] != null)
			{
				UserRanking myUser = new UserRanking {
					id = (string)jSong["series"][serieId][trackCounter]["users"][userCounter]["userId"],
					name = (string)jSong["series"][serieId][trackCounter]["users"][userCounter]["userName"],
					time = jSong["series"][serieId][trackCounter]["users"][userCounter]["time"].AsFloat,
					position = userCounter + 1
				};

				userName = myUser.name;
				userTime = myUser.time;
				userPosition = myUser.position.ToString();
				
				Transform myUserRowTransform = Instantiate(UserBadge, UserBadge.position, UserBadge.rotation) as Transform;
				myUserRowTransform.GetComponent<RankingItem>().UserPropieties(
					userName,
					userTime,
					userPosition,
					true
					);

				myRankingList.AddItem(myUserRowTransform);
				// Rows stack downward 0.58 units apart, the first at 0 and the second at -0.58.
				// After 10 rows highestOffset is 5.8, which is the length passed to the list's
				// Setup.
				myUserRowTransform.localPosition = Vector3.up * -highestOffset;
				highestOffset += 0.58f;
				userCounter++;
			}
			trackCounter++;
		}

		UserBadge.gameObject.SetActive(false);
		myRankingList.Setup(0f, highestOffset);
	}

	public void UpdatePreviousWeekSuccess(string success)
	{
		// Unlike the current-week reply, this one leaves the track texture and currentTrack
		// unchanged, and the rows are laid out the same way.
		UserBadge.gameObject.SetActive(true);

		int serieId = 0;

		switch (Data.id)
		{
			case "T0": serieId = 0; break;
			case "T1": serieId = 1; break;
			case "T2": serieId = 2; break;
			case "T3": serieId = 3; break;
			case "T4": serieId = 4; break;
		}

		JSONNode jSong = JSON.Parse(success);

		int trackCounter = 0;
		int userCounter = 0;
		float highestOffset = 0;
		
		if(myLastRanking.transform.childCount > 0)
		{
			DestroySons(myLastRanking.transform);
		}

		while (jSong["series"][serieId][trackCounter] != null)
		{
			userCounter = 0;
			while (jSong["series"][serieId][trackCounter]["users"][userCounter] != null)
			{
				UserRanking myUser = new UserRanking {
					id = (string)jSong["series"][serieId][trackCounter]["users"][userCounter]["userId"],
					name = (string)jSong["series"][serieId][trackCounter]["users"][userCounter]["userName"],
					time = jSong["series"][serieId][trackCounter]["users"][userCounter]["time"].AsFloat,
					position = userCounter + 1
				};

				userName = myUser.name;
				userTime = myUser.time;
				userPosition = myUser.position.ToString();

				Transform myUserRowTransform = Instantiate(UserBadge, UserBadge.position, UserBadge.rotation) as Transform;
				myUserRowTransform.GetComponent<RankingItem>().UserPropieties(
					userName,
					userTime,
					userPosition,
					true
					);
				myLastRanking.AddItem(myUserRowTransform);
				myUserRowTransform.localPosition = Vector3.up * -highestOffset;
				highestOffset += 0.58f;
				userCounter++;
			}
			trackCounter++;
		}

		UserBadge.gameObject.SetActive(false);
		myLastRanking.Setup(0f, highestOffset);
		// The last-week tab becomes tappable only after its list has been filled.
		btnLastWeek.collider.enabled = true;
	}

	/// <summary>
	/// Hours are dropped. For example, 3725.5 seconds has Minutes 2, Seconds 5 and Milliseconds 500
	/// and gives 02:05:500.
	/// </summary>
	public static string TimeFormat(TimeSpan timeToConvert)
	{
		string minutes = timeToConvert.Minutes.ToString("00");
		string seconds = timeToConvert.Seconds.ToString("00");
		string milliseconds = timeToConvert.Milliseconds.ToString("000");

		return minutes + ":" + seconds + ":" + milliseconds;
	}

	void InvokingPro()
	{
		TutorialManager.ShowBadge(TutorialManager.Flag.TournamentRanking);
	}

	private void DestroySons(Transform parent)
	{
		if (parent.childCount == 0)
		{
			return;
		}

		// Unity's Destroy takes effect after the current update, so the children stay under the
		// parent while the loop runs.
		foreach (Transform child in parent)
		{
			Destroy(child.gameObject);
		}
	}

	public void ResetTournament()
	{
		if (CryptoPlayerPrefs.HasKey(Data.id + "-SerieTime"))
		{
			CryptoPlayerPrefs.DeleteKey(Data.id + "-SerieTime");
		}
		if (CryptoPlayerPrefs.HasKey(Data.id + "-PlayPriceDiamond"))
		{
			CryptoPlayerPrefs.DeleteKey(Data.id + "-PlayPriceDiamond");
		}
		if (CryptoPlayerPrefs.HasKey(Data.id + "-Unlocked"))
		{
			CryptoPlayerPrefs.DeleteKey(Data.id + "-Unlocked");
		}

		paidToPlayCurrent = false;

		// T4 cycles CurrentGirl through 0, 1, 2 and back to 0, so each reset gives the next Setup
		// a different first racer.
		if (Data.id == "T4")
		{
			int girlSkin = GhostPrefs.GetInt("CurrentGirl", 0);
			girlSkin++;
			GhostPrefs.SetInt("CurrentGirl", girlSkin < 3 ? girlSkin : 0);
		}
	}

	void GoToThisTournament()
	{
		CupsManager.InfoTrack.id = Data.id;
		CupsManager.InfoTrack.SerieNumber = serieNumber;
		// currentTrack is 1-based, so track 1 uses circuit[0].
		CupsManager.InfoTrack.circuit = Data.circuit[Data.currentTrack - 1];
		CupsManager.InfoTrack.order = Data.currentTrack;
		CupsManager.InfoTrack.playerNames = Data.charracters;

		// Difficulty is raised by 10%, so a range of 1.20 to 1.35 becomes 1.32 to 1.485.
		CupsManager.InfoTrack.difficultyMin = Data.difficultyMin * 1.1f;
		CupsManager.InfoTrack.difficultyMax = Data.difficultyMax * 1.1f;
		int laps = 3;
		CupsManager.InfoTrack.laps = laps;

		CupsManager.swipePosition = IM.Manager.cupsManager.SwipeCtrl.currentValue;

		foreach (ShowAndHideAnim obj in IM.Manager.interfaceMenu.anims)
		{
			obj.Show();
		}
		OptionsController.TC.GotoCustomize();
	}
}
