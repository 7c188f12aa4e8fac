/*
 * Runs the weekly tournament screen and its score bookkeeping. Setup binds each cup's data to its
 * frame, wires the page arrows and popups, and asks the server for the current ranking when the
 * game starts on this screen. A successful answer resets the frames if the week changed and passes
 * the ranking to every frame. It then asks for the previous week's ranking and then the player's
 * rewards, and starts a countdown to the finish date. When the countdown runs out, Update sends a
 * new ranking request. The static methods read and store per-character and per-series results for
 * the track held in InfoTrack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class CupsManager : MonoBehaviour
{
    public const string GumballId = "T0";
    public const string Ben10Id = "T1";
    public const string RegularShowId = "T2";
    public const string AdventureTimeId = "T3";
    public const string RetroId = "T4";

    [HideInInspector]
    public SwipeCupControl SwipeCtrl;
    [SerializeField]
    private SliderIndex sldr;
    [SerializeField] 
    private WebConnection wbc;
    [SerializeField]
    private TextMesh provisionalTimer;
    public Texture misteryFrameUnlock;
    public Material orangeText;
    [SerializeField]
    private BasicButton arrowLeft;
    [SerializeField]
    private BasicButton arrowRight;
    [SerializeField]
    public PopUp aboutPopUp;
    [SerializeField]
    private RankingTrophies rankingTrophies;
    public BasicButton btnShowTrophies;

    /// <summary>
    /// Countdown state: thisTime and endTime come from the server, startTime is Time.time when the
    /// answer arrived, and runningTime gates Update, so the remaining time never depends on the
    /// device clock.
    /// </summary>
    private TimeSpan Timer;
    private DateTime progresiveTime;
    private DateTime thisTime;
    private DateTime endTime;
    private float progressSecondTime;
    private float startTime;
	private int tryConsult;
    private bool runningTime;

    [Serializable]
    public class CupData
    {
        public string id;
        public string name;
        public int currentTrack = 1;
        public float difficultyMin = 0.5f;
        public float difficultyMax = 1f;
        public string[] charracters = new string[5];
        public string[] circuit = new string[4];
    }

    /// <summary>
    /// Setup pairs Frames and Cup by index over Cup.Length, so Frames needs at least as many
    /// entries as Cup.
    /// </summary>
    public CupData[] Cup = new CupData[5];
    public CupFrame[] Frames = new CupFrame[5];

    public Texture[] myPositions = new Texture[5];

    private string _thisTime = string.Empty;
    private string _endTime = string.Empty;

    /// <summary>
    /// Per-character amounts that SaveScore subtracts before adding a new score, keyed by character
    /// name.
    /// </summary>
    public static Dictionary<string, int> oldPoints = new Dictionary<string, int>();
    /// <summary>
    /// Page the slider and arrows show when Setup runs; being static, it outlives this screen
    /// object.
    /// </summary>
    public static int swipePosition = 0;
    private int currentWeek = -1;

    public static string[] CircuitsNight = {"Circuit30", "Circuit26", "Circuit18N", "Circuit52", "Circuit19", "Circuit12", "Circuit15"};
    public static string[] PoffPowerGirls = {"Bombom", "Burbuja", "Bellota"};

    /// <summary>
    /// Set true only after a ranking answer whose dates parsed, and set false in Setup and when the
    /// countdown reaches the finish date.
    /// </summary>
    public static bool CanPlayTournament = false;

    public struct Track
    {
        public string id;
        public string circuit;
        public int SerieNumber;
        public int laps;
        public int order;
        public float difficultyMax;
        public float difficultyMin;
        public bool night;
        public string[] playerNames;
    }
    /// <summary>
    /// Read by the static ranking methods; an empty or null id makes them log and stop, and
    /// GetPlayerScore then returns 0.
    /// </summary>
    public static Track InfoTrack;

    private static float totalTime = 0f;
    private static int sendTries = 0;

    public void Setup()
    {
        gameObject.SetActive(true);
        
        btnShowTrophies.onClick += RankingTrophies.Show;

        CanPlayTournament = false;
        SwipeCtrl = GetComponent<SwipeCupControl>();

        wbc.Setup();
        // After its own Setup, the connection popup is reached only through WebConnection's static
        // members.
        wbc = null;
        
        for (int i = 0; i < Cup.Length; i++)
        {
            Frames[i].Data = Cup[i];
            Frames[i].Setup();
        }

        // The ranking request and loader start here only when the game begins at the cups screen;
        // otherwise no countdown runs.
        if(IM.startsIn == IM.StartPoint.Cups)
        {
            Web.GetRankingSuccess += GetRankingSuccess;
            Web.GetRankingFail += GetRankingFail;
            Web.GetRanking(int.MinValue);

            IM.Loader(true);
        }

        // The arrows step the page between 0 and childCount - 1 of this object, keep the slider in
        // step and refresh arrow visibility.
        arrowLeft.onClick += delegate
        {
            if (SwipeCtrl.currentValue <= 0) return;

            SwipeCtrl.currentValue -= 1;
            sldr.SetSelected(SwipeCtrl.currentValue);
            LimitArrow(SwipeCtrl.currentValue);
        };

        arrowRight.onClick += delegate
        {
            if (SwipeCtrl.currentValue >= transform.childCount - 1) return;

            SwipeCtrl.currentValue += 1;
            sldr.SetSelected(SwipeCtrl.currentValue);
            LimitArrow(SwipeCtrl.currentValue);
        };

        rankingTrophies.Setup();
        
        aboutPopUp.Setup();

        sldr.SetSelected(swipePosition);
        LimitArrow(swipePosition);
        sldr.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the left arrow sprite on the first page and the right one on the last; with 5
    /// children, value 0 hides left and 4 hides right.
    /// </summary>
    private void LimitArrow(int value)
    {
        arrowLeft.GetComponent<SpriteRenderer>().enabled = value <= 0 ? false : true;
        arrowRight.GetComponent<SpriteRenderer>().enabled = value >= transform.childCount - 1 ? false : true;
    }
    
    void OnDestroy()
    {
        btnShowTrophies.onClick-= RankingTrophies.Show;
        // Answers still pending find no handler of this screen.
        Web.GetRankingSuccess -= GetRankingSuccess;
        Web.GetRankingFail -= GetRankingFail;
        Web.GetRankingSuccess -= GetLastRankingSuccess;
        Web.GetRankingFail -= GetLastRankingFail;
        Web.GetRewardsSuccess -= GetRewardsSuccess;
        Web.GetRewardsFail -= GetRewardsFail;
    }

    void Update()
    {
        if (runningTime)
        {
            // Elapsed real time since the answer is added to the server's current date: with
            // currentDate 10:00:00, finishDate 12:30:00 and 90 s elapsed, the display reads
            // 02:28:30.
            progressSecondTime = Time.time - startTime;
            progresiveTime = thisTime.AddSeconds(progressSecondTime);
            // At the finish date the popups close and the ranking is requested again, and a
            // successful answer starts a new countdown.
            if (DateTime.Compare(progresiveTime, endTime) >= 0)
            {
                runningTime = false;
                CanPlayTournament = false;
                
                aboutPopUp.Hide();
                rankingTrophies.Hide();

                Web.GetRankingSuccess += GetRankingSuccess;
                Web.GetRankingFail += GetRankingFail;
                Web.GetRanking(int.MinValue);

                IM.Loader(true);
            }
            else
            {
                Timer = endTime.Subtract(progresiveTime);
                // TotalHours is cast rather than using Hours, so a span of 50 hours shows 50
                // instead of wrapping at a day.
                provisionalTimer.text = ((int)Timer.TotalHours).ToString("00") + ":" + Timer.Minutes.ToString("00") + ":" + Timer.Seconds.ToString("00");
            }
        }
    }

    public void GetRankingSuccess(string success)
    {
        // Assigning null drops every subscriber, not just this screen's, before the previous-week
        // handlers are added below.
        Web.GetRankingSuccess = null;
        Web.GetRankingFail = null;
        tryConsult = 0;

        IM.Loader(false);

        startTime = Time.time;

        var N = SimpleJSON.JSON.Parse(success);

        currentWeek = N["tournament"]["week"].AsInt;
        // The stored week defaults to 1, so a first run in week 1 resets nothing and shows no
        // finished-tournament popup.
        int lastTournamentWeek = CryptoPlayerPrefs.GetInt("CurrentWeekTournaments", 1);

        if (lastTournamentWeek != currentWeek)
        {
            foreach (CupFrame Frame in Frames)
            {
                Frame.ResetTournament();
                Frame.Setup();
            }

            HidePopUp.Show("txFinishedTournament", HidePopUp.Type.FinishTournament);
            CryptoPlayerPrefs.SetInt("CurrentWeekTournaments", currentWeek);
        }

        foreach (CupFrame Frame in Frames)
        {
            Frame.UpdateRankingSuccess(success);
        }

        // Week 1 has no previous week, so the previous-week ranking request, and the rewards
        // request after it, only happen from week 2 on.
        if (currentWeek > 1)
        {
            Web.GetRankingSuccess += GetLastRankingSuccess;
            Web.GetRankingFail += GetLastRankingFail;
            Web.GetRanking(currentWeek - 1);
        }

        // Dates arrive with slashes and are parsed with an exact invariant pattern; a value in any
        // other shape makes ParseExact throw a FormatException before CanPlayTournament is set.
        _thisTime = N["tournament"]["currentDate"].Value.Replace('/', '.');
        _endTime = N["tournament"]["finishDate"].Value.Replace('/', '.');
        endTime = DateTime.ParseExact(_endTime, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        thisTime = DateTime.ParseExact(_thisTime, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        CanPlayTournament = true;

        runningTime = true;

        Debug.Log("Current Ranking Success! " + success);
    }

    private void GetRankingFail(string error)
    {
		// Up to four retries, five tries in all; tryConsult is shared with the last-ranking and
		// reward retries and goes back to 0 on each success and when the retries run out.
		if (tryConsult < 4)
		{
			Web.GetRanking(int.MinValue);
			tryConsult++;
		}
        else
        {
            tryConsult = 0;
            IM.Loader(false);
            // After the retries, the connection popup offers a manual retry through
            // GetCurrentRanking, and the success and fail handlers stay subscribed for it.
            WebConnection.Action += GetCurrentRanking;
            WebConnection.Show();
            Debug.Log("Current Ranking Fail " + error);
        }
    }

    void GetCurrentRanking() { Web.GetRanking(int.MinValue); }

    /// <summary>
    /// Runs after GetRankingSuccess asks for the previous week: updates each frame with last week's
    /// results, then requests rewards and frees unused memory.
    /// </summary>
    private void GetLastRankingSuccess(string success)
    {
        Web.GetRankingSuccess = null;
        Web.GetRankingFail = null;
        tryConsult = 0;

        foreach (CupFrame Frame in Frames)
        {
            Frame.UpdatePreviousWeekSuccess(success);
        }

        #region Rewards
        Web.GetRewardsSuccess += GetRewardsSuccess;
        Web.GetRewardsFail += GetRewardsFail;
        Web.GetMyRewards();
        #endregion

        CleanMemory();

        Debug.Log("Last Ranking Success " + success);
    }

    private void GetLastRankingFail(string error)
    {
		if (tryConsult < 4)
		{
			Web.GetRanking(currentWeek - 1);
			tryConsult++;
		}
        else
        {
            // When last week's ranking cannot be had, rewards are still requested.
            Web.GetRankingSuccess = null;
            Web.GetRankingFail = null;
            tryConsult = 0;

            #region Rewards
            Web.GetRewardsSuccess += GetRewardsSuccess;
            Web.GetRewardsFail += GetRewardsFail;
            Web.GetMyRewards();
            #endregion
        }
        Debug.Log("Last Ranking Fail " + error);
    }

    private void GetRewardsSuccess(string success)
    {
        Web.GetRewardsSuccess = null;
        Web.GetRewardsFail = null;

        List<CupFinish.Reward> rewards = new List<CupFinish.Reward>();

        var N = SimpleJSON.JSON.Parse(success);

        // Reads rewards by index until the element at the next index compares equal to null; the
        // finish popup opens only when at least one was found.
        for (int i = 0; N["rewards"][i] != null; i++)
        {
            CupFinish.Reward r = new CupFinish.Reward();
            r.id = N["rewards"][i]["id"].Value;
            r.serie = N["rewards"][i]["serie"].AsInt;
            r.position = N["rewards"][i]["position"].AsInt;
            rewards.Add(r);
        }

        if (rewards.Count > 0)
        {
            CupFinish.Show(rewards);
        }

        Debug.Log("My rewards success! " + success);
    }

    private void GetRewardsFail(string error)
    {
		if (tryConsult < 4)
		{
			Web.GetMyRewards();
			tryConsult++;
		}
        else
        {
            Web.GetRewardsSuccess = null;
            Web.GetRewardsFail = null;
            tryConsult = 0;
        }

        Debug.Log("My Rewards Fail " + error);
    }

    private void CleanMemory()
    {
        // Forces a managed collection and then lets Unity unload assets no longer referenced, once
        // last week's results have been handed to the frames.
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    #region Ranking
    public static int GetPlayerScore(string charName)
    {
        if (string.IsNullOrEmpty(InfoTrack.id))
        {
            Debug.Log("You aren't in tournament");
            return 0;
        }
        else
        {
            // Key per track and character: an InfoTrack.id of T0 and the name Bombom give
            // T0-Score-Bombom.
            return GhostPrefs.GetInt(InfoTrack.id + "-Score-" + charName);
        }
    }

    public static void SendTime(float time)
    {
        if (string.IsNullOrEmpty(InfoTrack.id))
        {
            Debug.Log("You aren't in tournament");
            return;
        }

        totalTime = time;

        // Only a time lower than the stored best for the series is sent; the default
        // float.MaxValue means the first time always goes out.
        if (totalTime < CryptoPlayerPrefs.GetFloat(InfoTrack.id + "-SerieTime", float.MaxValue))
        {
            // Taken off first, so a send still pending keeps one handler of each.
            Web.SendScoreSuccess -= SendScoreSuccess;
            Web.SendScoreFail -= SendScoreFail;
            Web.SendScoreSuccess += SendScoreSuccess;
            Web.SendScoreFail += SendScoreFail;
            // totalTime stays in the static field, so the retries in SendScoreFail send the same
            // value.
            Web.SendScore(InfoTrack.SerieNumber, totalTime);
        }
    }

    static void SendScoreSuccess(string success)
    {
        Web.SendScoreSuccess = null;
        Web.SendScoreFail = null;
        sendTries = 0;

        // The best time is stored only after the server accepts it, so after a failed send a later
        // run with the same time still passes the check in SendTime.
        CryptoPlayerPrefs.SetFloat(InfoTrack.id + "-SerieTime", totalTime);

        Debug.Log(InfoTrack.id + ": Sended Score Success!! " + success);
    }

    static void SendScoreFail(string error)
    {
        // Uses its own counter, sendTries, so score retries are counted apart from the ranking and
        // reward retries.
        if (sendTries < 4)
        {
            Web.SendScore(InfoTrack.SerieNumber, totalTime);
            sendTries++;
        }
        else
        {
            Web.SendScoreSuccess = null;
            Web.SendScoreFail = null;
            sendTries = 0;
        }

        Debug.Log(InfoTrack.id + ": Sended Score Fail... " + error);
    }

    public static void SaveScore(string charName, int score)
    {
        if (string.IsNullOrEmpty(InfoTrack.id))
        {
            Debug.Log("You aren't in tournament");
            return;
        }

        // The character's oldPoints amount is taken out before the new score is added: stored 120,
        // oldPoints 30 and score 45 give 135.
        int current = GhostPrefs.GetInt(InfoTrack.id + "-Score-" + charName);

        if (oldPoints.ContainsKey(charName))
        {
            current -= oldPoints[charName];
        }

        current += score;

        GhostPrefs.SetInt(InfoTrack.id + "-Score-" + charName, current);
    }
    #endregion
}
