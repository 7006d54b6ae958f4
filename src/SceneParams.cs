/*
 * Static fields that carry state between scenes within one run of the app; none of it is written
 * to preferences, so everything resets when the app restarts.
 */
using UnityEngine;

//Parameters, that will something save when game reload
public static class SceneParams
{
	public static int playMapId = 0;

	//When scene changed
	//I Scene, this would be null
	//In game scene this, would be current object
	//Helper to pass params betwen scene
	public static NewMapData currentMap = null;

	public static int allCollectedCoins = 0;

	/// <summary>
	/// Set by PrefsHelper.setCollectedCoins when a map's gate timer first starts.
	/// </summary>
	public static string justFinishedMap = null;
}
