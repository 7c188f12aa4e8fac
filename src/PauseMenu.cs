/*
 * Pause menu that shows on GM.Pause, sets the time scale to 0.01 and mutes the AudioListener. Each
 * button restores volume and time scale before acting: Menu and Tournament load the
 * "InteractiveInterface" scene with IM.startsIn set, Again reloads the current level, and Continue
 * hides the menu and raises GM.Continue. An IntrasonicsManager decode event also pauses the game,
 * hides the pause text and opens UnlockPack with a pack chosen from the event.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public BasicButton buttonMenu;
    public BasicButton buttonAgain;
    public BasicButton buttonContinue;
    public BasicButton buttonTournament;

    [SerializeField]
    private GameObject pauseText;
    /// <summary>
    /// Setup must be called for the menu to react to anything; OnDestroy removes the same handlers
    /// it adds here.
    /// </summary>
    public void Setup()
    {
        GM.Pause += Pause;

        buttonMenu.onClick += Menu;
        buttonAgain.onClick += Again;
        buttonContinue.onClick += Continue;
        buttonTournament.onClick += Tournament;

        gameObject.SetActive(false);

        // Outside a tournament the tournament button is hidden, and Again, Menu and Continue are
        // laid out at x = -2, 0 and 2.
        if (!GM.inTournament)
        {
            Vector3 pos = buttonMenu.transform.localPosition;
            pos.x = 0f;
            buttonMenu.transform.localPosition = pos;

            pos = buttonAgain.transform.localPosition;
            pos.x = -2f;
            buttonAgain.transform.localPosition = pos;

            pos = buttonContinue.transform.localPosition;
            pos.x = 2f;
            buttonContinue.transform.localPosition = pos;

            buttonTournament.gameObject.SetActive(false);
        }

		IntrasonicsManager.decode += OnDecodeIntrasonic;
    }

	void OnDestroy()
	{
		GM.Pause -= Pause;
		
		buttonMenu.onClick -= Menu;
		buttonAgain.onClick -= Again;
		buttonContinue.onClick -= Continue;
		buttonTournament.onClick -= Tournament;
		IntrasonicsManager.decode -= OnDecodeIntrasonic;
	}

	void OnDecodeIntrasonic(IntrasonicsManager.DecodeEvent decodeEvent)
    {
        // The pause text hidden here is turned back on only by Continue.
        pauseText.SetActive(false);
        Pause();
		UnlockPack.Pack pack = UnlockPack.Pack.Adventure;

		// default shares the AdventureTime case, so any unlisted event unlocks Adventure1, and the
		// initial value is always overwritten.
		switch (decodeEvent)
        {
            case IntrasonicsManager.DecodeEvent.AdventureTime:
            default:
                pack = UnlockPack.Pack.Adventure1;
                break;
            case IntrasonicsManager.DecodeEvent.Ben10:
                pack = UnlockPack.Pack.Ben10_1;
                break;
            case IntrasonicsManager.DecodeEvent.Gumball:
                pack = UnlockPack.Pack.Gumball1;
                break;
            case IntrasonicsManager.DecodeEvent.RegularShow:
                pack = UnlockPack.Pack.Regular1;
                break;
            case IntrasonicsManager.DecodeEvent.SpecialTournament:
                pack = UnlockPack.Pack.Mistery;
                break;
        }

        UnlockPack.Show(pack);
    }

    void Pause()
    {
        gameObject.SetActive(true);
        // Game time is slowed to 1% of normal speed rather than stopped.
        Time.timeScale = 0.01f;
        AudioListener.volume = 0f;
    }

    void Menu()
    {
        AudioListener.volume = 1f;
        Time.timeScale = 1;
        // Inside a tournament the start point becomes Cups when GT.Game is Cups, and Tournament
        // otherwise.
        if (!GM.inTournament)
        {
            IM.startsIn = IM.StartPoint.Menu;
        }
        else
        {
            IM.startsIn = GT.Game == GT.TypeGame.Cups ? IM.StartPoint.Cups : IM.StartPoint.Tournament;
        }
        LoadCircuit.Show("InteractiveInterface");
    }

    void Again()
    {
        AudioListener.volume = 1f;
        Time.timeScale = 1;
        // Reloads the scene that is currently loaded through the same LoadCircuit path.
        LoadCircuit.Show(Application.loadedLevelName);
    }

    void Continue()
    {
        AudioListener.volume = 1f;
        Time.timeScale = 1;
        gameObject.SetActive(false);
        // The null check covers the case where no handler is attached to GM.Continue.
        if (GM.Continue != null)
        {
            GM.Continue();
        }
        pauseText.SetActive(true);
    }

    void Tournament()
    {
        AudioListener.volume = 1f;
        Time.timeScale = 1;
        IM.startsIn = GT.Game == GT.TypeGame.Cups ? IM.StartPoint.Cups :IM.StartPoint.Tournament;
        LoadCircuit.Show("InteractiveInterface");
    }
}
