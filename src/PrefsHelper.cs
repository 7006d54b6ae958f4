/*
 * Wraps PlayerPrefs and EncryptedPlayerPrefs in typed getters and setters for level progress,
 * tutorial and sound flags, treasure state and ad cooldowns. Per-map values use a prefix plus the
 * map id as their key. Times are stored as the decimal string of DateTime.ToBinary, and every
 * reader of a time treats a value that fails to parse as never set and returns its own fallback.
 * Finishing a map stores the best coin count and, only the first time, a finish time that starts a
 * 24-hour gate; the rate dialog reads that same time to decide when to appear.
 */
using System;
using UnityEngine;

public static class PrefsHelper
{
	//MAP
	public const string PREF_MAP = "map_";//store how many coins did player collect in ID
	public const string PREF_MAP_TIME = "map_time_";//store time when the level was done

	public const string PREF_CAM_X = "cam";

	public const string PREF_MAP_FINISHED = "finished_map_";

	public const string PREF_SOUNDS = "sounds";

	public const string PREF_SURPRISE = "s_";
	public const string PREF_SURPRISES = "s_opened";

	public const string PREF_TUTORIAL_DONE = "tutorial_done";
	public const string PREF_SLOWMO_DONE = "slowmo_done";
	public const string PREF_SHIELD_DONE = "shield_done";

	public const string PREF_ADS = "ads_";
	public const string PREF_PLAYED = "p_";
    
    public const string PREF_MENU_ADS_TIME = "ads_time";

	public const string PREF_LAST_PLAYED_ID = "last_game";

	public const string PREF_RATE_DIALOG_COUNT = "rate";


	public static void setLastPlayedGame(string gameID)
	{
		PlayerPrefs.SetString (PREF_LAST_PLAYED_ID, gameID);
		PlayerPrefs.Save ();
	}

	public static string getLastPlayedGame()
	{
		return PlayerPrefs.GetString (PREF_LAST_PLAYED_ID);
	}

	public static void setCameraX(float cameraX)
	{
		// Stored rounded to a whole number, so 3.6 is read back as 4.
		PlayerPrefs.SetInt (PREF_CAM_X, Mathf.RoundToInt (cameraX));
		PlayerPrefs.Save ();
	}

	public static int getCameraX()
	{
		return PlayerPrefs.GetInt (PREF_CAM_X, 0);
	}

