// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here; every placement is ready and Show plays nothing and reports Finished (see README).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show(" + placementId + "): no ad is played here");
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
