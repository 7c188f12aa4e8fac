// Stands in for GoogleAnalytics, the analytics service: GoogleAnalytics.instance.LogScreen logs each
// screen view as one line.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalytics screen: " + title);
	}
}
