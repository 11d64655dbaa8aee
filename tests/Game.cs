using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the program does, with the scripts' statics as a new run has them,
// and plays it with the commands a player types.
public abstract class Game {
	static readonly (FieldInfo field, object value)[] fresh = typeof(gameControl).Assembly.GetTypes()
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsLiteral && !field.IsInitOnly).Select(field => (field, field.GetValue(null))).ToArray();

	protected Game() {
		foreach (var (field, value) in fresh)
			field.SetValue(null, value);
		PlayerPrefs.file = Path.GetTempFileName();
		Host.Start();
	}

	protected static string Play(params string[] commands) {
		var output = new StringWriter();
		foreach (var command in commands)
			Host.Command(command, output);
		return output.ToString();
	}

	protected static string Drawn() {
		return Play("screen");
	}

	protected static GameObject Find(string name) {
		return Engine.Live().FirstOrDefault(o => o.name.StartsWith(name));
	}

	protected static T Get<T>(GameObject owner) where T : Component {
		return (T)owner.GetComponent(typeof(T));
	}

	protected static string Crash() {
		return Play("frames 330", "collide car Enemy 40", "frames 305");
	}
}
