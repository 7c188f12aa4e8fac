/*
 * Sets up a race scene and watches for its end. Awake picks the lap count and rain from the
 * circuit or cup data, merges player and competitor properties into one grid order, pairs them
 * with the child Car components, and publishes cars, power-ups, images and effect prefabs into the
 * static GM fields that other scripts read. InitCountDown runs once GM raises EndStartAnimation
 * and counts down before raising GM.Start. Update watches laps until the main car finishes, then
 * closes the race for every car and raises GM.EndRace; OnDestroy removes the event handlers and
 * clears the shared fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Internal;
using System.Collections.Generic;
using System.Linq;
using static TournamentMode;

public class GameplayManager : MonoBehaviour {
    public int laps = 3;
    public int startCountDown = 3;

    Car mainCar;

    public Transform carsFather;

    Car[] cars;

    public GameObject[] powerUps;
    public Texture[] powerUpsImages;

    public Texture[] positions;

    public GameObject effectAsphalt;
    public GameObject effectDirt;
    public GameObject effectWood;
    public GameObject effectWater;

    public GameObject effectCoin;
    public GameObject effectDiamond;

    public AudioClip groundClipMetal;
    public AudioClip groundClipAsphalt;
    public AudioClip groundClipDirt;
    public AudioClip groundClipWood;
    public AudioClip groundClipWater;

    public GameObject rain;

    public GameObject diamond;

    void Awake () {
        GM.Setup();
        VehicleManager.CreateNewTourment();
        // The circuit is looked up by scene name; with no match the inspector lap count stays and
        // rain is off.
        GM.currentCircuit = GM.tournamentProperties.GetCircuit(Application.loadedLevelName);
        if (GM.currentCircuit != null)
        {
            laps = GM.currentCircuit.laps;
            rain.SetActive(GM.currentCircuit.rain);
        }
        else
        {
            rain.SetActive(false);
        }
        // Cup tracks override any circuit lap count, and the clamp below keeps at least one lap.
        if (GT.Game == GT.TypeGame.Cups)
        {
            laps = CupsManager.InfoTrack.laps;
        }
        if (laps < 1) laps = 1;

        List<VehicleProperties> vProps = new List<VehicleProperties>(GM.competitorsProterties.Length+1);
        vProps.Add(GM.mainPlayerProperties);
        foreach (VehicleProperties vp in GM.competitorsProterties) vProps.Add(vp);
        // Sorting by stored position and then renumbering from zero closes gaps, e.g. positions 2,
        // 5 and 7 become 0, 1 and 2; ties end in no guaranteed order.
        vProps.Sort((x, y) => x.position.CompareTo(y.position));

		//Reposiciona o grid e a ordem inicial
        for (int i = 0; i < vProps.Count; i++)
        {
            vProps[i].position = i;
        }

		cars = carsFather.GetComponentsInChildren<Car> ();

        //Limpa os carros que for nescessário
        List<Car> list = new List<Car>(cars.Length);
        foreach (Car c in cars) list.Add(c);
        // Ordinal name order decides which car takes which grid slot, so cars beyond the number of
        // properties are destroyed from the end of that order.
        list.Sort((x, y) => string.CompareOrdinal(x.name, y.name));
        while (list.Count > vProps.Count)
        {
            Destroy(list[list.Count - 1].gameObject);
            list.RemoveAt(list.Count - 1);
        }
        cars = list.ToArray();
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].properties = vProps[i];
        }
        list = null;

        // The player's renumbered grid slot selects its car; a slot past the last car, which
        // happens when there are fewer cars than properties, falls back to the last car.
        GM.playerOverallPosition = GM.mainPlayerProperties.position;
        if (GM.playerOverallPosition < 0)
        {
            GM.playerOverallPosition = cars.Length - 1;
        }
        else if (GM.playerOverallPosition >= cars.Length)
        {
            GM.playerOverallPosition = cars.Length - 1;
        }
        GM.cars = cars;
        GM.CountDownTime = startCountDown;
        GM.startTime = 0;
        GM.laps = laps;
        // GM members are static, so every handler added here is removed again in OnDestroy.
        GM.EndRace += Endrace;
        GM.mainCar = mainCar = cars[GM.playerOverallPosition];
        GM.TouchWheel += mainCar.SetTouch;

        if (powerUps == null || powerUps.Length == 0) Debug.LogWarning("GameManager don't have power ups");
        if (powerUpsImages == null || powerUpsImages.Length == 0) Debug.LogWarning("GameManager don't have icons for power ups");
        if (powerUps.Length != powerUpsImages.Length) Debug.LogWarning("Power ups and the power up icons don't match, verify if they have the same ammout");
        GM.powerUps = powerUps;
        GM.powerUpsImages = powerUpsImages;

        GM.EndStartAnimation += InitCountDown;

        GM.positionImages = positions;

        GM.effectAsphalt = effectAsphalt;
        GM.effectDirt = effectDirt;
        GM.effectWood = effectWood;
        GM.effectWater = effectWater;
        GM.effectCoin = effectCoin;
        GM.effectDiamond = effectDiamond;

        GM.diamond = diamond;

        SoundEffectInGame.Volume = 1;

        // Forces a garbage collection every five seconds, starting five seconds after load.
        InvokeRepeating("Clean", 5, 5);
    }

    void Clean()
    {
        System.GC.Collect();
    }

    void OnDestroy()
    {
        GM.EndRace -= Endrace;
        GM.TouchWheel -= mainCar.SetTouch;
        GM.EndStartAnimation -= InitCountDown;
        GM.cars = null;
        GM.powerUps = null;
        GM.powerUpsImages = null;
        GM.mainCar = null;
        GM.positionImages = null;
    }

	void Start () {
        // Runs after Awake has chosen mainCar, so every opponent drives itself and only the
        // player's car is not AI.
        foreach (Car c in cars) c.AI = true;
		mainCar.AI = false;
    }

    void InitCountDown()
    {
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// With startCountDown 3 it sends 3, 2 and 1 one second apart, waits one more second, then
    /// stores the start time and raises GM.Start.
    /// </summary>
    private IEnumerator CountDown()
    {
        WaitForSeconds wait = new WaitForSeconds(1);
        int countDown = startCountDown;
        while (countDown > 0)
        {
            if (GM.CountDown != null) GM.CountDown(countDown);
            countDown--;
            yield return wait;
        }
        GM.startTime = Time.time;
        if (GM.Start != null) GM.Start();
    }

    void Update()
    {
        Car currentCar;
        for (int i = 0; i < cars.Length; i++)
        {
            currentCar = cars[i];
            // A car counts as finished once its lap counter goes past the lap total.
            if (currentCar.lap > laps)
            {
                if (!currentCar.AI)
                {
                    // Only the player's car finishing ends the race; disabling this component
                    // makes the close-out run once.
                    if (currentCar == GM.mainCar)
                    {
                        this.enabled = false;
                        currentCar.finishedRace = true;
                        currentCar.properties.lastRacePos = GM.positionsDic[currentCar];
                        foreach (Car c in cars)
                        {
                            c.AI = true;
                            if (!c.finishedRace)
                            {
                                c.finishedRace = true;
                                c.properties.lastRacePos = GM.positionsDic[c];
                                // Cars still racing are ranked by their current position and get a
                                // time penalty growing with it, e.g. position 4 adds between 1.0
                                // and 1.4.
                                c.properties.time += (float)c.properties.lastRacePos * (0.25f + UnityEngine.Random.value * 0.1f);
                            }
                        }
                        GM.endTime = GM.runningTime;
                        if (GM.EndRace != null) GM.EndRace();
                        break;
                    }
                }
                else
                {
                    // Opponents that finish before the player keep the position they held when
                    // they crossed the line.
                    if (!currentCar.finishedRace)
                    {
                        currentCar.finishedRace = true;
                        currentCar.properties.lastRacePos = GM.positionsDic[currentCar];
                    }
                }
            }
        }
    }

    void Endrace()
    {
        // Stores the index of the current scene in the tournament circuit list; null entries and
        // unnamed circuits are skipped, and no match leaves the index unchanged.
        string levelName = Application.loadedLevelName;
        CircuitDesc[] circuits = GM.tournamentProperties.circuits;
        if (circuits == null) return;
        for (int i = 0; i < circuits.Length; i++)
        {
            if (circuits[i] == null) continue;
            if (string.IsNullOrEmpty(circuits[i].name)) continue;
            if (circuits[i].name.Equals(levelName))
            {
                GM.tournametIndexPist = i++;
                break;
            }
        }
    }
}
