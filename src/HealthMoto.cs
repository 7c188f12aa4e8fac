using System;
using UnityEngine;

/// <summary>
/// The bike's energy. Starting a race costs one unit (OptionsController, TournamentFrame) and
/// needs one. The bike holds MaxHealth units, one per cell of the energy popup; below that, one
/// unit comes back every RechargeMinutes, also while the game is closed, and txTime shows the time
/// to the next one. The popup's repair refills all for PriceDiamonds. Units and recharge start are
/// kept in the prefs.
/// </summary>
public class HealthMoto : MonoBehaviour
{
	public const int MaxHealth = 5;
	private const double RechargeMinutes = 10;
	private const string HealthKey = "Health";
	/// <summary>
	/// UTC ticks when the unit now charging began; empty while the energy is full.
	/// </summary>
	private const string TimeKey = "HealthTime";

	/// <summary>
	/// Units left; callers change it and then call SaveHealth.
	/// </summary>
	public static int health = MaxHealth;

	public Sprite FillBatery;
	public int PriceDiamonds = 10;
	public TextMesh txTime;
	[SerializeField]
	private EnergyPopUp energyPopUp;

	void Awake()
	{
		SaveHealth(GhostPrefs.GetInt(HealthKey, MaxHealth));
		Recharge();

		energyPopUp.Setup(this);
		// Hidden until EnergyPopUp.Show.
		energyPopUp.gameObject.SetActive(false);
	}

	void Update()
	{
		Recharge();

		if (health >= MaxHealth)
		{
			txTime.text = "--:--";
		}
		else
		{
			TimeSpan left = new DateTime(ChargeStart(), DateTimeKind.Utc).AddMinutes(RechargeMinutes) - DateTime.UtcNow;
			if (left < TimeSpan.Zero)
				left = TimeSpan.Zero;
			txTime.text = ((int)left.TotalMinutes).ToString("00") + ":" + left.Seconds.ToString("00");
		}
	}

	/// <summary>
	/// Sets and saves the units. Going below the full energy starts the recharge clock, unless it
	/// already runs; reaching it stops the clock.
	/// </summary>
	public static void SaveHealth(int value)
	{
		health = value;
		GhostPrefs.SetInt(HealthKey, value);

		if (value >= MaxHealth)
			GhostPrefs.SetString(TimeKey, string.Empty);
		else if (string.IsNullOrEmpty(GhostPrefs.GetString(TimeKey, string.Empty)))
			GhostPrefs.SetString(TimeKey, DateTime.UtcNow.Ticks.ToString());
	}

	/// <summary>
	/// The repair bought in the energy popup: full energy, every cell of the popup filled, and the
	/// popup closed.
	/// </summary>
	public void FullHealth()
	{
		SaveHealth(MaxHealth);

		foreach (Transform cell in energyPopUp.bateriesContainer)
			cell.GetComponent<SpriteRenderer>().sprite = FillBatery;
		energyPopUp.Hide();
	}

	/// <summary>
	/// Adds the units charged since the clock started and moves the clock on by the time they took.
	/// </summary>
	private static void Recharge()
	{
		if (health >= MaxHealth)
			return;

		long start = ChargeStart();
		long step = TimeSpan.FromMinutes(RechargeMinutes).Ticks;
		long charged = (DateTime.UtcNow.Ticks - start) / step;
		if (charged <= 0)
			return;

		GhostPrefs.SetString(TimeKey, (start + charged * step).ToString());
		SaveHealth((int)Math.Min(MaxHealth, health + charged));
	}

	private static long ChargeStart()
	{
		long start;
		if (!long.TryParse(GhostPrefs.GetString(TimeKey, string.Empty), out start))
		{
			start = DateTime.UtcNow.Ticks;
			GhostPrefs.SetString(TimeKey, start.ToString());
		}
		return start;
	}
}
