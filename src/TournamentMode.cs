/*
 * Describes tournaments and their circuits and decides on each menu load which tournament screens
 * are locked. Stars come from each circuit's saved position under the key tournament name, circuit
 * name and "P": position 0 earns 3 stars, 1 earns 2 and 2 earns 1. Awake counts the stars first,
 * then pairs the name-sorted child screens with the tournaments array by index. It shows them
 * locked or unlocked and tracks the cheapest locked tournament in the static NextUnlock fields. It
 * also stores under "TUN" how many circuits have earned any star.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentMode : MonoBehaviour 
{
	/// <summary>
	/// Settings for one circuit. Its name is part of the save key and is used by GetCircuit.
	/// </summary>
	[System.Serializable]
	public class CircuitDesc
	{
		public string name;
		public int laps = 3;
		public string music;
		public bool night;
		public bool rain;
		public bool tutorial;
	}
	
	[System.Serializable]
	public class TournamentDesc
	{
		/// <summary>
		/// Used as is in save keys, so renaming a tournament loses its saved progress.
		/// </summary>
		public string name;
		public string id;
		
		[HideInInspector]
		public string localizedName;
		
		public int gameCenterID;
		/// <summary>
		/// The number of stars needed to unlock this tournament.
		/// </summary>
		public int starts;
		public CircuitDesc[] circuits;
		
		public Material textMaterial { get; set; }
		public Font textFont { get; set; }
		
		public float difficultyMin = 0.9f;
		
		public float difficultyMax = 1.1f;
		
		
		/// <summary>
		/// A linear search with exact ordinal comparison. It returns the first match, or null when
		/// nothing matches.
		/// </summary>
		public CircuitDesc GetCircuit(string circuitName)
		{
			foreach (var c in circuits) 
			{
				if(c.name.Equals(circuitName))
					return c;
			}
			return null;
		}
	}
	
	public TournamentDesc[] tournaments;
	
	/// <summary>
	/// A value of -1 means not yet counted. Each Awake (each menu load) counts the saved stars again.
	/// </summary>
	public static int AllStars = -1;
	
	/// <summary>
	/// This holds the smallest star requirement among locked tournaments. Each Awake starts it again
	/// at 1000 and lowers it.
	/// </summary>
	public static int NextUnlock = 1000;
	
	public static string NexUnlockName; //Ingles
	public static string NexUnlockNameLoc; //Localizado
	
	/// <summary>
	/// For example, three circuits saved as 0, 2 and 4 give 3 + 1 + 0 = 4 stars. A circuit with no
	/// key adds nothing. The total is also cached in AllStars.
	/// </summary>
	public int GetAllStars()
	{
		int starsT = 0;
		foreach (var t in tournaments) {
			var n = t.name;
			
			foreach (var c in t.circuits) {
			
				var key = n + c.name + "P";
				
				if(GhostPrefs.HasKey(key))
				{
					var v = GhostPrefs.GetInt(key,0);
					
					switch(v)
					{
						case 0:starsT += 3;break;
						case 1:starsT += 2;break;
						case 2:starsT += 1;break;
					}
				}
			}
		}
		
		AllStars = starsT;
		return AllStars;
	}
	
	/// <summary>
	/// Uses the same scoring, limited to one tournament, and leaves AllStars untouched.
	/// </summary>
	public int GetStartsTournament(TournamentDesc tour)
	{
		var starts = 0;
		
		var n = tour.name;
			
		foreach (var c in tour.circuits) {
			
			var key = n + c.name + "P";
			
			if(GhostPrefs.HasKey(key))
			{
				var v = GhostPrefs.GetInt(key,0);
				
				switch(v)
				{
					case 0:starts += 3;break;
					case 1:starts += 2;break;
					case 2:starts += 1;break;
				}
			}
		}
			
		return starts;
	}
	
	/// <summary>
	/// Ordinal order sorts "Screen10" before "Screen2", so screen names must sort in the same order
	/// as the tournaments array.
	/// </summary>
	private static System.Comparison<Transform> compareByName = delegate(Transform x, Transform y) { return string.CompareOrdinal(x.name, y.name); };

    void Awake()
    {
        // Stars are counted first because every lock decision below compares against AllStars.
        GetAllStars();
        NextUnlock = 1000;

        var screens = new List<Transform>(transform.childCount);
        foreach (Transform screen in transform)
        {
            screens.Add(screen);
        }
        screens.Sort(compareByName);
		
		var circuitTotal = 0;
		var tas = 0;
		
        for (int i = 0; i < tournaments.Length; i++)
        {

			// Without a localized entry, the English name is used. The font is replaced only when
			// FontStore finds it.
			var l = LocalizationManager.GetText(tournaments[i].id);
			if(l == null)
			{
				tournaments[i].localizedName = tournaments[i].name;
			}
			else
			{
				tournaments[i].localizedName = l.text;
				var f = FontStore.GetFont(l.font);
				if(f != null)
				{
					tournaments[i].textFont = f;
					tournaments[i].textMaterial = f.material;
				}
			}
			
			// Locked when stars fall short. For example, 10 stars against a requirement of 12 is
			// locked, and NextUnlock keeps the smallest requirement seen.
			if(AllStars < tournaments[i].starts)
			{
				screens[i].FindChild("Locked").FindChild("Need").GetComponent<TextMesh>().text = tournaments[i].starts.ToString();
				
				screens[i].FindChild("Frame").gameObject.SetActive(true);
				screens[i].FindChild("FrameUnlocked").gameObject.SetActive(false);
				
				if(NextUnlock > tournaments[i].starts)
				{
					NextUnlock = tournaments[i].starts;
					NexUnlockName = tournaments[i].name;
					NexUnlockNameLoc = tournaments[i].localizedName;
				}
			}
			else
			{
				screens[i].FindChild("Locked").gameObject.SetActive(false);
				// Saves the unlock as flag 1 under the tournament name.
				GhostPrefs.SetInt(tournaments[i].name,1);
				
				if(!GT.Tournaments.ContainsKey(i))
					GT.Tournaments.Add(i,tournaments[i].name);

				screens[i].FindChild("Frame").gameObject.SetActive(false);
				screens[i].FindChild("FrameUnlocked").gameObject.SetActive(true);
			}
			
			// This second check goes by the saved flag and decides the final display. A tournament
			// unlocked once stays shown as unlocked on later loads, even if the star count drops.
			if(GhostPrefs.GetInt(tournaments[i].name,0) == 0)
			{
				screens[i].FindChild("Locked").FindChild("Need").GetComponent<TextMesh>().text = tournaments[i].starts.ToString();
				
				screens[i].FindChild("Frame").gameObject.SetActive(true);
				screens[i].FindChild("FrameUnlocked").gameObject.SetActive(false);
				
				if(NextUnlock > tournaments[i].starts)
				{
					NextUnlock = tournaments[i].starts;
					NexUnlockName = tournaments[i].name;
					NexUnlockNameLoc = tournaments[i].localizedName;
				}
			}
			else
			{
				screens[i].FindChild("Locked").gameObject.SetActive(false);
				GhostPrefs.SetInt(tournaments[i].name,1);
				
				if(!GT.Tournaments.ContainsKey(i))
					GT.Tournaments.Add(i,tournaments[i].name);
				
				screens[i].FindChild("Frame").gameObject.SetActive(false);
				screens[i].FindChild("FrameUnlocked").gameObject.SetActive(true);
			}
			
			circuitTotal += tournaments[i].circuits.Length;
			
			// Counts circuits whose saved position is 0, 1 or 2, which are the circuits that
			// earned at least one star.
			foreach (var c in tournaments[i].circuits) 
			{
				var key = tournaments[i].name+c.name+"P";
				
				if(GhostPrefs.HasKey(key))
				{
					var v = GhostPrefs.GetInt(key,0);
					
					switch(v)
					{
						case 0:
						case 1:
						case 2:
							tas++;
						break;
					}
				}
			}
        }
		
		// Writes only when the count has changed.
		if(GhostPrefs.GetInt("TUN",0) != tas)
			GhostPrefs.SetInt("TUN",tas);
    }
}
