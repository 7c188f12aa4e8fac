/*
 * Turbo pickup that AnimStart shows 20 units above a point, then after one second arms its
 * collider and lets Update drop it.
 */
using UnityEngine;
using System.Collections;

public class TurboIten : Iten {
    float yStart;
    float yDest;
    float yCurr;
	float fallTime;


	void Start () {
        Reposition();
    }

    public override IEnumerator AnimStart(Vector3 pos)
    {
        transform.position = pos + V3.up * 20;
        yield return new WaitForSeconds(1);
        yDest = pos.y + 0.3F;
		fallTime = 0;
        yCurr = yStart = pos.y + 20;
        collider.enabled = true;
    }

    public override IEnumerator AnimEnd()
    {
		yield return 0;

        Reposition();
    }

    void Update()
    {
        if (yCurr - yDest > 0)
		{
			// Free fall from yStart that stops 0.3 above the target; with default gravity the 19.7
			// unit drop takes about two seconds.
			yCurr = yStart + 0.5f * Physics.gravity.y * fallTime * fallTime;
			fallTime+= Time.deltaTime;
	            Vector3 pos = transform.position;
	            if (yCurr-yDest > 0)
	            {
	                pos.y = yCurr;
	            }
	            else
	            {
	                pos.y = yDest;
	            }
	            transform.position = pos;
        }
    }
}
