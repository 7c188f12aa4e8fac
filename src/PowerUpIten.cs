using UnityEngine;
using System.Collections;

/// <summary>
/// Power-up box (tag "PU"): the car that takes it gets one of GM.powerUps, drawn at random.
/// </summary>
public class PowerUpIten : Iten
{
    public int power
    {
        get { return Random.Range(0, GM.powerUps.Length); }
    }

    public override IEnumerator AnimEnd()
    {
        yield return 0;
        // Taken: gone until the segment is filled again on the next lap.
        gameObject.SetActive(false);
    }
}
