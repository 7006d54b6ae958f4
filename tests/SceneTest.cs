// Starts each test from a fresh engine, fresh PlayerPrefs and the example's own scene builders.
using System;
using System.IO;
using UnityHost;

public abstract class SceneTest : IDisposable
{
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Engine.Reset();
		// The game's statics that live for one run of the app.
		SceneParams.playMapId = 0;
		SceneParams.currentMap = null;
		SceneParams.allCollectedCoins = 0;
		SceneParams.justFinishedMap = null;
		POWERUP.magnetIsActive = false;
		POWERUP.shieldIsActive = false;
		DialogManager.inAdsMode = false;
		DialogManager.dialogTime = 0;
		typeof(FunnyMenu).GetField("funnyMenuShowed", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
		typeof(Purchaser).GetField("m_StoreController", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		typeof(Purchaser).GetField("m_StoreExtensionProvider", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		Example.Scenes.Register();
	}

	// Runs the example's typed commands; returns what the last one printed.
	protected static string Run(params string[] commands)
	{
		string last = "";
		foreach (string c in commands) last = Example.Commands.Execute(c);
		return last;
	}

	protected static string Show() { return Example.Commands.Execute("show"); }

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}
}
