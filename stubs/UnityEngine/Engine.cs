// Stand-in for Unity's player loop and runtime services: the frame loop, levels and coroutines
// (Engine, for the host), Time, Screen, Application, Input, PlayerPrefs, Debug, Random,
// WaitForSeconds, WWW, and AndroidJavaObject in place of the Java ad plugin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(string name, Action build)> levels = new List<(string, Action)>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int? pendingLevel;
		internal static float audioTime;
		public static bool quit;

		// The host's start: the levels in build order, then the first one loads.
		public static void Start(params (string name, Action build)[] buildOrder) {
			objects.Clear();
			routines.Clear();
			levels = buildOrder.ToList();
			quit = false;
			Time.time = audioTime = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			Input.axes.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Load(0);
		}

		public static IEnumerable<GameObject> Live() {
			return objects.Where(o => o.active && !o.destroyed);
		}

		public static void Frame() {
			var behaviours = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			// Each frame advances a fixed timeScale/60 seconds, unlike Unity, where deltaTime
			// follows real elapsed time; FixedUpdate here also runs exactly once per frame instead
			// of on its own fixed step.
			Time.deltaTime = Time.timeScale / 60;
			Time.time += Time.deltaTime;
			if (Time.timeScale > 0) {
				Call(behaviours, "FixedUpdate");
				foreach (var body in Live().Select(o => o.rigidbody).Where(b => b != null).ToList())
					body.Step(Time.deltaTime);
			}
			Call(behaviours, "Update");
			foreach (var routine in routines.ToList())
				if (routine.owner.gameObject.destroyed || routine.Ready() && !routine.Step())
					routines.Remove(routine);
			Call(behaviours, "LateUpdate");
			GUI.drawn.Clear();
			Call(behaviours, "OnGUI");
			GUI.click = null;
			Input.keys.Clear();
			if (!AudioListener.pause)
				audioTime += 1 / 60f;
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
				Load(pendingLevel.Value);
		}

		static void Load(int index) {
			pendingLevel = null;
			foreach (var o in objects)
				o.destroyed |= !o.kept;
			objects.RemoveAll(o => o.destroyed);
			Application.loadedLevel = index;
			levels[index].build();
		}

		internal static int LevelIndex(string name) {
			return levels.FindIndex(l => l.name == name);
		}

		static void Call(List<MonoBehaviour> behaviours, string message) {
			foreach (var behaviour in behaviours)
				if (behaviour.gameObject.active && !behaviour.gameObject.destroyed)
					Send(behaviour, message);
		}

		// Calls a message by name, public or private, as Unity does; a component without it is skipped,
		// and an exception that a script throws is logged and the game goes on.
		internal static void Send(Component target, string message, params object[] args) {
			var key = (target.GetType(), message);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
			} catch (Exception e) {
				Debug.Log(e);
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body) {
			var routine = new Routine { owner = owner, body = body };
			if (routine.Step())
				routines.Add(routine);
		}

		class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator body;
			float until;

			internal bool Step() {
				if (!body.MoveNext())
					return false;
				if (body.Current is WaitForSeconds wait)
					until = Time.time + wait.seconds;
				return true;
			}

			internal bool Ready() {
				if (body.Current is WWW www)
					return www.isDone;
				return body.Current is not WaitForSeconds || Time.time >= until;
			}
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// These sizes are fixed, unlike Unity, which reports the display's own resolution.
		/// </summary>
		public static int width = 800, height = 1280, sleepTimeout;
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static int loadedLevel;
		public static string absoluteURL = "";
		/// <summary>
		/// This stays at its default, NotReachable, unless something assigns it, while Unity
		/// reports the device's network state.
		/// </summary>
		public static NetworkReachability internetReachability;

		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.LevelIndex(name); }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		public static void Quit() { Engine.quit = true; }
	}

	public enum KeyCode {
		Escape,
		P
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// Set by the host: keys pressed (down and up) in the next frame, axes, tilt and touches held.
	public static class Input {
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out var value) ? value : 0; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static bool GetKeyDown(string name) { return keys.Contains(Enum.Parse<KeyCode>(name, true)); }

		/// <summary>
		/// This makes the same test as GetKeyDown, unlike Unity, where GetKeyUp is true only in the
		/// frame a key is released, not the frame it goes down.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
	}

	// Kept as key=value lines in a file in the working directory; the host or a test may point it elsewhere.
	public static class PlayerPrefs {
		public static string file = "PlayerPrefs.txt";
		static string loaded;
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values() {
			if (loaded != file) {
				loaded = file;
				values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			}
			return values;
		}

		public static int GetInt(string key) { return Values().TryGetValue(key, out var value) ? value : 0; }

		public static void SetInt(string key, int value) {
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static int seedValue;
		static System.Random draws = new System.Random();

		public static int seed {
			get { return seedValue; }
			set { draws = new System.Random(seedValue = value); }
		}

		public static int Range(int min, int max) { return draws.Next(min, max); }

		public static float Range(float min, float max) { return min + (max - min) * draws.Next(int.MaxValue) / (int.MaxValue - 1f); }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET; the standard proxy variables apply.
	public class WWW {
		static readonly HttpClient client = new HttpClient();
		readonly System.Threading.Tasks.Task<HttpResponseMessage> request;

		public WWW(string url) { request = client.GetAsync(url); }

		public bool isDone { get { return request.IsCompleted; } }

		public string error {
			get {
				if (!request.IsCompleted)
					return null;
				if (!request.IsCompletedSuccessfully)
					return request.Exception?.GetBaseException().Message ?? "canceled";
				var response = request.Result;
				return response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}
	}

	// Stand-in for the Java ad plugin: there is no JVM here, so it logs the class it was asked for.
	public class AndroidJavaObject {
		public AndroidJavaObject(string className, params object[] args) {
			Debug.Log("AndroidJavaObject " + className);
		}
	}
}
