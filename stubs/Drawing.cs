// Stand-in for the Unity engine: the drawing types (renderers, materials, shaders, textures,
// sprites, lights, cameras, particles) and immediate-mode GUI labels. Nothing is drawn; values
// are kept so that the scripts and the host can read them back.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		public string sortingLayerName = "Default";
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
		public Material[] materials => sharedMaterials;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		public Shader shader;
		public Material (Shader shader) { this.shader = shader; }
		public Color color { get => GetColor ("_Color"); set => SetColor ("_Color", value); }
		public void SetColor (string name, Color value) => colors[name] = value;
		public Color GetColor (string name) => colors.TryGetValue (name, out Color c) ? c : new Color (0, 0, 0, 0);
		public void SetFloat (string name, float value) => floats[name] = value;
		public void SetTexture (string name, Texture value) => textures[name] = value;
		public Texture GetTexture (string name) => textures.TryGetValue (name, out Texture t) ? t : null;
	}

	public class Shader : Object {
		/// <summary>
		/// Always returns a new shader with that name, never null, unlike Unity, where an unknown
		/// name gives null.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	public class ParticleSystem : Component {
		public float duration = 1;
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI {
		internal static readonly List<string> labels = new List<string> ();
		public static void Label (Rect position, string text, GUIStyle style) => labels.Add (text);
	}
}
