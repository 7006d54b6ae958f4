// Stand-in for the EncryptedPlayerPrefs plugin: its values are kept, unencrypted, through UnityEngine.PlayerPrefs (see README).
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
