// Stand-in for the Unity engine: time, input, screen, application, log, PlayerPrefs, scenes and attributes (the engine is not here; see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scaledDelta, unscaledDelta, now, unscaledNow, fixedStep = 0.02f, scale = 1f;
		internal static bool inFixedStep;
		internal static int frames;

		public static float deltaTime { get { return inFixedStep ? fixedStep : scaledDelta; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float time { get { return now; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float unscaledTime { get { return unscaledNow; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static int frameCount { get { return frames; } }
	}

	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space }

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool mouseHeld, mouseWasHeld;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is ever held; any other button reads false, where Unity reports its real
		/// state.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

		public static float GetAxis(string axisName)
		{
			// The axes jump straight to -1, 0 or 1 from the arrow keys alone, where Unity's
			// default axes ramp smoothly and also read other keys.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			// An axis name that is not known gives 0 here, while Unity throws an
			// ArgumentException.
			return 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080, whatever the display. Unity reports the real window.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		internal static bool quitRequested;
		internal static readonly List<string> openedUrls = new List<string>();

		/// <summary>
		/// The platform is always LinuxPlayer, and targetFrameRate is only stored and never limits
		/// anything.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; }

		// The engine writes PlayerPrefs to disk as the application quits.
		public static void Quit()
		{
			quitRequested = true;
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			// The address is recorded and printed, not opened as it would be in Unity.
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Kept in the file named by the variable PLAYERPREFS_FILE, playerprefs.json in the working folder without it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		internal static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

		// A new start: the values are read again from the file.
		internal static void Forget() { values = null; }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class CreateAssetMenuAttribute : Attribute { }

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { World.pendingScene = sceneName; }

		public static Scene GetActiveScene() { return new Scene { name = World.sceneName }; }
	}
}
