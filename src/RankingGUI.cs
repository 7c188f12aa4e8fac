/*
 * End-of-race ranking table. Three seconds after GM.EndRace, non-Cups games go straight to
 * OnComplete. For Cups, cars are sorted by lastRacePos and each is awarded points by rank, with
 * the score saved through CupsManager. The RankingUser rows are then filled, the player badge is
 * moved onto the player's row, and the rows slide in and out with staggered delays. OnComplete
 * deactivates the table and raises GM.EndScore once the animations have had time to finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingGUI : MonoBehaviour
{
	[SerializeField]
	private GameObject back;

	[SerializeField]
	private GameObject table;

	[SerializeField]
	private GameObject badge;

	[SerializeField]
	private TextMesh[] badgePoints;

	[SerializeField]
	private RankingUser[] positions;

	[SerializeField]
	private Color playerColor;

	[SerializeField]
	private Color aiColor;

	[SerializeField]
	private int[] points;

	public void Setup()
	{
		GM.EndRace += OnEndrace;

		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		GM.EndRace -= OnEndrace;
	}

	void OnEndrace()
	{
		Invoke("End", 3f);
	}

	void End()
	{
		if (GT.Game != GT.TypeGame.Cups)
		{
			OnComplete();
			return;
		}

		gameObject.SetActive(true);
		// A copy is sorted, so GM.cars keeps its order; after the ascending sort, index i is the
		// finishing rank.
		List<Car> arrange = new List<Car>(GM.cars);
		arrange.Sort((x, y) =>
		{
			return x.properties.lastRacePos.CompareTo(y.properties.lastRacePos);
		});

		for (int i = 0; i < arrange.Count; ++i)
		{
			Car c = arrange[i];

			Color nameColor = aiColor;
			string charName = c.properties.character;

			System.TimeSpan t = System.TimeSpan.FromSeconds(c.properties.time);
			// For example, 75.5 s formats as "01:15:500".
			string time = t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + ":" + t.Milliseconds.ToString("000");

			if (c == GM.mainCar)
			{
				// The badge is reparented onto the player's row and set to y 0 there, and both
				// badge texts show the player's time.
				badge.transform.parent = positions[i].transform;
				Vector3 pos = badge.transform.localPosition;
				pos.y = 0f;
				badge.transform.localPosition = pos;
				badgePoints[0].text = badgePoints[1].text = time;
				nameColor = playerColor;
				charName = "Me";
			}

			// points is indexed by rank for every car, so it needs one entry per car.
			c.properties.points += points[i];
			// The player's score is saved under "Me", while the row still shows the character
			// name.
			CupsManager.SaveScore(charName, points[i]);

			if (i < positions.Length)
			{
				positions[i].Configue(c.properties.character, nameColor, time);
			}
		}
		CupsManager.SendTime(GM.endTime);

		float delay = 0.2f;

		for (int i = 0; i < positions.Length; ++i)
		{
			iTween.MoveFrom(positions[i].gameObject, iTween.Hash("x", 9, "time", 1, "delay", delay, "easetype", iTween.EaseType.easeOutQuad, "islocal", true));
			// Each later row waits longer: row 0 starts at 0.2 s, and row 1 starts at 0.3 s plus a
			// random value between 0 and 1.
			delay += 0.1f + Random.value + i * 0.05f;
		}
		// The exit starts 1 s after the last entry delay, and the gap to each later row grows by i
		// × 0.05 s, accumulating.
		delay += 1;
		for (int i = 0; i < positions.Length; ++i)
		{
			delay += i * 0.05f;
			iTween.MoveTo(positions[i].gameObject, iTween.Hash("y", -4f, "time", 0.75f, "delay", delay, "easetype", iTween.EaseType.easeInQuad, "islocal", true));
		}

		iTween.ColorFrom(back, iTween.Hash("a", 0));

		iTween.MoveFrom(table, iTween.Hash("y", -6, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		iTween.MoveTo(table, iTween.Hash("y", -6, "islocal", true, "easetype", iTween.EaseType.easeInQuad, "delay", delay));

		// OnComplete runs one second after the table and the last row begin to leave.
		Invoke("OnComplete", delay + 1f);
	}

	void OnComplete()
	{
		gameObject.SetActive(false);
		if (GM.EndScore != null)
		{
			GM.EndScore();
		}
	}
}
