// Stand-in for the Unity engine: the UI types (Canvas, CanvasRenderer, Text, Image, Button and
// its UnityEvent) and the event system. Nothing is drawn; the host clicks buttons by path.
namespace UnityEngine {

	public class Canvas : Behaviour { }

	// Alpha, with the cross-fade of a Graphic worked out from the time it started.
	public class CanvasRenderer : Component {
		float from = 1, to = 1;
		double start, duration;
		bool unscaled;
		double Now => unscaled ? Host.realtime : Host.time;
		public void SetAlpha (float alpha) { from = to = alpha; duration = 0; }
		public float GetAlpha () {
			double k = duration <= 0 ? 1 : (Now - start) / duration;
			return k >= 1 ? to : from + (to - from) * (float)k;
		}
		internal void Fade (float alpha, float seconds, bool ignoreTimeScale) {
			from = GetAlpha ();
			to = alpha;
			unscaled = ignoreTimeScale;
			start = Now;
			duration = seconds;
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		event UnityAction listeners;
		public void AddListener (UnityAction call) => listeners += call;
		public void Invoke () => listeners?.Invoke ();
	}
}

namespace UnityEngine.UI {

	public class Graphic : Behaviour {
		public Color color = Color.white;
		internal override void Added () {
			if (GetComponent<CanvasRenderer> () == null) gameObject.AddComponent<CanvasRenderer> ();
		}
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer> ().Fade (alpha, duration, ignoreTimeScale);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public struct ColorBlock {
		public Color normalColor { get; set; }
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ColorBlock colors;
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent ();
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem {
		public static EventSystem current { get; } = new EventSystem ();
		// Buttons are clicked by the host, never by pointing at them.
		public bool IsPointerOverGameObject () => false;
	}
}
