using UnityEngine;
using System;

public class GooglePlayAchievements : MonoBehaviour {


	public const string CollectorCode = "CgkIlLyP-cwPEAIQAQ";
	public const string ChampionCode = "CgkIlLyP-cwPEAIQBQ";
	public const string BigBankCode = "CgkIlLyP-cwPEAIQAg";
	public const string TrainingCode = "CgkIlLyP-cwPEAIQAw";
	public const string CreativeCode = "CgkIlLyP-cwPEAIQAw";

	private static Action<bool> jo;

	/// <summary>
	/// Reveals all achievements.
	/// </summary>
	public static void  RevealAchievements() 
	{
		// Without a signed-in user nothing is reported and no callback runs.
		if(!Social.localUser.authenticated)
		{
			return;
		}
		string[] codes = new string[]{CollectorCode, ChampionCode, BigBankCode, TrainingCode, CreativeCode};
		foreach(string code in codes)
		{
			// Progress 0 reveals each achievement without advancing it; the result is ignored.
			Social.ReportProgress (code, 0.0d, (bool good) =>
            {  });
		}
	}
	
	///<summary>
	///Reports the condition.
	///Logs whether it was a success or failure.
	///<para>Note 1: You don't have to tell it the achievement failed, you only have a chance to succeed.</para>
	///<para>Note 2: You have to always update it with the cumulative percent , not just the progress of the moment.</para>
	///</summary>
	/// <param name="code">Code.</param>
	/// <param name="percent">Percent.</param>
	public static void ReportAchievement(string code, float percent)
	{
		if(!Social.localUser.authenticated)
		{
			return;
		}

		// percent must be the cumulative total, where 100 completes the achievement.
		Social.ReportProgress (code, percent, (bool success) =>
		{
			if (success)
			{
				Debug.Log("Achievement " + code + " unlocked");
			}
			else
			{
				Debug.Log("Achievement percent:" + percent);
			}
		});

	}
}
