// Stand-in for Unity's GUI, rendering and audio. Nothing is drawn or sounded: each OnGUI pass records
// what it draws for the host to print, a click the host gives is taken by the first button whose
// caption fits, and a playing AudioSource stops once its clip's length has played.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIStyle {
		public string name;
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	public class GUIContent {
		public static GUIContent none = new GUIContent();
	}

	public sealed class GUILayoutOption {
	}

	public static class GUI {
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		public static Matrix4x4 matrix;
		// For the host: the caption to click in the next pass, and what the last pass drew.
		public static string click;
		public static List<string> drawn = new List<string>();

		public static void Label(Rect position, string text) { drawn.Add("label: " + text); }

		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		public static bool Button(Rect position, string text) { return Press(text, null); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Press(text, style); }

		public static bool Button(Rect position, GUIContent content) { return Press(null, null); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Press(null, style); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			drawn.Add("window:");
			func(id);
			return clientRect;
		}

		public static void FocusWindow(int windowID) {
		}

		// A button's caption is its text, else its style's name, else the skin's name.
		internal static bool Press(string text, GUIStyle style) {
			string caption = !string.IsNullOrWhiteSpace(text) ? text.Trim() : style != null ? style.name : skin.name;
			drawn.Add("button: " + caption);
			if (!string.Equals(caption, click, StringComparison.OrdinalIgnoreCase))
				return false;
			click = null;
			return true;
		}
	}

	// Lays nothing out: it records and clicks as GUI does.
	public static class GUILayout {
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text, style); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.drawn.Add("label: " + text.Trim()); }

		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.drawn.Add("label: [" + image.name + "]"); }

		public static void Space(float pixels) {
		}

		public static void BeginArea(Rect screenRect) {
		}

		public static void EndArea() {
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static void EndScrollView() {
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class GUITexture : Component {
		public Rect pixelInset;
		public Texture texture;
	}

	public class Material : Object {
		public Color color;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

		public Color GetColor(string propertyName) { return colors[propertyName]; }
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool ownMaterial;

		// As in Unity, the first use of material gives this renderer its own copy.
		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class ParticleSystem : Component {
		public bool enableEmission;
	}

	public class AudioClip : Object {
		public float length;
	}

	public static class AudioListener {
		public static bool pause;
	}

	// Plays on the engine's audio clock, which stands still while AudioListener.pause is set.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		float end, left;

		public bool isPlaying { get { return playing && (loop || Engine.audioTime < end); } }

		public void Play() {
			end = Engine.audioTime + (left > 0 ? left : clip.length);
			left = 0;
			playing = true;
		}

		public void Pause() {
			if (isPlaying)
				left = end - Engine.audioTime;
			playing = false;
		}
	}
}
