/*
 * ItenSegment objects register through the static AddSegment; Start orders those registrations by
 * their closest index on the AI main path, keeps them in track order and clears the static list
 * for the next scene. Each GM.NewLap clears every segment and refills it with a coin or power-up
 * layout, or leaves it empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentManager : MonoBehaviour {

    public GameObject[] segmentCoins;
    public GameObject[] segmentPower;

    static List<ItenSegment> segments = null;
    ItenSegment[] seg;
    
	void Awake ()
    {
        GM.NewLap += NewLap;
	}

	void Start ()
    {
        if (segments == null) return;
        foreach (ItenSegment s in segments)
        {
            if (s == null) continue;
            s.closestPoint = AITarget.FindClosestIndexOnMainPath(s.transform.position);
        }
        segments.Sort((x, y) => x.closestPoint.CompareTo(y.closestPoint));
        seg = segments.ToArray();
        segments.Clear();
        segments = null;
    }

    void OnDestroy()
    {
        seg = null;
        GM.NewLap -= NewLap;
    }

    public static void AddSegment(ItenSegment seg)
    {
        if (segments == null)
        {
            segments = new List<ItenSegment>();
        }
        segments.Add(seg);
    }

    void NewLap()
    {
        if (seg == null) return;
        int count = 0;
        int chanceCoin = 50;
        int chancePowerUp = 50;
        foreach (ItenSegment s in seg)
        {
            s.Clear();
            int rand = UnityEngine.Random.Range(0, 100);
            // Back-to-back coin segments lower the coin chance by 20 each time (50, 30, 10); a
            // coin after a non-coin segment resets it to 50, while power and empty rolls leave it
            // unchanged.
            if (rand < chanceCoin)
            {
                s.SetSegment(segmentCoins[UnityEngine.Random.Range(0,segmentCoins.Length)]);
                if (count == 1)
                {
                    chanceCoin -= 20;
                }
                else
                {
                    chanceCoin = 50;
                }
                count = 1;
            }
            else if (rand < chanceCoin+chancePowerUp && count != 2)
            {
                if (GT.Game != GT.TypeGame.Cups) s.SetSegment(segmentPower[UnityEngine.Random.Range(0, segmentPower.Length)]);
                count = 2;
            }
            else
            {
                count = 0;
            }
        }
    }
}
