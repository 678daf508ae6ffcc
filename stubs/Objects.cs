// Stand-in for the Unity engine: objects, game objects, components, the transform tree,
// MonoBehaviour and its coroutines, and Instantiate's deep copy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string objName;
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID () => id;

		static bool IsNull (Object o) => o is null || o.IsDestroyed;
		internal virtual bool IsDestroyed => destroyed;
		public static bool operator == (Object a, Object b) => IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object other && this == other;
		public override int GetHashCode () => id;

		public static void Destroy (Object obj) => Destroy (obj, 0);
		/// <summary>
		/// Only game objects are queued for removal here; destroying a component or any other
		/// object does nothing, while Unity removes a component from its game object.
		/// </summary>
		public static void Destroy (Object obj, float t) {
			if (obj is GameObject go) Host.destroyAt[go] = Time.time + t;
		}

		/// <summary>
		/// A null original fails here with a null reference when its game object is read, whereas
		/// Unity throws an ArgumentException naming the null object.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (src, map);
			copy.name = src.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component> ().Where (c => !(c is Transform)).ToList ())
				for (System.Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object to))
							f.SetValue (c, to);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.AddRoot (copy);
			return (T)map[original];
		}

		static GameObject Copy (GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject (src.name, false) { tag = src.tag, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Skip (1)) {
				var cc = c.CloneFor (go);
				go.components.Add (cc);
				map[c] = cc;
			}
			foreach (var child in src.transform.children)
				Copy (child.gameObject, map).transform.SetParent (go.transform, false);
			return go;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject (string name) : this (name, true) { }
		internal GameObject (string name, bool addToScene) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			if (addToScene) Host.roots.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !IsDestroyed && Host.roots.Contains (transform.root.gameObject);

		public void SetActive (bool value) {
			if (active == value) return;
			active = value;
			if (value) Host.AwakeTree (this);
			else foreach (var b in GetComponentsInChildren<MonoBehaviour> (true)) b.StopAllCoroutines ();
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			c.Added ();
			return c;
		}
		public T GetComponent<T> () where T : class => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () where T : class => transform.GetComponentInChildren<T> ();
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : class => transform.GetComponentsInChildren<T> (includeInactive);

		// Active objects only; "/a/b" starts at a root.
		public static GameObject Find (string path) {
			Transform t = Host.FindPath (path.TrimStart ('/'));
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		/// <summary>
		/// An unknown tag simply matches nothing here, whereas Unity throws for a tag not defined
		/// in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) =>
			Host.roots.SelectMany (r => r.transform.Walk (false)).Select (t => t.gameObject).Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		internal override bool IsDestroyed => destroyed || go.IsDestroyed;
		internal virtual void Added () { }
		internal virtual Component CloneFor (GameObject owner) {
			var c = (Component)MemberwiseClone ();
			c.go = owner;
			return c;
		}
		public T GetComponent<T> () where T : class => go.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : class => GetComponentsInChildren<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : class =>
			transform.Walk (includeInactive).SelectMany (t => t.gameObject.components.OfType<T> ()).ToArray ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal override Component CloneFor (GameObject owner) {
			var c = (MonoBehaviour)base.CloneFor (owner);
			c.awoken = c.started = false;
			return c;
		}
		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = this };
			Host.coroutines.Add (c);
			c.Step ();
			return c;
		}
		public void StopCoroutine (IEnumerator routine) {
			foreach (var c in Host.coroutines.Where (c => c.routine == routine)) c.done = true;
		}
		public void StopAllCoroutines () {
			foreach (var c in Host.coroutines.Where (c => c.owner == this)) c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		double until;
		int frame;

		internal void Step () {
			if (done) return;
			if (!routine.MoveNext ()) { done = true; return; }
			wait = routine.Current;
			frame = Host.frameCount;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}

		internal void Resume () {
			if (done) return;
			if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			bool ready = wait switch {
				WaitForSeconds _ => Host.time >= until - 1e-4,
				Coroutine c => c.done,
				_ => Host.frameCount > frame
			};
			if (ready) Step ();
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentT;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent (value, true); }
		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		public void SetParent (Transform p, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			// The transform leaves its parent's list or Host.roots, and passing null does not add
			// it back to Host.roots, whereas in Unity an unparented object becomes a scene root.
			if (parentT != null) parentT.children.Remove (this);
			else Host.roots.Remove (gameObject);
			parentT = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		// A parent's position is added; its rotation and scale are not applied to the position.
		public Vector3 position {
			get => parentT == null ? localPosition : parentT.position + localPosition;
			set => localPosition = parentT == null ? value : value - parentT.position;
		}
		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value;
		}
		internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z);
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Translate (Vector3 translation) => position += rotation * translation;
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation (d, Vector3.up);
		}

		// Inactive children included; "/a/b" starts at a root.
		public Transform Find (string path) {
			if (path.StartsWith ("/")) return Host.FindPath (path.Substring (1));
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string path) => Find (path);

		internal IEnumerable<Transform> Walk (bool includeInactive) {
			if (!includeInactive && !gameObject.active) yield break;
			yield return this;
			foreach (var c in children.ToList ())
				foreach (var t in c.Walk (includeInactive)) yield return t;
		}
	}
}
