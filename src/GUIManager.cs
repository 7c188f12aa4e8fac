using UnityEngine;

/// <summary>
/// Es el GUI que aparece en la parte superior del juego.
/// </summary>
public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// El 'Canvas' en donde esta la imagen final que representa los 3 puntajes.
    /// </summary>
    [SerializeField]
    private GameObject endGUI;
    /// <summary>
    /// Los colliders de la interface que se desactivan cuando se termina.
    /// </summary>
    [SerializeField]
    private Collider[] collToDisable;
    /// <summary>
    /// La rueda redonda.
    /// </summary>
    [SerializeField]
    private WheelRound wheelRound;
    /// <summary>
    /// El menu de pausa.
    /// </summary>
    [SerializeField]
    private PauseMenu pauseMenu;
    /// <summary>
    /// El sonido de cuando se obtiene una estrella.
    /// </summary>
    [SerializeField]
    private AudioClip starSound;
    /// <summary>
    /// El object de popup.
    /// </summary>
    [SerializeField]
    private PopupInGame popup;
    /// <summary>
    /// Los GuiAnimations que se muestran al principio.
    /// </summary>
    [SerializeField]
    private ShowAndHideAnim[] guiStartAnimation;
    /// <summary>
    /// Los GuiAnimations que se van cuando termina.
    /// </summary>
    [SerializeField]
    private ShowAndHideAnim[] guiEndAnimation;

    /// <summary>
    /// La pantalla en donde se muestra el puntaje despues de fin de carrera.
    /// </summary>
    [SerializeField]
    private EndGameGUI score;
    /// <summary>
    /// La pantalla en donde se muestra los ganadores de un torneo.
    /// </summary>
    [SerializeField]
    private RankingGUI ranking;
    /// <summary>
    /// La pantalla en donde se muestra el puntaje despues de fin de carrera.
    /// </summary>
    [SerializeField]
    private EndLeagueGUI league;

    /// <summary>
    /// Tutorial de la palanca.
    /// </summary>
    [SerializeField]
    private GameObject retardedTutorial;

    /// <summary>
    /// Cuanto demoro el circuito.
    /// </summary>
    public static float finalTime { get; private set; }
    /// <summary>
    /// La posición final general en la que termino.
    /// </summary>
    public static int finalPosGeneral { get; private set; }
    /// <summary>
    /// La posición en la que se termino.
    /// </summary>
    public static int currentPos { get; private set; }
    /// <summary>
    /// La posición anterior en la que se termino.
    /// </summary>
    public static int oldPos { get; private set; }

    private void Awake()
    {
        GM.EndRace += OnEndRace;
        GM.Start += StartRace;

        // Baseline for the coins-earned analytics sent by EndGameGUI.
        GM.startCircuitMoney = Money.GameMoney;

        pauseMenu.Setup();

        // Each end screen is optional per scene. Setup wires its events and hides it.
        if (score != null)
        {
            score.Setup();
        }

        if (ranking != null)
        {
            ranking.Setup();
        }

        if (league != null)
        {
            league.Setup();
        }

        popup.SetUp();

        foreach (ShowAndHideAnim cadaGuiStartAnimation in guiStartAnimation)
        {
            cadaGuiStartAnimation.HideImd();
        }

        retardedTutorial.SetActive(false);
    }

    /// <summary>
    /// Se comienza la carrera.
    /// </summary>
    private void StartRace()
    {
        foreach (ShowAndHideAnim cadaGuiStartAnimation in guiStartAnimation)
        {
            cadaGuiStartAnimation.Show();
        }
    }

    private void OnDestroy()
    {
        GM.Start -= StartRace;
        GM.EndRace -= OnEndRace;
    }

    private void Start()
    {
        endGUI.SetActive(false);
    }

    /// <summary>
    /// Al usuario le da al boton regresar al menú.
    /// </summary>
    private void OnMenuClick()
    {
        IM.startsIn = IM.StartPoint.Configure;
        LoadCircuit.Show("InteractiveInterface");
    }

    /// <summary>
    /// Al usuario le da al boton volver a jugar.
    /// </summary>
    private void OnAgainClick()
    {
        GA.API.Design.NewEvent("Score:Again");
        LoadCircuit.Show(Application.loadedLevelName);
    }

    /// <summary>
    /// Al usuario le da al boton del tercer de circuito.
    /// </summary>
    private void OnShareClick()
    {
        if (!GM.inTournament)
        {
            GA.API.Design.NewEvent("Score:Stats");
            IM.startsIn = IM.StartPoint.Menu;
        }
        else
        {
            GA.API.Design.NewEvent("Score:Next");
            IM.startsIn = GT.Game == GT.TypeGame.Cups ? IM.StartPoint.Cups : IM.StartPoint.Tournament;
        }
        LoadCircuit.Show("InteractiveInterface");
    }

    /// <summary>
    /// Cuando termina la carrera hay que prender y apagar unos GUI.
    /// </summary>
    private void OnEndRace()
    {
        foreach (ShowAndHideAnim cadaGuiEndAnimation in guiEndAnimation)
        {
            if (cadaGuiEndAnimation != null)
            {
                cadaGuiEndAnimation.Hide();
            }
        }

        foreach (Collider cadaColl in collToDisable)
        {
            if (cadaColl == null)
            {
                continue;
            }
            cadaColl.enabled = false;
        }

        if (GM.FarCamZoom != null)
        {
            GM.FarCamZoom(Cam.Zoom.far);
        }

        // Snapshot read by the end screens' time count.
        finalTime = GM.runningTime;

        wheelRound.gameObject.SetActive(false);

        // Stores the best place per tournament and circuit. It is 5 when the circuit was never
        // finished, worse than any place that earns stars.
        string hash = TournamentControl.lastTournament.name + Application.loadedLevelName + "P";
        // oldPos is read before the overwrite so EndGameGUI can tell whether this race improved on
        // the best place.
        oldPos = GhostPrefs.GetInt(hash, 5);
        currentPos = GM.GetPosition(GM.mainCar);
        // Keeps the lower place, e.g. a best of 2 followed by a race at 4 stays 2.
        finalPosGeneral = currentPos < oldPos ? currentPos : oldPos;
        GhostPrefs.SetInt(hash, finalPosGeneral);

        if (currentPos < oldPos && GM.tournamentProperties != null)
        {
            int starsThatCouldHaveAcquiered = 0;
            string name = GM.tournamentProperties.name;
            foreach (TournamentMode.CircuitDesc cadaCircuit in GM.tournamentProperties.circuits)
            {
                string otherHash = name + cadaCircuit.name + "P";
                if (GhostPrefs.GetInt(otherHash, 5) == 0)
                {
                    starsThatCouldHaveAcquiered++;
                }
            }
        }

        // Diamonds by place: 3, 2 and 1 for places 0 to 2, matching the diamond flights on the end
        // screens. They are saved at once.
        switch (currentPos)
        {
            case 0:
                Money.GameDiamonds += 3;
                break;
            case 1:
                Money.GameDiamonds += 2;
                break;
            case 2:
                Money.GameDiamonds += 1;
                break;
        }
        Money.SaveDiamonds();

        // One-time tutorial. It is shown 12 s after the race ends in Cups and 7 s otherwise.
        if (GhostPrefs.GetInt("2XTytorial", 0) == 0)
        {
            GhostPrefs.SetInt("2XTytorial", 1);
            Invoke("ShowRetardedText", GT.Game == GT.TypeGame.Cups ? 12 : 7);
        }
    }

    /// <summary>
    /// Cuando termina el tiempo del tutorial de la palanca se tiene que mostrar.
    /// </summary>
    private void ShowRetardedText()
    {
        retardedTutorial.SetActive(true);
    }
}
