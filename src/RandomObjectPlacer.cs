/*
 * On every GM.NewLap it destroys the items from the last lap and spawns the item prefab at up to
 * four distinct random child points, each shifted within a circle sized by the child's scale and
 * dropped onto the ground below.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class RandomObjectPlacer : MonoBehaviour {
    private const int itensPerLap = 4;

    [SerializeField]
    private GameObject item;

    private int counter;

    private float scale;

    List<GameObject> itens = new List<GameObject>();

    void Awake()
    {
        // With no children it never subscribes, so no items are placed.
        if (transform.childCount < 1)
        {
            return;
        }
        counter = itensPerLap;
        // Capping at the child count keeps the pick loop from drawing from an empty list.
        if (counter > transform.childCount) counter = transform.childCount;

        GM.NewLap += OnNewLap;
    }


    void OnDestroy()
    {
        GM.NewLap -= OnNewLap;
    }

    private void OnNewLap()
    {
        foreach (GameObject g in itens) Destroy(g);
        itens.Clear();
        List<Transform> trans = new List<Transform>(transform.childCount);
        foreach (Transform t in transform) trans.Add(t);
        List<Transform> places = new List<Transform>(counter);
        for (int i = 0; i < counter; i++)
        {
            int ix = UnityEngine.Random.Range(0, trans.Count);
            places.Add(trans[ix]);
            trans.RemoveAt(ix);
        }
        foreach (Transform t in places)
        {
            Vector3 position = t.position;
            GameObject g = Instantiate(item, t.position, Quaternion.identity) as GameObject;
            Vector2 v = UnityEngine.Random.insideUnitCircle * t.localScale.magnitude;
            position.x += v.x;
            position.z += v.y;
            RaycastHit hit;
            // Casts from one unit above, up to four units down, against layer 9 only (mask 512);
            // on a miss the shifted point is used unchanged.
            if (Physics.Raycast(position + V3.up, V3.down, out hit, 4, 512))
            {
                position = hit.point + V3.up * 0.15f;
            }
            g.transform.position = position;
            itens.Add(g);
        }
    }
}
