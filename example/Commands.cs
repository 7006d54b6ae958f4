// The typed commands: each turns into the taps, drags and keys of a player's thumb, run frame by frame.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

namespace Example
{
	public static class Commands
	{
		const string Usage = "commands: wait S | tap X Y | tapon NAME | hold S | drag DX | press NAME | key escape | show";

		/// <summary>Runs one command line and returns what it prints (empty when nothing).</summary>
		public static string Execute(string line)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			try
			{
				switch (w[0])
				{
					case "wait": Engine.Run(Number(w[1])); return "";
					case "tap": Tap(new Vector2(Number(w[1]), Number(w[2]))); return "";
					case "tapon": return TapOn(w[1]);
					case "hold": Hold(Number(w[1])); return "";
					case "drag": Drag(Number(w[1])); return "";
					case "press": return Press(w[1]);
					case "key": if (w[1] == "escape") { Key(KeyCode.Escape); return ""; } break;
					case "show": return Show.Screen();
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
			return Usage;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Down for two frames, then up.
		static void Tap(Vector2 p)
		{
			Engine.SetMouse(p, true);
			Engine.Step();
			Engine.Step();
			Engine.SetMouse(p, false);
			Engine.Step();
		}

		// The active world object of that name (a clone too) nearest the middle of the screen.
		static string TapOn(string name)
		{
			Camera cam = Camera.main;
			if (cam == null) return "no camera";
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f), best = Vector2.zero;
			bool found = false, seen = false;
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t is RectTransform || (t.name != name && t.name != name + "(Clone)")) continue;
				seen = true;
				Vector3 s = cam.WorldToScreenPoint(t.position);
				if (s.z <= 0 || s.x < 0 || s.x >= Screen.width || s.y < 0 || s.y >= Screen.height) continue;
				if (!found || Vector2.Distance(s, centre) < Vector2.Distance(best, centre)) best = s;
				found = true;
			}
			if (!found) return seen ? name + " is not on the screen" : "no " + name;
			Tap(best);
			return "";
		}

		static void Hold(float seconds)
		{
			Vector2 p = new Vector2(Screen.width / 2f, Screen.height * 0.1f);
			Engine.SetMouse(p, true);
			Engine.Run(seconds);
			Engine.SetMouse(p, false);
			Engine.Step();
		}

		// Ten frames of moving sideways across the middle of the screen, then the release.
		static void Drag(float dx)
		{
			Vector2 start = new Vector2(Screen.width / 2f - dx / 2f, Screen.height / 2f);
			Engine.SetMouse(start, true);
			Engine.Step();
			for (int i = 1; i <= 10; i++)
			{
				Engine.SetMouse(start + Vector2.right * dx * i / 10f, true);
				Engine.Step();
			}
			Engine.SetMouse(start + Vector2.right * dx, false);
			Engine.Step();
		}

		// The last made of the active buttons of that name (the one on the top dialog), clicked during the next frame.
		static string Press(string name)
		{
			string result = "";
			Engine.Step(() =>
			{
				Button button = null;
				foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
				{
					if (b.name == name && b.isActiveAndEnabled) button = b;
				}
				if (button == null) result = "no button " + name;
				else if (!button.interactable) result = name + " can't be pressed";
				else button.onClick.Invoke();
			});
			return result;
		}

		static void Key(KeyCode key)
		{
			Engine.SetKey(key, true);
			Engine.Step();
			Engine.SetKey(key, false);
			Engine.Step();
		}
	}
}
