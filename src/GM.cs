using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The race's shared state and events. GameplayManager fills it in its Awake; the checkpoints
/// and the main path are read from the circuit scene by Setup, and LoadCircuit empties it with
/// Clean between scenes.
/// </summary>
public static class GM
{
    /// <summary>
    /// Seconds the power-up shuffle runs before a picked-up power-up can be released.
    /// </summary>
    public const float POWERUP_WAIT = 2f;

    /// <summary>
    /// Parent object whose children, in order, are the checkpoint triggers (tag "CP"); the
    /// first child is the start and finish line, just ahead of the grid.
    /// </summary>
    private const string CHECKPOINTS_NAME = "CheckPoints";
    /// <summary>
    /// Parent object whose children, in order, are the points of the path the AI follows. Without
    /// it the checkpoints make the path.
    /// </summary>
    private const string MAIN_PATH_NAME = "MainPath";

    #region Events
    public static Action Start, EndRace, NewLap, EndScore, Pause, Continue, EndStartAnimation;
    public static Action<int> SetCamera, ActivatePowerUpEffect, DeactivatePowerUpEffect, SetPowerUpIcon, CountDown;
    public static Action<Vector3> SetWheelRotation;
    public static Action<bool> TouchWheel;
    public static Action<GameObject> GotCoin;
    public static Action<Car, Transform> GotTurbo;
    public static Action<Car> CarBoxCollider;
    public static Action<Iten> RepositionIten;
    public static Action<Cam.Zoom> FarCamZoom;
    public static Action<Car, Collider> carInCheckpoint;
    #endregion

    #region Cars
    public static Car mainCar;
    public static Car[] cars;

    /// <summary>
    /// Scales of the cars' stats: top speed in units per second and thrust per unit of
    /// acceleration, normal and with turbo. aIVelMulti adds to the bots' top speed a share of
    /// maxVel.
    /// </summary>
    public static float maxVel = 10f;
    public static float carForce = 8f;
    public static float aIVelMulti = 0f;
    public static float maxVelTurbo = 14f;
    public static float carForceTurbo = 12f;
    #endregion

    #region Race
    public static float startTime;
    public static float endTime;
    public static int CountDownTime;
    public static int laps;
    public static Collider[] checkPoints;
    public static Vector3[] mainPath;
    /// <summary>
    /// Place of each car, 0 for the first.
    /// </summary>
    public static Dictionary<Car, int> positionsDic = new Dictionary<Car, int>();
    public static bool lastTouchSide;
    #endregion

    #region Scene objects
    public static GameObject[] powerUps;
    public static Texture[] powerUpsImages;
    public static Texture[] positionImages;
    public static GameObject effectAsphalt, effectDirt, effectWood, effectWater, effectCoin, effectDiamond;
    public static GameObject diamond;
    #endregion

    #region Tournament
    public static TournamentMode.CircuitDesc currentCircuit;
    public static TournamentMode.TournamentDesc tournamentProperties;
    public static VehicleProperties[] competitorsProterties;
    public static VehicleProperties mainPlayerProperties;
    public static int playerOverallPosition;
    public static int tournametIndexPist;
    public static int startCircuitMoney;
    public static bool inTournament;
    public static string[] chasisNames, escapeNames, wheelsNames, charactersNames;
    #endregion

    private static int camIndex;
    /// <summary>
    /// Length of the track from each checkpoint to the next one, and of a whole lap.
    /// </summary>
    private static float[] segments = new float[0];
    private static float lapLength;
    /// <summary>
    /// Cars past their last lap, in the order they crossed the line.
    /// </summary>
    private static List<Car> finished = new List<Car>();
    private static List<Car> order = new List<Car>();
    private static float positionsTime = -1;

    /// <summary>
    /// Seconds since the countdown ended, 0 before.
    /// </summary>
    public static float runningTime
    {
        get { return startTime > 0 ? Time.time - startTime : 0; }
    }

    /// <summary>
    /// The camera last chosen through SetCamera.
    /// </summary>
    public static int GetCamIndex
    {
        get { return camIndex; }
    }

    /// <summary>
    /// Readies a new race: reads the checkpoints and the main path of the circuit and listens to
    /// the cars' checkpoints and the camera changes.
    /// </summary>
    public static void Setup()
    {
        startTime = endTime = 0;
        camIndex = 0;
        positionsDic = new Dictionary<Car, int>();
        finished.Clear();
        positionsTime = -1;

        List<Collider> cps = new List<Collider>();
        GameObject cpFather = GameObject.Find(CHECKPOINTS_NAME);
        if (cpFather != null)
        {
            foreach (Transform t in cpFather.transform)
            {
                if (t.collider != null) cps.Add(t.collider);
            }
        }
        checkPoints = cps.ToArray();

        int n = checkPoints.Length;
        segments = new float[n];
        lapLength = 0;
        for (int i = 0; i < n; i++)
        {
            segments[i] = Vector3.Distance(checkPoints[i].transform.position, checkPoints[(i + 1) % n].transform.position);
            lapLength += segments[i];
        }

        List<Vector3> path = new List<Vector3>();
        GameObject pathFather = GameObject.Find(MAIN_PATH_NAME);
        if (pathFather != null)
        {
            foreach (Transform t in pathFather.transform) path.Add(t.position);
        }
        if (path.Count == 0)
        {
            foreach (Collider c in checkPoints) path.Add(c.transform.position);
        }
        mainPath = path.ToArray();

        carInCheckpoint -= CarInCheckpoint;
        carInCheckpoint += CarInCheckpoint;
        SetCamera -= OnSetCamera;
        SetCamera += OnSetCamera;
    }

