// Stand-in for Firebase Analytics (Firebase.Analytics): no analytics service here; each call writes one line to the log (see README).
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			Debug.Log("Analytics event " + name + ": " + parameterName + " = " + parameterValue);
		}

		public static void SetUserProperty(string name, string property)
		{
			Debug.Log("Analytics user property " + name + " = " + property);
		}
	}
}
