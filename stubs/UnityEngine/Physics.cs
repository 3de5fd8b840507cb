// A stand-in for the Unity engine, not its code: plain physics in the z = 0 plane. Every collider is a
// box centred on its object, the size of its scale.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component {
		public bool isTrigger, enabled = true;

		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		internal Vector3 half { get { return new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), 0) / 2; } }
	}

	public class ContactPoint {
		public Vector3 point, normal;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class ControllerColliderHit {
		public Collider collider;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;

		// Of unit mass
		public void AddForce (Vector3 force) {
			velocity += force * Time.deltaTime;
		}

		public bool IsSleeping () {
			return Vector3.Distance(velocity, Vector3.zero) < 0.01f;
		}
	}

	public class CharacterController : Collider {
		public bool isGrounded;
		public Vector3 velocity;

		// Moves, then is pushed out of each solid collider it overlaps
		public CollisionFlags Move (Vector3 motion) {
			Vector3 from = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			transform.position += motion;
			foreach (Collider c in Physics.Colliders()) {
				Vector3 push = c == this || c.isTrigger ? Vector3.zero : Physics.PushOut(this, c);
				if (push.x == 0 && push.y == 0) continue;
				transform.position += push;
				flags |= push.x != 0 ? CollisionFlags.Sides : push.y > 0 ? CollisionFlags.Below : CollisionFlags.Above;
				Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c });
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = (transform.position - from) / Time.deltaTime;
			return flags;
		}
	}

	public static class Physics {
		static readonly Vector3 _gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			return Colliders().FindAll(c => {
				float x = Math.Max(Math.Abs(c.transform.position.x - position.x) - c.half.x, 0);
				float y = Math.Max(Math.Abs(c.transform.position.y - position.y) - c.half.y, 0);
				return x * x + y * y <= radius * radius;
			}).ToArray();
		}

		// The enabled colliders of the scene's objects
		internal static List<Collider> Colliders () {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject g in Engine.scene) {
				Collider c = g.collider;
				if (g && c && c.enabled) colliders.Add(c);
			}
			return colliders;
		}

		// How far two boxes overlap on x and y; below zero where they are apart
		static Vector3 Overlap (Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position, h = a.half + b.half;
			return new Vector3(h.x - Math.Abs(d.x), h.y - Math.Abs(d.y), 0);
		}

		// The move that takes a out of b along the axis of least overlap
		internal static Vector3 PushOut (Collider a, Collider b) {
			Vector3 o = Overlap(a, b), d = a.transform.position - b.transform.position;
			if (o.x <= 1e-4f || o.y <= 1e-4f) return Vector3.zero;
			if (o.x < o.y) return new Vector3(d.x < 0 ? -o.x : o.x, 0, 0);
			return new Vector3(0, d.y < 0 ? -o.y : o.y, 0);
		}

		// The velocity into a collider comes back at half speed; a slow one stops, so a ball settles
		static float Bounce (float speed) {
			return Math.Abs(speed) < 1 ? 0 : -speed / 2;
		}

		// A frame's physics: rigidbodies fall, move and bounce, then new contacts are told
		internal static void Simulate () {
			List<Collider> colliders = Colliders();
			foreach (Collider c in colliders) {
				Rigidbody body = c.attachedRigidbody;
				if (!body || body.isKinematic) continue;
				body.velocity += _gravity * Time.deltaTime;
				c.transform.position += body.velocity * Time.deltaTime;
				foreach (Collider solid in colliders) {
					if (solid.isTrigger || solid.attachedRigidbody) continue;
					Vector3 push = PushOut(c, solid);
					c.transform.position += push;
					if (push.x * body.velocity.x < 0) body.velocity.x = Bounce(body.velocity.x);
					if (push.y * body.velocity.y < 0) body.velocity.y = Bounce(body.velocity.y);
				}
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 o = Overlap(a, b);
					if (!(a.attachedRigidbody || b.attachedRigidbody || a is CharacterController || b is CharacterController) || o.x < -1e-3f || o.y < -1e-3f) continue;
					touching.Add((a, b));
					if (_touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
					}
					else if (a.attachedRigidbody || b.attachedRigidbody) {
						Engine.Send(a.gameObject, "OnCollisionEnter", Contact(a, b));
						Engine.Send(b.gameObject, "OnCollisionEnter", Contact(b, a));
					}
				}
			}
			_touching = touching;
		}

		// What self is told of touching other: a point in the overlap, and a normal from other toward self
		static Collision Contact (Collider self, Collider other) {
			Vector3 p = self.transform.position, q = other.transform.position, o = Overlap(self, other);
			Vector3 lo = new Vector3(Math.Max(p.x - self.half.x, q.x - other.half.x), Math.Max(p.y - self.half.y, q.y - other.half.y), 0);
			Vector3 hi = new Vector3(Math.Min(p.x + self.half.x, q.x + other.half.x), Math.Min(p.y + self.half.y, q.y + other.half.y), 0);
			Vector3 normal = o.x < o.y ? new Vector3(Math.Sign(p.x - q.x), 0, 0) : new Vector3(0, Math.Sign(p.y - q.y), 0);
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = (lo + hi) / 2, normal = normal } } };
		}
	}
}
