/*
 * Reads part and character name lists once from a text resource into GM, then builds a tournament:
 * the main player from saved upgrade levels, a roster of rival characters, and competitors with
 * random parts and stats inside a difficulty range. The parameterless CreateNewTourment feeds the
 * one-argument overload, which feeds the two-argument one that publishes everything to GM. Each
 * entry point calls Start first, and the started flag makes parsing happen once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class VehicleManager
{
    /// <summary>
    /// Set only after parsing finishes, so later Start calls return at once; IsLoaded exposes it.
    /// </summary>
    private static bool started = false;


#region private
    private static void Start()
    {
        if (started)
            return;

        // Sections are split by lines holding just ".": chassis, then escape, wheels and
        // characters; e.g. A, B, ".", E, ".", W, ".", C gives chassis A and B, escape E, wheels W,
        // character C. Empty lines are skipped.
        var list = Resources.Load("List") as TextAsset;
        int state = 0;
        var chasisList = new List<string>();
        var escapeList = new List<string>();
        var wheelsList = new List<string>();
        var charactersList = new List<string>();

        var currentList = chasisList;

        using (var input = new StringReader(list.text))
        {
            for (string line; (line = input.ReadLine()) != null;)
            {
                if (line != null && line.Length > 0)
                {
                    if (line.Equals("."))
                    {
                        // A fourth or later "." leaves currentList on charactersList, so any lines
                        // after it are added to charactersNames.
                        if (++state == 1)
                        {
                            currentList = escapeList;
                        }
                        else if (state == 2)
                        {
                            currentList = wheelsList;
                        }
                        else if (state == 3)
                        {
                            currentList = charactersList;
                        }
                    }
                    else
                    {
                        currentList.Add(line);
                    }
                }
            }
        }

        GM.chasisNames = chasisList.ToArray();
        GM.escapeNames = escapeList.ToArray();
        GM.wheelsNames = wheelsList.ToArray();
        GM.charactersNames = charactersList.ToArray();

        // ToArray copied the lists, so clearing them leaves the GM arrays intact.
        chasisList.Clear(); chasisList = null;
        escapeList.Clear(); escapeList = null;
        wheelsList.Clear(); wheelsList = null;
        charactersList.Clear(); charactersList = null;
        currentList = null;
        started = true;
    }
#endregion

    /// <summary>
    /// Builds the main player from fixed part codes, saved upgrade levels and the selected
    /// character, then lets the next overload add rivals.
    /// </summary>
    public static void CreateNewTourment()
    {
        Start();
        string chasis = "CHS-001";
        string escape = "ESC-001";
        string wheels = "WHL-001";

        VehicleProperties p = new VehicleProperties();
        p.chasis = chasis;
        p.escape = escape;
        p.wheels = wheels;

        // Each saved level above 1 adds half of speedAdd: level 1 (the default) gives 1, level 3
        // gives 1 + speedAdd. Acceleration and turbo time follow the same rule, turbo from a base
        // of 2.
        p.speed = 1f + (BuyUpgrade.speedAdd * (GhostPrefs.GetInt("Speed", 1) - 1)) / 2f;
        p.acceleration = 1f + (BuyUpgrade.accAdd * (GhostPrefs.GetInt("Acceleration", 1) - 1)) / 2f;
        p.turboTime = 2f + (BuyUpgrade.turboAdd * (GhostPrefs.GetInt("Turbo", 1) - 1)) / 2f;
        p.character = GhostPrefs.GetString("SelectedChar", "FlapJack");
        p.points = CupsManager.GetPlayerScore(p.character);

        CreateNewTourment(p);
    }
    public static void CreateNewTourment(VehicleProperties mainPlayer)
    {
        // n counts the non-player roster slots, or is -1 when there is no roster; Soccer always
        // forces a new roster.
        int n = CupsManager.InfoTrack.playerNames == null ? -1 : CupsManager.InfoTrack.playerNames.Length - 1;

        if (GT.Game == GT.TypeGame.Soccer)
        {
            n = -1;
        }

        // Fewer than two saved names means a fresh roster: "Me" in slot 0 plus five distinct
        // random characters, "_Gameplay" stripped and the main player's character excluded, so at
        // least five others must exist.
        if (n < 1)
        {
            List<string> temp = new List<string>(GM.charactersNames.Length);
            for (int i = 0; i < GM.charactersNames.Length; i++)
            {
                temp.Add(GM.charactersNames[i].Replace("_Gameplay", string.Empty));
            }
            temp.Remove(mainPlayer.character);

            n = 5;
            CupsManager.InfoTrack.playerNames = new string[n + 1];
            CupsManager.InfoTrack.playerNames[0] = "Me";

            for (int i = 1; i < n + 1; i++)
            {
                int index = UnityEngine.Random.Range(0, temp.Count);
                string s = temp[index];
                temp.RemoveAt(index);
                CupsManager.InfoTrack.playerNames[i] = s;
            }
        }

        Start();
        var list = new List<VehicleProperties>(n);

        int pos = 0; 
        
        // With no previous tournament the track's bounds are used, falling back to 0.9 or 1.2 when
        // a bound is below 0.1; otherwise the last tournament's bounds are raised 20%, e.g.
        // 1.0–1.1 becomes 1.2–1.32.
        float difMin = TournamentControl.lastTournament == null ? (CupsManager.InfoTrack.difficultyMin < 0.1 ? 0.9f : CupsManager.InfoTrack.difficultyMin) : TournamentControl.lastTournament.difficultyMin * 1.2f;
        float difMax = TournamentControl.lastTournament == null ? (CupsManager.InfoTrack.difficultyMax < 0.1 ? 1.2f : CupsManager.InfoTrack.difficultyMax) : TournamentControl.lastTournament.difficultyMax * 1.2f;

        for (int i = 0; i < n + 1; i++)
        {
            if (CupsManager.InfoTrack.playerNames[i].Equals("Me"))
                continue;

            // Rivals fill grid positions in order, skipping the main player's: with position 2,
            // five rivals get 0, 1, 3, 4, 5. The default int.MaxValue never matches, giving 0–4.
            if (mainPlayer.position == pos)
            {
                pos++;
            }

            string player = CupsManager.InfoTrack.playerNames[i];
            // Each rival gets random parts and independent speed, acceleration and turbo time in
            // [difMin, difMax].
            var p = VehicleProperties.Create(player, pos, GM.chasisNames[UnityEngine.Random.Range(0, GM.chasisNames.Length)], GM.escapeNames[UnityEngine.Random.Range(0, GM.escapeNames.Length)], GM.wheelsNames[UnityEngine.Random.Range(0, GM.wheelsNames.Length)], UnityEngine.Random.Range(difMin, difMax), UnityEngine.Random.Range(difMin, difMax), UnityEngine.Random.Range(difMin, difMax));
            list.Add(p);
            p.points = CupsManager.GetPlayerScore(player);

            pos++;
        }

        CreateNewTourment(mainPlayer, list);
    }

    public static void CreateNewTourment(VehicleProperties mainPlayer, List<VehicleProperties> competitors)
    {
        Start();
        GM.mainPlayerProperties = mainPlayer;
        GM.competitorsProterties = competitors.ToArray();
        GM.tournamentProperties = TournamentControl.lastTournament;
        GM.tournametIndexPist = 0;

        // Without a last tournament a placeholder with five dry circuits named NULL0–NULL4 and
        // difficulty 0.9–1.1 is made; storing it in TournamentControl.lastTournament too means a
        // later one-argument call scales its bounds by 1.2.
        if (GM.tournamentProperties == null)
        {
            var test = new TournamentMode.TournamentDesc();
            test.difficultyMin = 0.9f;
            test.difficultyMax = 1.1f;
            test.name = "NULL";
            test.starts = 0;
            test.circuits = new TournamentMode.CircuitDesc[5];

            for (int i = 0; i < 5; i++)
            {
                var cir = new TournamentMode.CircuitDesc();
                cir.name = "NULL" + i;
                cir.rain = false;
                test.circuits[i] = cir;
            }
            GM.tournamentProperties = TournamentControl.lastTournament = test;
        }

        SaveTourmentState();
    }

    public static void SaveTourmentState()
    {
    }

    public static void LoadTourment()
    {
    }
    public static void FinishTourment()
    {
        GhostPrefs.SetInt("HASCOMP", 0);
    }

    /// <summary>
    /// Always reports that no tournament is in progress.
    /// </summary>
    public static bool HasTourment()
    {
        return false;
    }

    public static bool IsLoaded
    {
        get
        {
            return started;
        }
    }
}

[Serializable]
public class VehicleProperties
{
    public string character;
    public string chasis;
    public string escape;
    public string wheels;
    public int points;
    public int lastRacePos;

    //CONTROL
    public float speed = 1;
    public float acceleration = 1;
    public float turboSpeed = 1;
    public float turboAcceleration = 1;
    public float turboTime = 1;
    /// <summary>
    /// int.MaxValue means no assigned grid position, so CreateNewTourment places rivals from 0
    /// upward.
    /// </summary>
    public int position = int.MaxValue;

    public float health { get; set; }

    public float time { get; set; }

    public VehicleProperties()
    {

    }

    public static VehicleProperties Create(string character, int position, string chasis, string escape, string wheels, float speed, float acceleration, float turboTime)
    {
        return new VehicleProperties() { character = character, position = position, chasis = chasis, escape = escape, wheels = wheels, speed = speed, acceleration = acceleration, turboTime = turboTime };
    }

    /// <summary>
    /// Sets only the four control values; names and parts stay null and position stays
    /// int.MaxValue.
    /// </summary>
    public static VehicleProperties Create(float speed, float acceleration, float turboSpeed, float turboAcceleration)
    {
        return new VehicleProperties() { speed = speed, acceleration = acceleration, turboSpeed = turboSpeed, turboAcceleration = turboAcceleration };
    }
}
