// A stand-in for the Unity engine, not its code: objects, their components and transforms, and the
// scene's look-ups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool _destroyed;

		// False for null or destroyed
		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null) && !o._destroyed;
		}

		// The object leaves the scene at the frame's end
		public static void Destroy (Object o) {
			o._destroyed = true;
		}

		// Copies a GameObject and its components with their field values, as Unity's serializer does
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Passing a Component as original throws InvalidCastException in this stub, whereas
			// Unity clones that component's GameObject and returns the matching component.
			GameObject from = (GameObject) original, clone = new GameObject(from.name);
			clone.tag = from.tag;
			clone.transform.position = position;
			clone.transform.localScale = from.transform.localScale;
			foreach (Component c in from._components) {
				Component copy = (Component) c.MemberwiseClone();
				copy.gameObject = clone;
				Fill(copy, true);
				clone._components.Add(copy);
			}
			Engine.Send(clone, "Awake");
			return clone;
		}

		// Public lists and styles are never null; a copy gets lists and a material of its own
		internal static void Fill (Component c, bool copy) {
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				object value = f.GetValue(c);
				bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
				if (value == null && f.IsPublic && (list || f.FieldType == typeof(GUIStyle))) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
				else if (copy && value != null && list) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType, value));
				}
				else if (copy && value is Material) {
					f.SetValue(c, ((Material) value).MemberwiseClone());
				}
			}
		}
	}

	public class GameObject : Object {
		public string tag;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> _components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			Engine.scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			Fill(c, false);
			_components.Add(c);
			// While a level builds, Awake is held back until Engine.Load sends it once every
			// object exists. At other times it runs at once, as in Unity.
			if (!Engine._loading) Engine.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in _components) {
				if (c is T) return (T) c;
			}
			return null;
		}

		public static GameObject Find (string name) {
			return Engine.scene.Find(g => g && g.name == name);
		}

		/// <summary>
		/// A tag that no object carries gives null in this stub, even a tag never defined, whereas
		/// Unity throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.scene.Find(g => g && g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll(g => g && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool _started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		// Runs to the first yield now, then on in the frames after
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) Engine._routines.Add((this, routine));
		}
	}

	// A child's position follows its parent's
	public class Transform {
		Vector3 _position;
		Transform _parent;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return _parent == null ? _position : _parent.position + _position; }
			set { _position = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				_parent = value;
				position = p;
			}
		}

		public void Translate (Vector3 translation) {
			position += translation;
		}
	}
}
