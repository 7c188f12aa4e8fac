/*
 * On every GM.NewLap it replaces the previous diamonds with GM.diamond copies at distinct random
 * child points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class SecondaryCoinPlacement : MonoBehaviour {
    List<GameObject> diamonds = new List<GameObject>();
    const int DIAMONDS_PER_LAP_CONST = 2;
	[RangeAttribute(1,10)]
    [SerializeField]
    int diamondsPerLap = 1;

    void Start()
    {
        // The constant overrides the inspector value, then the count is capped at the number of
        // children; with no children nothing subscribes.
        diamondsPerLap = DIAMONDS_PER_LAP_CONST;

        if (transform.childCount < 1)
        {
            return;
        }
        if (diamondsPerLap > transform.childCount) diamondsPerLap = transform.childCount;

        GM.NewLap += Configure;
    }

    void OnDestroy()
    {
        GM.NewLap -= Configure;
    }

    void Configure()
    {
        foreach (GameObject g in diamonds) Destroy(g);
        diamonds.Clear();
        List<Transform> trans = new List<Transform>(transform.childCount);
        foreach (Transform t in transform) trans.Add(t);
        List<Transform> places = new List<Transform>(diamondsPerLap);
        // Removing each pick from the candidate list keeps the chosen points distinct.
        for (int i = 0; i < diamondsPerLap; i++)
        {
            int ix = UnityEngine.Random.Range(0, trans.Count);
            places.Add(trans[ix]);
            trans.RemoveAt(ix);
        }
        foreach (Transform t in places)
        {
            diamonds.Add(Instantiate(GM.diamond, t.position, Quaternion.identity) as GameObject);
        }
    }
}
