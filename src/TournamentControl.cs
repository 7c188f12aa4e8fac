using UnityEngine;

/// <summary>
/// The adventure's tournament screens: the carousel of tournaments (the child "TournamentContainer",
/// with Swipe, TournamentMode and ShowAndHideAnim) and the circuit frames of the tournament opened.
/// Tapping the centred card opens its tournament, or offers a locked one for diamonds.
/// </summary>
public class TournamentControl : MonoBehaviour
{
	/// <summary>
	/// The tournament opened last. Static, so the race and the menu's return find it after the scene
	/// loads.
	/// </summary>
	public static TournamentMode.TournamentDesc lastTournament;
	/// <summary>
	/// Index of the card centred in the carousel, kept up to date by Swipe.
	/// </summary>
	public static int CurrentTournamentValue;

	/// <summary>
	/// Covers the carousel. Blocked while a tournament is open; OptionsController unblocks it when
	/// going back to the list.
	/// </summary>
	public BasicButton SwipeCol;
	public TournamentFrame frame;
	/// <summary>
	/// Frame shown for a circuit with no picture, and the badges of the places 1st, 2nd...
	/// </summary>
	public Texture outFrame;
	public Texture[] positions;
	public TextMesh tournamentName;
	public TextMesh tournamentStars;
	public int unlockPrice = 50;

	private Swipe swipe;
	private TournamentMode mode;
	private ShowAndHideAnim list;
	private int unlockIndex;

	public void SetUp()
	{
		Transform container = transform.FindChild("TournamentContainer");
		swipe = container.GetComponent<Swipe>();
		mode = container.GetComponent<TournamentMode>();
		list = container.GetComponent<ShowAndHideAnim>();

		IM.ShowTournamentList += ShowList;
		IM.ShowTournament += ShowTournament;
		IM.ShowCustomize += HideAllS;
		IM.ShowMainMenu += HideAll;
		SwipeCol.onClick += SelectTournament;

		frame.SetUp();
		list.HideImd();
	}

	void OnDestroy()
	{
		IM.ShowTournamentList -= ShowList;
		IM.ShowTournament -= ShowTournament;
		IM.ShowCustomize -= HideAllS;
		IM.ShowMainMenu -= HideAll;
		SwipeCol.onClick -= SelectTournament;
	}

	void ShowList()
	{
		SwipeCol.block = false;
		swipe.enabled = true;
		list.Show();
		frame.anim.Hide();
	}

	void ShowTournament(TournamentMode.TournamentDesc tournament)
	{
		// Set first: the frames read the saved places under the tournament's name.
		lastTournament = tournament;
		SwipeCol.block = true;
		swipe.enabled = false;
		list.Hide();
		frame.Configure(tournament.circuits, outFrame, positions);
		frame.anim.Show();
	}

	void HideAllS(OptionsController.CustomState state)
	{
		HideAll();
	}

	void HideAll()
	{
		list.Hide();
		frame.anim.Hide();
	}

	/// <summary>
	/// The centred tournament opens when its unlocked flag is saved (TournamentMode); a locked one is
	/// offered in the buy popup, which calls UnlockAction once paid.
	/// </summary>
	void SelectTournament()
	{
		if (Swipe.BlockSwipe)
			return;

		TournamentMode.TournamentDesc tournament = mode.tournaments[CurrentTournamentValue];
		if (GhostPrefs.GetInt(tournament.name, 0) == 0)
		{
			unlockIndex = CurrentTournamentValue;
			BuyAdventure.Show(unlockPrice);
			return;
		}

		PlaySound.Play("ButtonGeneric");
		IM.ShowTournament(tournament);
	}

	/// <summary>
	/// Sent by Swipe when another card comes to the centre: shows its name and the stars won in it.
	/// </summary>
	void newTournament(TournamentMode.TournamentDesc tournament)
	{
		tournamentName.text = tournament.localizedName;
		if (tournament.textFont != null)
		{
			tournamentName.font = tournament.textFont;
			tournamentName.renderer.material = tournament.textMaterial;
		}
		// Three stars per circuit at most.
		tournamentStars.text = mode.GetStartsTournament(tournament) + "/" + (tournament.circuits.Length * 3);
	}

	/// <summary>
	/// The tournament offered in the buy popup has been paid: it is saved as unlocked.
	/// </summary>
	public void UnlockAction()
	{
		TournamentMode.TournamentDesc tournament = mode.tournaments[unlockIndex];
		GhostPrefs.SetInt(tournament.name, 1);
		if (!GT.Tournaments.ContainsKey(unlockIndex))
			GT.Tournaments.Add(unlockIndex, tournament.name);
	}

	/// <summary>
	/// Run by BuyAdventure once its popup has closed after a purchase: the bought card shows its
	/// unlocked frame and its lock shrinks away, then the carousel is released.
	/// </summary>
	void UnlockAnimation()
	{
		Transform card = swipe.objs[unlockIndex];
		card.FindChild("Frame").gameObject.SetActive(false);
		card.FindChild("FrameUnlocked").gameObject.SetActive(true);
		iTween.ScaleTo(card.FindChild("Locked").gameObject, iTween.Hash("scale", V3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "islocal", true));
		Invoke("UnlockDone", 0.5f);
	}

	void UnlockDone()
	{
		swipe.objs[unlockIndex].FindChild("Locked").gameObject.SetActive(false);
		Swipe.BlockSwipe = false;
	}
}
