/*
 * Shows Money.GameMoney plus the main car's primaryCoin as a six-digit counter, animated in on
 * GM.Start and out on GM.EndRace.
 */
using UnityEngine;

public class MoneyCounter : MonoBehaviour
{
	public TextMesh points;
	private int money;

	void Start()
	{
		SetMoneyText(money = Money.GameMoney);

		ShowAndHideAnim anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd();

		GM.Start += () =>
		{
			anim.Show();
		};

		GM.EndRace += () =>
		{
			anim.Hide();
		};

		GM.GotCoin += (GameObject c) =>
		{
			// money is read only once in Start, so each coin adds the race's coin count to that
			// snapshot.
			SetMoneyText(GM.mainCar.primaryCoin + money);
		};
	}

	void SetMoneyText(int m)
	{
		points.text = m.ToString("000000");
	}
}
