// Stands in for GA (GameAnalytics), the analytics service: GA.API.Design.NewEvent logs each design
// event as one line.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Debug.Log("GA event: " + eventName);
			}

			public static void NewEvent(string eventName, float value)
			{
				Debug.Log("GA event: " + eventName + " = " + value);
			}
		}
	}
}