    /// <summary>
    /// Forgets the race: its scene objects, times and places, and every subscription to the
    /// events. The menu's choices (inTournament, the tournament) and the name lists stay.
    /// </summary>
    public static void Clean()
    {
        Start = EndRace = NewLap = EndScore = Pause = Continue = EndStartAnimation = null;
        SetCamera = ActivatePowerUpEffect = DeactivatePowerUpEffect = SetPowerUpIcon = CountDown = null;
        SetWheelRotation = null;
        TouchWheel = null;
        GotCoin = null;
        GotTurbo = null;
        CarBoxCollider = null;
        RepositionIten = null;
        FarCamZoom = null;
        carInCheckpoint = null;

        mainCar = null;
        cars = null;
        checkPoints = null;
        mainPath = null;
        powerUps = null;
        powerUpsImages = null;
        positionImages = null;
        effectAsphalt = effectDirt = effectWood = effectWater = effectCoin = effectDiamond = null;
        diamond = null;
        currentCircuit = null;
        startTime = endTime = 0;
        laps = 0;
        lastTouchSide = false;
        camIndex = 0;
        positionsDic = new Dictionary<Car, int>();
        finished.Clear();
        order.Clear();
        segments = new float[0];
        lapLength = 0;
        positionsTime = -1;
    }

    /// <summary>
    /// Place of the car in the race, 0 for the first: the cars past their last lap in the order
    /// they finished, then the others by their distance to the finish.
    /// </summary>
    public static int GetPosition(Car car)
    {
        UpdatePositions(false);
        int p;
        positionsDic.TryGetValue(car, out p);
        return p;
    }

    static void OnSetCamera(int index)
    {
        camIndex = index;
    }

    /// <summary>
    /// A checkpoint counts when it is one of the car's next three, so up to two can be missed.
    /// Coming back round past the first checkpoint starts a new lap.
    /// </summary>
    static void CarInCheckpoint(Car car, Collider checkPoint)
    {
        if (car.nextCheckPoints == null || checkPoint == car.lastCollider || !car.nextCheckPoints.Contains(checkPoint))
        {
            return;
        }
        int n = checkPoints.Length;
        int index = Array.IndexOf(checkPoints, checkPoint);
        bool newLap = index <= Array.IndexOf(checkPoints, car.lastCollider);

        car.lastCollider = checkPoint;
        car.nextCheckPoints.Clear();
        for (int i = 1; i <= 3; i++)
        {
            car.nextCheckPoints.Add(checkPoints[(index + i) % n]);
        }

        if (newLap)
        {
            car.lap++;
            if (car.lap > laps && !finished.Contains(car))
            {
                finished.Add(car);
            }
            if (car == mainCar && car.lap <= laps && NewLap != null)
            {
                NewLap();
            }
        }
        UpdatePositions(true);
    }

    /// <summary>
    /// Works out every car's distToEnd and place, once a frame unless forced.
    /// </summary>
    static void UpdatePositions(bool force)
    {
        if (cars == null || (!force && positionsTime == Time.time))
        {
            return;
        }
        positionsTime = Time.time;

        order.Clear();
        foreach (Car c in cars)
        {
            if (c == null) continue;
            c.distToEnd = DistToEnd(c);
            order.Add(c);
        }
        order.Sort(ComparePlaces);
        for (int i = 0; i < order.Count; i++)
        {
            positionsDic[order[i]] = i;
        }
    }

    static int ComparePlaces(Car x, Car y)
    {
        int fx = finished.IndexOf(x);
        int fy = finished.IndexOf(y);
        if (fx >= 0 || fy >= 0)
        {
            if (fx < 0) return 1;
            if (fy < 0) return -1;
            return fx.CompareTo(fy);
        }
        return x.distToEnd.CompareTo(y.distToEnd);
    }

    /// <summary>
    /// Distance along the checkpoints still to run: to the next checkpoint, then from there round
    /// to the finish line, crossed for the last time at the end of lap 'laps'.
    /// </summary>
    static float DistToEnd(Car car)
    {
        int n = checkPoints == null ? 0 : checkPoints.Length;
        if (n == 0 || car.nextCheckPoints == null || car.nextCheckPoints.Count == 0)
        {
            return float.MaxValue;
        }
        // Crossings so far: the start line is the first, at lap 1.
        int passed = (car.lap - 1) * n + Array.IndexOf(checkPoints, car.lastCollider) + 1;
        int left = laps * n + 1 - passed;
        Collider next = car.nextCheckPoints[0];
        float dist = Vector3.Distance(car.transform.position, next.transform.position);
        if (left <= 1)
        {
            return left < 1 ? 0 : dist;
        }
        int k = Array.IndexOf(checkPoints, next);
        dist += ((left - 1) / n) * lapLength;
        for (int i = 0; i < (left - 1) % n; i++)
        {
            dist += segments[(k + i) % n];
        }
        return dist;
    }
}
