// The host's start: loads level32, then reads the player's input as commands, one a line, until the
// input ends or the game quits. The README lists the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Host {
	/// <summary>
	/// The loop stops once Application.Quit has set Engine.quit or the input ends; quit is tested
	/// first, so no line is read after the game quits.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line, Console.Out);
	}

	// Registers the levels in build order, loads level32 and shows its first frame.
	public static void Start() {
		// This order gives level32 index 0 and car_menu index 1, the numbers Application.LoadLevel
		// takes.
		Engine.Start(("level32", Level32), ("car_menu", CarMenu));
		// This frame runs every Start and records a first OnGUI pass, so the screen and click
		// commands have something to check.
		Engine.Frame();
	}

	public static void Command(string line, TextWriter output) {
		// A blank line leaves no words, so FirstOrDefault yields null and the switch falls to
		// unknown command.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.FirstOrDefault()) {
			case "frames":
				// The count is truncated, so frames 2.7 runs two frames, and zero or less runs
				// none.
				for (int i = (int)Number(words, 1); i > 0 && !Engine.quit; i--)
					Engine.Frame();
				break;
			case "key":
				// The next Frame clears the set after OnGUI, so a key counts for one frame only.
				Input.keys.Add(Name<KeyCode>(Word(words, 1)));
				break;
			case "axis":
				if (Word(words, 1) != "Vertical" && words[1] != "Horizontal")
					throw new Refused("no axis " + words[1]);
				Input.axes[words[1]] = Number(words, 2);
				break;
			case "tilt":
				Input.acceleration.x = Number(words, 1);
				break;
			case "finger":
				// For example, finger began 100 200 holds one touch at (100, 200) until finger off
				// clears it.
				Input.touches = Word(words, 1) == "off" ? new Touch[0]
					: new[] { new Touch { phase = Name<TouchPhase>(words[1]), position = new Vector2(Number(words, 2), Number(words, 3)) } };
				break;
			case "click":
				string caption = string.Join(" ", words.Skip(1));
				// Only a caption drawn in the last pass is accepted, with case ignored as
				// GUI.Press ignores it; the next Frame hands the click to the first matching
				// button.
				if (!GUI.drawn.Contains("button: " + caption, StringComparer.OrdinalIgnoreCase))
					throw new Refused("no button " + caption);
				GUI.click = caption;
				break;
			case "trigger":
				Meet(words, null);
				break;
			case "collide":
				Meet(words, Number(words, 3));
				break;
			case "screen":
				foreach (var drawn in GUI.drawn)
					output.WriteLine(drawn);
				foreach (var shown in Engine.Live().Where(o => o.guiTexture != null))
					output.WriteLine("texture " + shown.name + ": " + shown.guiTexture.texture?.name + " at " + shown.guiTexture.pixelInset);
				break;
			case "scene":
				foreach (var live in Engine.Live())
					output.WriteLine(live.name + " [" + live.tag + "] " + live.transform.position);
				var playing = Engine.Live().SelectMany(o => o.transform.GetComponents(typeof(AudioSource))).Cast<AudioSource>().Where(s => s.isPlaying);
				output.WriteLine("playing: " + string.Join(", ", playing.Select(s => s.clip.name)));
				break;
			case "seed":
				UnityEngine.Random.seed = (int)Number(words, 1);
				break;
			default:
				throw new Refused("unknown command");
			}
		} catch (Refused refused) {
			output.WriteLine("cannot take \"" + line + "\": " + refused.Message);
		}
	}

	// The object whose name starts with NAME enters the trigger of, or collides at the given speed with,
	// the nearest live object tagged TAG; a plain one is made at its place if none is live.
	static void Meet(string[] words, float? speed) {
		// The name is matched as a prefix in scene order, so car matches car0(Clone) if that is
		// the first live object whose name starts that way.
		var self = Engine.Live().FirstOrDefault(o => o.name.StartsWith(Word(words, 1))) ?? throw new Refused("no object " + words[1]);
		string tag = Word(words, 2);
		var other = Engine.Live().Where(o => o.tag == tag && o != self).OrderBy(o => (o.transform.position - self.transform.position).sqrMagnitude).FirstOrDefault();
		if (other == null) {
			other = Make(tag, tag, true, typeof(Collider));
			other.transform.position = self.transform.position;
		}
		// For collide car Enemy 20, the car gets relativeVelocity (0, 0, 20) and the other object
		// gets (0, 0, -20).
		if (speed == null) {
			self.SendMessage("OnTriggerEnter", other.collider);
			other.SendMessage("OnTriggerEnter", self.collider);
		} else {
			self.SendMessage("OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, speed.Value) });
			other.SendMessage("OnCollisionEnter", new Collision { gameObject = self, relativeVelocity = new Vector3(0, 0, -speed.Value) });
		}
	}

	static string Word(string[] words, int index) {
		return index < words.Length ? words[index] : throw new Refused("a word is missing");
	}

	static float Number(string[] words, int index) {
		return float.TryParse(Word(words, index), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : throw new Refused("a number is missing");
	}

	static T Name<T>(string word) where T : struct, Enum {
		// IsDefined rejects numbers such as key 7, which TryParse accepts as undefined values.
		return Enum.TryParse(word, true, out T value) && Enum.IsDefined(value) ? value : throw new Refused("no " + typeof(T).Name + " " + word);
	}

	class Refused : Exception {
		public Refused(string message) : base(message) {
		}
	}
}
