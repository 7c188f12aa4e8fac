/*
 * Acts as the menu scene's hub. Awake publishes this instance through the static Manager, writes a
 * fixed set of starting unlock keys, loads money, diamonds and purchase state, and then runs each
 * referenced panel's setup in one fixed order. Panels are reached through the static Action
 * fields: Start invokes one of them, chosen by the static startsIn, with no null check, so that
 * field must be assigned before Start runs. OnDestroy clears those fields when the scene goes
 * away. IntrasonicCode maps five fixed codes to content-pack unlocks.
 */
using System;
using UnityEngine;

public class IM : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and read by the static Loader and by SwipeCupControl.Update. It is null
    /// until an IM has awoken, so calling Loader before then throws a NullReferenceException.
    /// </summary>
    public static IM Manager = null;

    public PopUpBasic popUp;
    public MainMenu mainMenu;
    public InterfaceMenu interfaceMenu;
    public TournamentControl tournamentControl;
    public CameraMovement camMove;
    public ConfigManager configManagerIOS;
    public ConfigManager configManagerOthers;
    public BuyPopUpManager buyManager;
    public BuyTournament buyTournament;
    public BuyAdventure buyAdventure;
    public BuyCharracter buyCharacter;
    public ParentalControl parentControl;
    public CupsManager cupsManager;
    public CupFinish cupFinish;
    public CharracterSelection charsManager;
    public HidePopUp HidingPopUp;
    public UnlockPack PacksManager;
    /// <summary>
    /// Static, so achievements are revealed once per process (at the first menu load signed in), not
    /// each time the menu scene reloads.
    /// </summary>
    private static bool FireGC = false;
    public TutorialManager tm;
    public CustomPart[] partsManager;
    public BasicButton OpenStore;

    //Delegates
    public static System.Action<PopUpBasic.PredefMessage> ShowPopUp;
    public static System.Action ShowConfiguration;
    public static System.Action ShowBuyPopUp;
    public static System.Action ShowMainMenu;
    public static System.Action<OptionsController.CustomState> ShowCustomize;
    public static System.Action ShowTournamentList;
    public static System.Action<TournamentMode.TournamentDesc> ShowTournament;
    public static System.Action<string> BuyIten;

    public enum StartPoint {
        Menu,
        Configure,
        Tournament,
        Cups
    }

    /// <summary>
    /// Static and public, so it keeps its value across scene loads. Start reads it to pick the
    /// first panel, and nothing here sets it back to Menu afterwards.
    /// </summary>
    public static StartPoint startsIn = StartPoint.Menu;

    [SerializeField]
    private GameObject webLoader;
    public Transform basicMoto;

    /// <summary>
    /// Shows or hides the webLoader object. It goes through Manager, so it only works once an IM
    /// has run Awake.
    /// </summary>
    public static void Loader(bool active) {
        Manager.webLoader.SetActive(active);
    }

    private void Awake() {
        LocalizationManager.Init();

        // Assigned before the setup calls below, so any code they run that reads IM.Manager gets
        // this instance rather than null or one from an earlier scene.
        Manager = this;

        // Publishes this scene's ParentalControl through a static field, replacing whatever an
        // earlier scene stored there.
        ParentalControl.restriction = parentControl;

        #region Tutorial Unlock
        // These keys are written as 1 on every Awake, whatever was stored before, so repeated menu
        // loads leave them unchanged.
        GhostPrefs.SetInt("WHL-001", 1);
        GhostPrefs.SetInt("WHL-002", 1);
        GhostPrefs.SetInt("WHL-003", 1);

        GhostPrefs.SetInt("CHS-001", 1);
        GhostPrefs.SetInt("CHS-002", 1);
        GhostPrefs.SetInt("CHS-003", 1);

        GhostPrefs.SetInt("ESC-001", 1);
        GhostPrefs.SetInt("ESC-004", 1);
        
        GhostPrefs.SetInt("FlapJack", 1);
        GhostPrefs.SetInt("Training Cup", 1);
        #endregion
        // RevealAchievements is called even when the user is not signed in. Only an authenticated
        // result sets the flag, so loads without sign-in try again on the next Awake.
        if (!FireGC) {
            GooglePlayAchievements.RevealAchievements();
            FireGC = Social.localUser.authenticated;
        }
		string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        
			GoogleIAB.init(publicKey);
        // Balances are loaded before HeaderMoney and HeaderDiamonds, so the header TextMeshes show
        // the stored values rather than defaults.
        Money.PurchaseData();
        Money.LoadMoney();
        Money.HeaderMoney(money);
        Money.LoadDiamonds();
        Money.HeaderDiamonds(diamonds);
        
        // The panels initialise in this fixed order inside a single Awake. Moving a call changes
        // which panels are already set up when another panel's setup runs.
        popUp.SetUp();
        HidingPopUp.Setup();
        cupsManager.Setup();
        mainMenu.SetUp();
        interfaceMenu.SetUp();
        tournamentControl.SetUp();
        camMove.SetUp();
        cupFinish.Setup();
        tm.Setup();
        PacksManager.Setup();
        buyTournament.Setup();
        buyCharacter.Setup();
        buyAdventure.Setup();
        configManagerOthers.SetUp();
        buyManager.SetUp();

        CustomizeVehicle.LoadCustom(basicMoto, false);

        // Falls back to "FlapJack", the same key the block above always sets to 1.
        RaceCharracterSelection.CharracterName = GhostPrefs.GetString("SelectedChar", "FlapJack");
        // Stored as an int. Convert.ToBoolean gives false for the default 0 and true for any
        // nonzero value.
        Money.DoubleCoins = Convert.ToBoolean(GhostPrefs.GetInt("DoubleCoins", 0));
        Money.DoubleDiamonds = Convert.ToBoolean(GhostPrefs.GetInt("DoubleDiamonds", 0));
        upgrades.SetUp();

        // The lambda reads the static ShowBuyPopUp at click time, not when it subscribes. It
        // therefore calls whatever delegate is assigned at that moment, and throws if the field is
        // null then.
        OpenStore.onClick += () => ShowBuyPopUp();
        
        CreateRandomNotification();
    }

    // Create new Notification
    void CreateRandomNotification() {
        if (CryptoPlayerPrefs.HasKey("AndroidNotificationDate")) {
            DateTime oldnotif = (System.Convert.ToDateTime(CryptoPlayerPrefs.GetString("AndroidNotificationDate")));
            if (DateTime.Compare(DateTime.Now, oldnotif) >= 0) {
                NotificationsManager.DeleteNotification(NotificationsManager.Notification.Randomic.ToString());
                CryptoPlayerPrefs.DeleteKey("AndroidNotificationDate");
            }
        }
        NotificationsManager.CreateNotification(DateTime.Now, NotificationsManager.Notification.Randomic);
    }

    /// <summary>
    /// Header texts that Awake and IntrasonicCode redraw from Money's balances.
    /// </summary>
    public UnityEngine.TextMesh money;
    public UnityEngine.TextMesh diamonds;
    public BuyUpgrade upgrades;

    /// <summary>
    /// Codes outside the five cases do nothing. Each of the first four cases acts only when its
    /// Money pack method returns true. It then shows the pack, calls UnchaseItems on every part and
    /// UnchaseCharacters on the character manager, and redraws both headers. The fifth case only
    /// sets PackageBought and shows the pack.
    /// </summary>
    public void IntrasonicCode(string code) {
        string pack = string.Empty;
        switch (code) {
            case "158601":
                if (Money.AdventureTimeContentPack()) {
                    UnlockPack.Show(UnlockPack.Pack.Adventure1);
                    foreach (CustomPart p in partsManager)
                        p.UnchaseItems();
                    charsManager.UnchaseCharacters();
                    Money.HeaderMoney(money);
                    Money.HeaderDiamonds(diamonds);
                    pack = "AdventureTime";
                }
                break;
            case "158602":
                if (Money.GumballContentPack()) {
                    UnlockPack.Show(UnlockPack.Pack.Gumball1);
                    foreach (CustomPart p in partsManager)
                        p.UnchaseItems();
                    charsManager.UnchaseCharacters();
                    Money.HeaderMoney(money);
                    Money.HeaderDiamonds(diamonds);
                    pack = "Gumball";
                }
                break;
            case "158603":
                if (Money.Ben10ContentPack()) {
                    UnlockPack.Show(UnlockPack.Pack.Ben10_1);
                    foreach (CustomPart p in partsManager)
                        p.UnchaseItems();
                    charsManager.UnchaseCharacters();
                    Money.HeaderMoney(money);
                    Money.HeaderDiamonds(diamonds);
                    pack = "Ben10";
                }
                break;
            case "158604":
                if (Money.RegularShowContentPack()) {
                    UnlockPack.Show(UnlockPack.Pack.Regular1);
                    foreach (CustomPart p in partsManager)
                        p.UnchaseItems();
                    charsManager.UnchaseCharacters();
                    Money.HeaderMoney(money);
                    Money.HeaderDiamonds(diamonds);
                    pack = "RegularShow";
                }
                break;
            case "158605":
                // Money sets "T4-Unlocked" (cup T4's entry paid) and says whether it did, so the code
                // acts once; redeeming it again after the unlock does nothing.
                if (Money.UnlockPacksWithCode(code)) {
                    Money.PackageBought = "Torneo Especial";
                    UnlockPack.Show(UnlockPack.Pack.Mistery);
                    pack = "Retro";
                }
                break;
        }
    }

    /// <summary>
    /// For Tournament, the stored tournament is reopened only when GM.inTournament is set and a
    /// lastTournament exists. Otherwise it falls back to the main menu.
    /// </summary>
    private void Start() {
        switch (startsIn) {
            case StartPoint.Cups:
                mainMenu.EnterCups();
                break;
            case StartPoint.Menu:
                IM.ShowMainMenu();
                break;
            case StartPoint.Configure:
                IM.ShowCustomize(OptionsController.CustomState.Stats);
                break;
            case StartPoint.Tournament:
                if (GM.inTournament && TournamentControl.lastTournament != null) {
                    IM.ShowTournament(TournamentControl.lastTournament);
                }
                else {
                    IM.ShowMainMenu();
                }
                break;
        }
    }

    /// <summary>
    /// Clears all eight static Action fields, so calls made after this scene is destroyed find null
    /// instead of handlers bound to destroyed panels.
    /// </summary>
    void OnDestroy() {
        IM.ShowPopUp = null;
        IM.ShowMainMenu = null;
        IM.ShowCustomize = null;
        IM.ShowTournamentList = null;
        IM.ShowTournament = null;
        IM.BuyIten = null;
        IM.ShowConfiguration = null;
        IM.ShowBuyPopUp = null;
    }
}
