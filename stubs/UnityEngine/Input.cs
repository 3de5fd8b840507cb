// A stand-in for the Unity engine, not its code: input through the virtual axes and buttons of
// ProjectSettings/Input.txt, the frame's time, the screen and level loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Input {
		// Each virtual name and its keys: an axis's negative and positive key, a button's key
		static readonly Dictionary<string, string[]> _names = Read();
		internal static HashSet<string> _held = new HashSet<string>(), _last = new HashSet<string>();

		static Dictionary<string, string[]> Read () {
			Dictionary<string, string[]> names = new Dictionary<string, string[]>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Input.txt"))) {
				string[] parts = line.Split('=');
				if (parts.Length == 2) names[parts[0].Trim()] = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			}
			return names;
		}

		public static float GetAxis (string axisName) {
			string[] keys = _names[axisName];
			return (_held.Contains(keys[1]) ? 1 : 0) - (_held.Contains(keys[0]) ? 1 : 0);
		}

		public static bool GetButton (string buttonName) {
			return _held.Contains(_names[buttonName][0]);
		}

		public static bool GetButtonDown (string buttonName) {
			string key = _names[buttonName][0];
			return _held.Contains(key) && !_last.Contains(key);
		}

		public static bool anyKeyDown { get { return !_held.IsSubsetOf(_last); } }
	}

	public static class Time {
		public const float deltaTime = 0.02f;
	}

	public static class Screen {
		public const int width = 800, height = 450;
	}

	public static class Application {
		// The level replaces the scene at the frame's end
		public static void LoadLevel (int index) {
			Engine._pending = index;
		}

		public static void LoadLevel (string name) {
			LoadLevel(Engine.levels.FindIndex(l => l.name == name));
		}
	}
}
