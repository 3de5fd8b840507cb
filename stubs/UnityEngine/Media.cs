// A stand-in for the Unity engine, not its code: what is seen and heard. Nothing is rendered or
// played: the GUI's draws and the sounds are recorded in Engine.
using System;

namespace UnityEngine {
	public class Texture : Object {
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			PlayClipAtPoint(clip, transform.position);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Engine.sounds.Add((Engine.frame, clip.name));
		}
	}

	// Plays from its creation or Play() for half a second
	public class ParticleSystem : Component {
		const float Duration = 0.5f;
		float _left = Duration;
		public float startRotation;

		public bool isPlaying { get { return _left > 0; } }

		public void Play () {
			_left = Duration;
		}

		// Called each frame, as a script's Update is
		void Update () {
			_left -= Time.deltaTime;
		}
	}

	// Sees the plane from straight ahead, 20 pixels a unit, centred on the screen
	public class Camera : Component {
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2 + d.x * 20, Screen.height / 2 + d.y * 20, d.z);
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix;

		static GUI () {
			matrix.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one);
		}

		public static void Label (Rect position, string text, GUIStyle style) {
			Engine.draws.Add((text, null, style.normal.textColor, matrix.Apply(position)));
		}

		public static void DrawTexture (Rect position, Texture image) {
			Engine.draws.Add((null, image, new Color(1, 1, 1), matrix.Apply(position)));
		}
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class WaitForSeconds {
		// The frame that the coroutine goes on in
		internal readonly int _frame;

		public WaitForSeconds (float seconds) {
			_frame = Engine.frame + (int) Math.Ceiling(seconds / Time.deltaTime - 1e-3);
		}
	}

	public class ExecuteInEditModeAttribute : Attribute {
	}
}
