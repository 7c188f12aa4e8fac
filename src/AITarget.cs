using UnityEngine;

/// <summary>
/// A point that runs along a path ahead of a car; the car steers towards it (TorqueLook).
/// </summary>
public class AITarget : MonoBehaviour
{
    /// <summary>
    /// The target moves to the next path point once the car is this close to it, plus a quarter
    /// of the car's speed, so a fast car looks further ahead.
    /// </summary>
    private const float REACH = 4f;

    [HideInInspector]
    public Car car;

    private Vector3[] path;
    private Transform follow;
    private int index;
    private Vector3 lastPos;

    public static AITarget Create(Vector3[] path, Transform follow)
    {
        GameObject go = new GameObject("AITarget", typeof(AITarget));
        AITarget target = go.GetComponent<AITarget>();
        target.path = path;
        target.follow = follow;
        target.lastPos = follow.position;
        target.index = FindClosestIndex(path, follow.position);
        target.Advance();
        return target;
    }

    /// <summary>
    /// Index of the point of GM.mainPath closest to the position.
    /// </summary>
    public static int FindClosestIndexOnMainPath(Vector3 position)
    {
        return FindClosestIndex(GM.mainPath, position);
    }

    static int FindClosestIndex(Vector3[] path, Vector3 position)
    {
        int closest = 0;
        float closestDist = float.MaxValue;
        for (int i = 0; i < path.Length; i++)
        {
            float dist = Vector3.Distance(path[i], position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = i;
            }
        }
        return closest;
    }

    void Update()
    {
        if (follow == null)
        {
            Destroy(gameObject);
            return;
        }
        // A car put back on the track (respawn) takes up the path from where it is now.
        if (Vector3.Distance(follow.position, lastPos) > REACH * 2)
        {
            index = FindClosestIndex(path, follow.position);
        }
        lastPos = follow.position;
        Advance();
    }

    /// <summary>
    /// Moves on while the car is within reach of the point or already past it (nearer to the
    /// next point than this point is), at most one lap of points at a time.
    /// </summary>
    void Advance()
    {
        if (path.Length == 0)
        {
            return;
        }
        Vector3 pos = follow.position;
        float reach = REACH + (car != null ? car.velMag * 0.25f : 0);
        for (int i = 0; i < path.Length; i++)
        {
            int next = (index + 1) % path.Length;
            if (Vector3.Distance(pos, path[index]) > reach && Vector3.Distance(pos, path[next]) > Vector3.Distance(path[index], path[next]))
            {
                break;
            }
            index = next;
        }
        transform.position = path[index];
    }
}
