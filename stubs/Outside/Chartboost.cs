// Stand-in for the Chartboost ad SDK (ChartboostSDK.CBExternal, CBLocation): no ad network here; an interstitial is there once cached and showing it uses it up (see README).
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class CBExternal
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static bool hasInterstitial(CBLocation location)
		{
			return cached.Contains(location);
		}

		public static void cacheInterstitial(CBLocation location)
		{
			cached.Add(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (cached.Remove(location))
			{
				Debug.Log("Chartboost interstitial at " + location + ": no ad is shown here");
			}
		}

		// No ad is ever on screen to take the back press.
		public static bool onBackPressed()
		{
			return false;
		}
	}
}
