// A stand-in for the Unity engine, not its code: the host's part of the engine, the levels a host
// registers, the scene, the frame loop, and what a frame drew and played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly List<(int frame, string clip)> sounds = new List<(int, string)>();
		// What OnGUI drew in the last frame, with screen rects
		public static readonly List<(string text, Texture texture, Color color, Rect rect)> draws = new List<(string, Texture, Color, Rect)>();
		public static int frame;

		internal static bool _loading;
		internal static int _pending = -1;
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> _routines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

		// Replaces the scene with a level; Awake once all its objects exist
		public static void Load (int index) {
			scene.Clear();
			_routines.Clear();
			_pending = -1;
			_loading = true;
			levels[index].build();
			_loading = false;
			foreach (GameObject g in scene.ToArray()) {
				Send(g, "Awake");
			}
		}

		// One frame, with these keys held
		public static void Step (IEnumerable<string> keys) {
			frame++;
			Input._last = Input._held;
			Input._held = new HashSet<string>(keys);
			foreach (Component c in Live()) {
				if (!c._started) {
					c._started = true;
					Send(c, "Start");
				}
			}
			Send("FixedUpdate");
			Physics.Simulate();
			Send("Update");
			foreach (var r in _routines.ToArray()) {
				WaitForSeconds wait = r.routine.Current as WaitForSeconds;
				if (wait != null && frame < wait._frame) continue;
				if (!r.owner.gameObject || !r.routine.MoveNext()) _routines.Remove(r);
			}
			draws.Clear();
			Send("OnGUI");
			scene.RemoveAll(g => g._destroyed);
			if (_pending >= 0) Load(_pending);
		}

		static List<Component> Live () {
			List<Component> live = new List<Component>();
			foreach (GameObject g in scene) {
				if (g) live.AddRange(g._components);
			}
			return live;
		}

		static void Send (string message) {
			foreach (Component c in Live()) {
				if (c._started) Send(c, message);
			}
		}

		internal static void Send (GameObject g, string message, object arg = null) {
			foreach (Component c in g._components.ToArray()) {
				Send(c, message, arg);
			}
		}

		// Messages are found by name, private ones too, as Unity does
		internal static void Send (Component c, string message, object arg = null) {
			MethodInfo m;
			if (!_messages.TryGetValue((c.GetType(), message), out m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				_messages[(c.GetType(), message)] = m;
			}
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
