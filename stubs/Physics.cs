// Stand-in for the Unity engine: rigidbodies moved by gravity and forces, axis-aligned box
// colliders, and the trigger and collision messages raised when two of them start to touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	/// <summary>
	/// Every rigidbody here gets gravity, and there is no useGravity or isKinematic switch as
	/// Unity's Rigidbody has.
	/// </summary>
	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>
		/// Never read by Step, so bodies never turn, whereas Unity applies angular velocity.
		/// </summary>
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		// A force over one physics step.
		public void AddForce (Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
		/// <summary>
		/// Does nothing here, whereas Unity recomputes the centre of mass from the colliders.
		/// </summary>
		public void ResetCenterOfMass () { }
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal Vector3 Center => transform.position + Vector3.Scale (center, transform.lossyScale);
		internal Vector3 Half {
			get {
				Vector3 h = Vector3.Scale (size, transform.lossyScale) / 2;
				return new Vector3 (System.Math.Abs (h.x), System.Math.Abs (h.y), System.Math.Abs (h.z));
			}
		}
	}

	public class BoxCollider : Collider { }

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		const float Touching = 0.01f;

		internal static void Reset () {
			gravity = new Vector3 (0, -9.81f, 0);
			contacts = new HashSet<(Collider, Collider)> ();
		}

		static float Axis (Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static Vector3 Along (int i, float d) => new Vector3 (i == 0 ? d : 0, i == 1 ? d : 0, i == 2 ? d : 0);

		// Moves each rigidbody, then raises the messages of the pairs that start to touch.
		internal static void Step () {
			var live = Host.roots.ToList ().SelectMany (r => r.transform.Walk (false)).Select (t => t.gameObject).ToList ();
			var colliders = live.SelectMany (g => g.components.OfType<Collider> ()).ToList ();
			var events = new List<System.Action> ();
			var now = new HashSet<(Collider, Collider)> ();
			float dt = Time.fixedDeltaTime;
			foreach (var rb in live.SelectMany (g => g.components.OfType<Rigidbody> ()).ToList ()) {
				bool freezeZ = rb.constraints == RigidbodyConstraints.FreezePositionZ;
				Vector3 v = rb.velocity + gravity * dt;
				if (freezeZ) v.z = 0;
				rb.velocity = v;
				rb.transform.position += v * dt;
				var own = rb.GetComponentsInChildren<Collider> ();
				foreach (var a in own)
					foreach (var b in colliders.Where (c => !own.Contains (c))) {
						Vector3 ac = a.Center, bc = b.Center, ah = a.Half, bh = b.Half;
						var overlap = new float[3];
						for (int i = 0; i < 3; i++)
							overlap[i] = System.Math.Min (Axis (ac, i) + Axis (ah, i), Axis (bc, i) + Axis (bh, i)) - System.Math.Max (Axis (ac, i) - Axis (ah, i), Axis (bc, i) - Axis (bh, i));
						bool solid = !a.isTrigger && !b.isTrigger;
						if (overlap.Any (o => o <= (solid ? -Touching : 0))) continue;
						now.Add ((a, b));
						bool isNew = !contacts.Contains ((a, b));
						if (!solid) {
							if (isNew) events.Add (() => { Host.SendToObject (a.gameObject, "OnTriggerEnter", b); Host.SendToObject (b.gameObject, "OnTriggerEnter", a); });
							continue;
						}
						int axis = Enumerable.Range (0, freezeZ ? 2 : 3).OrderBy (i => overlap[i]).First ();
						float dir = Axis (ac, axis) >= Axis (bc, axis) ? 1 : -1;
						Vector3 hit = rb.velocity;
						if (overlap[axis] > 0) rb.transform.position += Along (axis, dir * overlap[axis]);
						if (Axis (rb.velocity, axis) * dir < 0) rb.velocity -= Along (axis, Axis (rb.velocity, axis));
						if (!isNew) continue;
						var contact = new ContactPoint { normal = Along (axis, dir), point = ac - Along (axis, dir * Axis (ah, axis)) };
						var toA = new Collision { gameObject = b.gameObject, relativeVelocity = hit, contacts = new[] { contact } };
						var toB = new Collision { gameObject = a.gameObject, relativeVelocity = hit, contacts = new[] { contact } };
						events.Add (() => { Host.SendToObject (a.gameObject, "OnCollisionEnter", toA); Host.SendToObject (b.gameObject, "OnCollisionEnter", toB); });
					}
			}
			// Only Enter messages are raised; a pair that stops touching just drops out of this
			// set, with no Stay or Exit message as Unity sends.
			contacts = now;
			foreach (var e in events) e ();
		}
	}
}
