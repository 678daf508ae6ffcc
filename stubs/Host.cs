// Stand-in for the Unity engine: the host's side of it (scene registry and loading, the frame
// loop with its messages, simulated time, input and screen set by the host, the `show` report),
// plus Time and SceneManager. The example and the tests drive the game through Host.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Host {
		public const float FrameTime = 1f / 60;
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static Dictionary<GameObject, double> destroyAt = new Dictionary<GameObject, double> ();
		internal static List<string> screenshots = new List<string> ();
		static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action> ();
		static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo> ();
		internal static string pendingScene;
		static bool loading;
		internal static int frameCount;
		internal static double time, fixedTime, realtime;
		internal static float timeScale = 1;
		internal static bool inFixed;

		public static string SceneName { get; private set; }
		public static List<string> Log { get; private set; } = new List<string> ();
		public static List<string> Sounds { get; private set; } = new List<string> ();

		// Everything the engine and its services keep between frames goes back to a fresh start.
		public static void Reset () {
			roots = new List<GameObject> ();
			coroutines = new List<Coroutine> ();
			destroyAt = new Dictionary<GameObject, double> ();
			screenshots = new List<string> ();
			Log = new List<string> ();
			Sounds = new List<string> ();
			scenes.Clear ();
			pendingScene = SceneName = null;
			frameCount = 0;
			time = fixedTime = realtime = 0;
			timeScale = 1;
			Input.Reset ();
			Screen.SetResolution (1280, 720, true);
			PlayerPrefs.loadedFrom = null;
			Physics.Reset ();
			GUI.labels.Clear ();
			Vungle.Reset ();
		}

		public static void RegisterScene (string name, System.Action build) => scenes[name] = build;

		public static void Print (string line) {
			System.Console.WriteLine (line);
			Log.Add (line);
		}

		internal static void AddRoot (GameObject go) {
			roots.Add (go);
			AwakeTree (go);
		}

		// Makes an object built by a scene builder a prefab: kept out of the scene for Instantiate.
		public static GameObject Prefab (GameObject go) {
			roots.Remove (go);
			return go;
		}

		internal static Transform FindPath (string path) {
			string[] parts = path.Split (new[] { '/' }, 2);
			Transform root = roots.Select (r => r.transform).FirstOrDefault (r => r.name == parts[0] && !r.IsDestroyed);
			return root == null || parts.Length == 1 ? root : root.Find (parts[1]);
		}

		static List<MonoBehaviour> Behaviours () =>
			roots.ToList ().SelectMany (r => r.transform.Walk (false)).SelectMany (t => t.gameObject.components.OfType<MonoBehaviour> ()).ToList ();

		internal static void AwakeTree (GameObject go) {
			if (loading || !go.InScene || !go.activeInHierarchy) return;
			foreach (var b in go.transform.Walk (false).SelectMany (t => t.gameObject.components.OfType<MonoBehaviour> ()).ToList ())
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
		}

		internal static void Send (Component target, string message, object arg = null) {
			var key = (target.GetType (), message);
			if (!messages.TryGetValue (key, out MethodInfo m)) {
				for (System.Type t = target.GetType (); m == null && t != typeof (MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == message && x.GetParameters ().Length == (arg == null ? 0 : 1));
				messages[key] = m;
			}
			if (m == null) return;
			try {
				m.Invoke (target, arg == null ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Print ("Exception in " + target.GetType ().Name + "." + message + ": " + e.InnerException.Message);
			}
		}

		// Sends a message to a game object's scripts, as Unity does for physics events.
		internal static void SendToObject (GameObject go, string message, object arg) {
			if (!go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour> ().ToList ())
				if (b.enabled && !b.IsDestroyed) Send (b, message, arg);
		}

		static bool Live (MonoBehaviour b) => !b.IsDestroyed && b.enabled && b.gameObject.activeInHierarchy;

		// Scripts that a Start activates have their own Start in the same pass, before any Update.
		static void StartPass () {
			for (bool again = true; again;) {
				again = false;
				foreach (var b in Behaviours ())
					if (b.awoken && !b.started && Live (b)) {
						b.started = again = true;
						Send (b, "Start");
					}
			}
		}

		static void SendAll (string message) {
			foreach (var b in Behaviours ())
				if (b.started && Live (b)) Send (b, message);
		}

		public static void LoadScene (string name) {
			pendingScene = name;
			EndOfFrame ();
		}

		public static void Frame () {
			frameCount++;
			Input.BeginFrame ();
			realtime += FrameTime;
			time += FrameTime * timeScale;
			StartPass ();
			while (timeScale > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-9) {
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				SendAll ("FixedUpdate");
				Physics.Step ();
				inFixed = false;
				StartPass ();
			}
			SendAll ("Update");
			foreach (var c in coroutines.ToList ()) c.Resume ();
			coroutines.RemoveAll (c => c.done);
			SendAll ("LateUpdate");
			GUI.labels.Clear ();
			SendAll ("OnGUI");
			EndOfFrame ();
		}

		public static void Wait (float seconds) {
			for (double end = realtime + seconds - 1e-9; realtime < end;) Frame ();
		}

		static void EndOfFrame () {
			foreach (var d in destroyAt.Where (d => d.Value <= time + 1e-9).ToList ()) {
				destroyAt.Remove (d.Key);
				GameObject go = d.Key;
				foreach (var b in go.GetComponentsInChildren<MonoBehaviour> (true)) b.StopAllCoroutines ();
				// Destroyed objects get no OnDestroy message here, unlike Unity, which sends it to
				// their scripts that have awoken.
				foreach (var t in go.transform.Walk (true).ToList ()) {
					t.gameObject.destroyed = true;
					foreach (var c in t.gameObject.components) c.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				roots.Remove (go);
			}
			foreach (string path in screenshots) System.IO.File.WriteAllBytes (path, Png);
			screenshots.Clear ();
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (var go in roots) go.destroyed = true;
			roots = new List<GameObject> ();
			coroutines.Clear ();
			destroyAt.Clear ();
			Physics.Reset ();
			SceneName = name;
			loading = true;
			scenes[name] ();
			loading = false;
			foreach (var go in roots.ToList ()) AwakeTree (go);
		}

		// A blank 1 x 1 PNG.
		static readonly byte[] Png = System.Convert.FromBase64String (
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");

		// Invokes the onClick of the active button at that path, then runs one frame. As in Unity,
		// where clicks are handled among the Updates, every script has had its Start first.
		public static bool Click (string path) {
			StartPass ();
			Transform t = FindPath (path.TrimStart ('/'));
			Button b = t?.GetComponent<Button> ();
			if (b == null || !t.gameObject.activeInHierarchy) return false;
			b.onClick.Invoke ();
			Frame ();
			return true;
		}

		public static void Press (float x, float y) => Input.host = (true, new Vector3 (x, y, 0), false);
		public static void Release () => Input.host = (false, Input.host.pos, false);
		public static void Key (KeyCode key, bool down) {
			if (down) Input.keys.Add (key); else Input.keys.Remove (key);
		}
		public static void Touch (params Vector2[] points) {
			Input.fingers = points;
			Input.host = (false, Input.host.pos, true);
		}

		static string PathOf (Transform t) => (t.parent == null ? "" : PathOf (t.parent)) + "/" + t.name;

		// The scene name, each rigidbody, each active Text and Image (with its sprite where one is
		// set), the sounds since the last report and the last OnGUI's labels.
		public static string Show () {
			var s = new StringBuilder ("scene " + SceneName + "\n");
			var all = roots.SelectMany (r => r.transform.Walk (false)).ToList ();
			foreach (var rb in all.Select (t => t.GetComponent<Rigidbody> ()).Where (r => r != null))
				s.Append ($"{PathOf (rb.transform)}: position {rb.transform.position} velocity {rb.velocity} rotation {rb.transform.rotation.eulerAngles}\n");
			foreach (var t in all) {
				if (t.GetComponent<Text> () is Text text) s.Append ($"{PathOf (t)} = {text.text}\n");
				if (t.GetComponent<Image> () is Image img) s.Append ($"{PathOf (t)} image" + (img.sprite == null ? "" : $" sprite {img.sprite.name}") + "\n");
			}
			float ahead = all.Select (t => t.GetComponent<Rigidbody> ()).FirstOrDefault (r => r != null)?.transform.position.x ?? 0;
			foreach (var tagged in all.Where (t => t.tag != "Untagged").GroupBy (t => t.tag)) {
				Transform next = tagged.Where (t => t.position.x > ahead).OrderBy (t => t.position.x).FirstOrDefault ();
				s.Append ($"{tagged.Key}: {tagged.Count ()}" + (next == null ? "" : $", next ahead at {next.position}") + "\n");
			}
			s.Append ("sounds: " + string.Join (", ", Sounds) + "\n");
			Sounds.Clear ();
			foreach (string label in GUI.labels) s.Append ("label: " + label + "\n");
			return s.ToString ();
		}
	}

	public static class Time {
		/// <summary>
		/// Outside FixedUpdate each frame lasts exactly 1/60 s times timeScale, unlike Unity, where
		/// deltaTime follows the measured frame time.
		/// </summary>
		public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.FrameTime * Host.timeScale;
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity, where 0.02 is only a default that scripts
		/// may change.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float time => (float)(Host.inFixed ? Host.fixedTime : Host.time);
		public static float fixedTime => (float)Host.fixedTime;
		public static float realtimeSinceStartup => (float)Host.realtime;
		public static float timeScale { get => Host.timeScale; set => Host.timeScale = value; }
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		// Takes effect at the frame's end, as in Unity.
		public static void LoadScene (string sceneName, LoadSceneMode mode) => Host.pendingScene = sceneName;
	}
}