	public static bool isMapFinished(string mapId)
	{
		// A map counts as finished when a finish time was stored and parses as a number; the coin
		// count is not checked.
		string timeString = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + mapId, string.Empty);
		long previousTimeBinary = 0;
		try {
			previousTimeBinary = System.Convert.ToInt64 (timeString);
		} catch(FormatException e) {
			return false;
		}
		return true;
	}

	public static DateTime timeWhenGateOpen(string mapId)
	{
		string timeString = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + mapId, string.Empty);
		long previousTimeBinary = 0;
		try {
			previousTimeBinary = System.Convert.ToInt64 (timeString);
		} catch(FormatException e) {
			return DateTime.MinValue;
		}
		// The gate opens 24 hours after the stored finish time, and DateTime.MinValue means no
		// finish time exists.
		return DateTime.FromBinary(previousTimeBinary).AddHours(24);
    }

	public static int timeInSecTillGateOpen(string mapId)
	{
		string timeString = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + mapId, string.Empty);
		long previousTimeBinary = 0;
		try {
			previousTimeBinary = System.Convert.ToInt64 (timeString);
		} catch(FormatException e) {
			return -1;
		}

		// Stored time minus (now - 24h) is what remains of the 24-hour window: a finish 20 hours
		// ago leaves 4 hours, 14400 seconds; a finish 30 hours ago gives -6 hours, which is
		// clamped to 0.
		TimeSpan fromNow = DateTime.FromBinary (previousTimeBinary) - DateTime.Now.AddHours (-24);

		// The result is -1 when the map was never finished, 0 when the gate is open, and a
		// positive countdown otherwise.
		return Mathf.Max( (int)fromNow.TotalSeconds, 0);
	}

	public static void setCollectedCoins(string mapId, int coins)
	{
		int previousCoins = getCollectedCoins (mapId);

		// This is read before anything is written, so a negative value here means this is the
		// map's first finish.
		int secTillGateOpen = timeInSecTillGateOpen (mapId);
		// Only a strictly higher count replaces the stored best; an equal or lower count is
		// ignored.
		if (previousCoins < coins) {
			//New score
			EncryptedPlayerPrefs.SetInt(PrefsHelper.PREF_MAP + mapId, coins);
		}
		// The timer starts once; later finishes, even with more coins, leave the stored time and
		// justFinishedMap unchanged here.
		if (secTillGateOpen < 0) {
			//For first score, start time
			string timeStringNow = DateTime.Now.ToBinary().ToString();
			EncryptedPlayerPrefs.SetString (PrefsHelper.PREF_MAP_TIME + mapId, timeStringNow);
			SceneParams.justFinishedMap = mapId;
		}
		PlayerPrefs.Save ();

		// Logged on every call, with the parameter named after the map and valued with this run's
		// coins, not the stored best.
		Firebase.Analytics.FirebaseAnalytics.LogEvent ("GAME_WIN", "MAP_" + mapId, coins);
	}

	/// <summary>
	/// Moves the stored finish time back by h hours, so the gate opens h hours sooner. With no
	/// stored time it counts from now, so h = 24 both marks the map finished and leaves 0 seconds
	/// on its gate.
	/// </summary>
	public static void setGateTimeMinusXhours(string mapId, int h)
	{
		string timeString = EncryptedPlayerPrefs.GetString(PrefsHelper.PREF_MAP_TIME + mapId, string.Empty);
		long previousTimeBinary = 0;
		try {
			previousTimeBinary = System.Convert.ToInt64 (timeString);
		} catch(FormatException e) {
			previousTimeBinary = DateTime.Now.ToBinary();
		}
		DateTime previousTime = DateTime.FromBinary (previousTimeBinary);
		DateTime newTime = previousTime.AddHours (-h);

		string timeStringDone = newTime.ToBinary().ToString();
		EncryptedPlayerPrefs.SetString(PrefsHelper.PREF_MAP_TIME + mapId, timeStringDone);

		PlayerPrefs.Save ();
	}

	public static int getCollectedCoins(string mapId)
	{
		return EncryptedPlayerPrefs.GetInt (PrefsHelper.PREF_MAP + mapId, 0);
	}

	public static bool isSound()
	{
		// A missing key reads as 0, so sound counts as on until setSound(false) stores -1.
		return PlayerPrefs.GetInt (PREF_SOUNDS) != -1;
	}

	public static void setSound(bool isOn)
	{
		PlayerPrefs.SetInt (PREF_SOUNDS, isOn ? 1 : -1);
		PlayerPrefs.Save ();
	}

	public static bool wasTutorialDone()
	{
		return PlayerPrefs.GetInt (PREF_TUTORIAL_DONE, 0) == 1;
	}

	public static void setTutorialDone()
	{
		PlayerPrefs.SetInt (PREF_TUTORIAL_DONE, 1);
		PlayerPrefs.Save ();
	}

	public static bool wasTutorialSlowMotionDone()
	{
		return PlayerPrefs.GetInt (PREF_SLOWMO_DONE, 0) == 1;
	}

	public static void setTutorialSlowMotionDone()
	{
		PlayerPrefs.SetInt (PREF_SLOWMO_DONE, 1);
		PlayerPrefs.Save ();
	}

	public static bool wasTutorialShieldDone()
	{
		return PlayerPrefs.GetInt (PREF_SHIELD_DONE, 0) == 1;
	}

	public static void setTutorialShieldDone()
	{
		PlayerPrefs.SetInt (PREF_SHIELD_DONE, 1);
		PlayerPrefs.Save ();
	}

	public static bool wasTreasureOpened(string id)
	{
		return EncryptedPlayerPrefs.GetInt (PREF_SURPRISE + id) == 1;
	}

	public static void setTreasureAsOpened(string id)
	{
		EncryptedPlayerPrefs.SetInt (PREF_SURPRISE + id, 1);
		// The counter goes up on every call, including repeat calls for an id that is already
		// opened.
		PlayerPrefs.SetInt (PREF_SURPRISES, PlayerPrefs.GetInt (PREF_SURPRISES, 0) + 1);
		PlayerPrefs.Save ();
	}

	public static int howManyTreasuresWasOpened()
	{
		return PlayerPrefs.GetInt (PREF_SURPRISES, 0);
	}

    public static void setLastAdsDate(string adsId)
    {
        string timeStringDone = DateTime.Now.ToBinary ().ToString ();
		EncryptedPlayerPrefs.SetString(PREF_ADS + adsId, timeStringDone);
        PlayerPrefs.Save ();
    }

	public static bool canShowRateDialog()
	{
		// The count moves from 0 to 1 to 2. Each step shows the dialog once, after the matching
		// rate map has a finish time, and at 2 the dialog never shows again.
		int count = PlayerPrefs.GetInt (PREF_RATE_DIALOG_COUNT, 0);
		if (count == 0) {
			// Greater than -1 means the map has a finish time, whether or not its gate is open
			// yet.
			if (PrefsHelper.timeInSecTillGateOpen (Constants.MAP_RATE_1) > -1) {
				PlayerPrefs.SetInt (PREF_RATE_DIALOG_COUNT, 1);
				return true;
			}
		} else if (count == 1) {
			if (PrefsHelper.timeInSecTillGateOpen (Constants.MAP_RATE_2) > -1) {
				PlayerPrefs.SetInt (PREF_RATE_DIALOG_COUNT, 2);
				return true;
			}
		}
		return false;
	}

	public static void neverShowRate()
	{
		// 2 is the last step of canShowRateDialog's counter, so that method returns false from
		// then on.
		PlayerPrefs.SetInt (PREF_RATE_DIALOG_COUNT, 2);
	}

    /// <summary>
    /// True once more than 12 hours have passed since setLastAdsDate for this id. With no stored
    /// time, the last show is taken as exactly 12 hours ago, right at the boundary.
    /// </summary>
    public static bool canShowAds(string adsId)
    {
		string timeString = EncryptedPlayerPrefs.GetString(PREF_ADS + adsId, string.Empty);
		long previousTimeBinary = 0;
		try {
			previousTimeBinary = System.Convert.ToInt64 (timeString);
		} catch(FormatException e) {
			previousTimeBinary = DateTime.Now.AddHours (-12).ToBinary ();
		}

		TimeSpan fromTimeString = DateTime.Now.AddHours(-12) - DateTime.FromBinary (previousTimeBinary);

		return fromTimeString.TotalSeconds > 0;
    }

    public static void setChartboostShowed()
    {
        string timeStringDone = DateTime.Now.ToBinary ().ToString ();
        EncryptedPlayerPrefs.SetString(PREF_MENU_ADS_TIME, timeStringDone);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Uses the same scheme as canShowAds, but with one shared key written by setChartboostShowed
    /// and a 6-minute cooldown.
    /// </summary>
    public static bool canShowChartboostAds()
    {
        string timeString = EncryptedPlayerPrefs.GetString(PREF_MENU_ADS_TIME, string.Empty);
        long previousTimeBinary = 0;
        try
        {
            previousTimeBinary = System.Convert.ToInt64(timeString);
        }
        catch (FormatException e)
        {
            previousTimeBinary = DateTime.Now.AddMinutes(-6).ToBinary();
        }

        TimeSpan fromTimeString = DateTime.Now.AddMinutes(-6) - DateTime.FromBinary(previousTimeBinary);

        return fromTimeString.TotalSeconds > 0;
    }

	public static void setPlayed(string mapID)
	{
		PlayerPrefs.SetInt (PREF_PLAYED + mapID, 1);
		PlayerPrefs.Save ();
	}
	public static bool wasPlayed(string mapID)
	{
		int played = PlayerPrefs.GetInt (PREF_PLAYED + mapID, 0);
		return played == 1;
	}
}
