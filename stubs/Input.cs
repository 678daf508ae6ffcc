// Stand-in for the Unity engine: Input (mouse, keys, touches, as the host sets them), Touch,
// KeyCode and Screen.
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static (bool held, Vector3 pos, bool touch) host;
		internal static Vector2[] fingers = new Vector2[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static bool held, down, up, prevHeld;
		static Vector3 delta, prevPos;
		static Touch[] current = new Touch[0];

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition => host.pos;
		/// <summary>
		/// Only button 0 is reported here, so other buttons always give false, whereas Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton (int button) => button == 0 && held;
		public static bool GetMouseButtonDown (int button) => button == 0 && down;
		public static bool GetMouseButtonUp (int button) => button == 0 && up;
		public static bool GetKey (KeyCode key) => keys.Contains (key);
		/// <summary>
		/// Any other axis name gives 0 here, whereas Unity throws for an axis not set up in its
		/// input settings.
		/// </summary>
		public static float GetAxis (string axisName) => axisName == "Mouse X" ? delta.x * 0.1f : axisName == "Mouse Y" ? delta.y * 0.1f : 0;
		public static Touch[] touches => (Touch[])current.Clone ();
		public static int touchCount => current.Length;
		internal static bool usingTouch => host.touch;

		internal static void Reset () {
			host = (false, Vector3.zero, false);
			fingers = new Vector2[0];
			keys.Clear ();
			held = down = up = prevHeld = false;
			delta = prevPos = Vector3.zero;
			current = new Touch[0];
		}

		// Turns what the host holds into this frame's state: button edges, pointer movement since the
		// last frame while held, and touch phases (Began, Moved or Stationary, then Ended the frame after lifting).
		internal static void BeginFrame () {
			held = host.held;
			down = held && !prevHeld;
			up = !held && prevHeld;
			delta = held && prevHeld ? host.pos - prevPos : Vector3.zero;
			prevHeld = held;
			prevPos = host.pos;
			var list = new List<Touch> ();
			for (int i = 0; i < fingers.Length; i++) {
				TouchPhase phase = i >= current.Length || current[i].phase == TouchPhase.Ended ? TouchPhase.Began
					: current[i].position == fingers[i] ? TouchPhase.Stationary : TouchPhase.Moved;
				list.Add (new Touch { position = fingers[i], phase = phase });
			}
			for (int i = fingers.Length; i < current.Length; i++)
				if (current[i].phase != TouchPhase.Ended)
					list.Add (new Touch { position = current[i].position, phase = TouchPhase.Ended });
			current = list.ToArray ();
		}
	}

	public static class Screen {
		/// <summary>
		/// Screen starts at 1280 by 720 and changes only through SetResolution, whereas Unity
		/// reports the real window or display size.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
