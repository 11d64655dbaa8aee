// The host's part for the two levels. Unity loads them from the scenes level32 and car_menu; here each
// is built from the objects its scene holds, with the Inspector values the scripts read and blank
// placeholder art: named textures, clips with a length, skins and styles by name.
using System;
using System.Linq;
using UnityEngine;

public static partial class Host {
	/// <summary>
	/// Builds level index 0 after Engine.Load has removed every object not kept. Objects made with
	/// inScene true join the scene and get Awake as each component is added, so the fields set
	/// below are still unassigned at that moment. Start only comes with the next Frame, after this
	/// method has filled them in. Objects made with inScene false are prefabs that scripts copy
	/// with Instantiate.
	/// </summary>
	static void Level32() {
		Make("Main Camera", "MainCamera", true, typeof(Camera)).transform.position = new Vector3(0, 15, 0);

		var controller = Make("gameController", "Untagged", true, typeof(gameControl), typeof(player_respawn), typeof(restartMenu), typeof(AdMobController));
		var game = Get<gameControl>(controller);
		game.env = new[] { "road1", "road2", "road3", "road4", "road5", "tunnel" }.Select(name => Make(name, "Untagged", false, typeof(envDestroy))).ToArray();
		game.enemyObj = new[] { "bus", "challenger", "enemyVan", "vintageCar", "dodge", "van" }.Select(Traffic).ToArray();
		// The order counts: the first three pickups carry no Renderer, while the last three carry
		// powerUp and a Renderer, and the loop below reaches these three by skipping the first
		// three.
		game.scoreObj = new[] {
			Pickup("star", "Score300", typeof(RotateScript)),
			Pickup("pyramid", "Score100", typeof(RotateScript2)),
			Pickup("heart", "bonusLife", typeof(RotateScript)),
			Pickup("speedUp", "SpeedUp", typeof(RotateScript2), typeof(powerUp), typeof(Renderer)),
			Pickup("slowDown", "SlowDown", typeof(RotateScript2), typeof(powerUp), typeof(Renderer)),
			Pickup("invisible", "Invisible", typeof(RotateScript2), typeof(powerUp), typeof(Renderer))
		};
		foreach (var item in game.scoreObj.Skip(3))
			Get<Renderer>(item).sharedMaterial = new Material { name = "power-up" };
		game.speedSound = Clip("speed", 3);
		game.runCarSound = Clip("car running", 2);
		game.bgMusic = new[] { Clip("track 1", 90), Clip("track 2", 120) };
		game.applauseSound = Clip("applause", 3);

		// Four prefabs named score 100, score 30, score 300 and score 500; every player car
		// receives this one array.
		var popups = new[] { "100", "30", "300", "500" }.Select(Popup).ToArray();
		Get<player_respawn>(controller).player = Enumerable.Range(0, 4).Select(index => PlayerCar(index, popups)).ToArray();

		var menu = Get<restartMenu>(controller);
		// When a button has no text, GUI.Press uses its style's name, and failing that the skin's
		// name, so these names are the captions the click command matches. For example, a button
		// drawn with no text and no style under Skin("mute") is recorded as "button: mute".
		menu.guiSkin = new[] {
			Skin("menu", "menu button", "menu button", "menu button", "score"), Skin("credits"), Skin("pause icons", "pause", "resume"),
			Skin("unmute"), Skin("mute"), Skin("score"), Skin("quit window", "cancel", "quit")
		};
		menu.crediticons = Textures("credit icon", 2);
		menu.start = Make("start", "Untagged", true);
		// Inactive objects are left out of Engine.Live, so start gets no frame calls and the scene
		// command does not list it until it is activated.
		menu.start.SetActive(false);

		Make("persistent", "Untagged", true, typeof(persistentScript));
		Get<GUILives>(Make("lives", "Untagged", true, typeof(GUITexture), typeof(GUILives))).livesTexture = Textures("lives", 4);
		Get<BGMusicController>(Make("music", "Untagged", true, typeof(BGMusicController))).bgMusic = game.bgMusic;
	}

	/// <summary>
	/// Builds level index 1, the car selection scene; it makes no prefabs, and every object here
	/// joins the scene.
	/// </summary>
	static void CarMenu() {
		Make("Main Camera", "MainCamera", true, typeof(Camera)).transform.position = new Vector3(0, 1, -10);
		var row = Get<car_selection>(Make("car row", "Untagged", true, typeof(car_selection)));
		row.guiSkin = Skin("car menu", "left", "right");
		row.quitSkin = Skin("quit window", "cancel", "quit");
		for (int i = 0; i < 4; i++)
			Make("menu car " + i, "Untagged", true, typeof(RotateScript)).transform.position = new Vector3(6 * i, 0, 0);
		Get<Collider>(Make("car on show", "Untagged", true, typeof(Collider))).radius = 3;
		Get<car_pageGUI>(Make("page indicator", "Untagged", true, typeof(GUITexture), typeof(car_pageGUI))).pageIndicator = Textures("page", 4);
		Get<GUITexture>(Make("background", "Untagged", true, typeof(GUITexture), typeof(CarSelectionBGPos))).texture = Textures("background", 1)[0];
	}

	static GameObject Traffic(string name) {
		// An Enemy-tagged prefab, the tag Meet uses to find traffic; its mass of 20000 is twenty
		// times that of a player car.
		var car = Make(name, "Enemy", false, typeof(enemy_control), typeof(EnemyEngineSound), typeof(AudioSource), typeof(AudioSource),
			typeof(hit_points), typeof(enemyCollision), typeof(objDestroy), typeof(Rigidbody), typeof(Collider));
		var sound = Get<EnemyEngineSound>(car);
		sound.runCarSound = Clip(name + " engine", 2);
		sound.hornSound = Clip(name + " horn", 1);
		var body = Get<Rigidbody>(car);
		body.mass = 20000;
		body.drag = 1;
		return car;
	}

	static GameObject Pickup(string name, string tag, params Type[] scripts) {
		// The given scripts come first, then objDestroy and a Collider, so star holds Transform,
		// RotateScript, objDestroy and Collider in that order.
		return Make(name, tag, false, scripts.Concat(new[] { typeof(objDestroy), typeof(Collider) }).ToArray());
	}

	static GameObject Popup(string points) {
		var popup = Make("score " + points, "Untagged", false, typeof(translateScoreGUI), typeof(scoreGUIDestroy));
		Get<translateScoreGUI>(popup).speed = 5;
		return popup;
	}

	static GameObject PlayerCar(int index, GameObject[] popups) {
		var car = Make("car" + index, "Player", false, typeof(car_control), typeof(player_collision), typeof(Rigidbody), typeof(CapsuleCollider),
			typeof(Renderer), typeof(ParticleSystem), typeof(ParticleSystem));
		var control = Get<car_control>(car);
		// Indexes 0 to 3 give speeds 60000, 65000, 70000 and 75000 and horizontal velocities 10 to
		// 13.
		control.thisCarSpeed = 60000 + 5000 * index;
		control.carHorizontalVelocity = 10 + index;
		control.carMaterial = new[] { new Material { name = "see-through", color = new Color(1, 1, 1) }, new Material { name = "car" + index } };
		// The renderer starts on the car's own material at index 1; index 0 is the white one named
		// see-through.
		Get<Renderer>(car).sharedMaterial = control.carMaterial[1];
		control.acclSound = Clip("acceleration", 2);
		control.acclSound2 = Clip("thruster", 2);
		var thrusters = control.GetComponents(typeof(ParticleSystem));
		// GetComponents keeps the order in which components were added, so the first
		// ParticleSystem is the left thruster and the second is the right.
		control.leftThruster = (ParticleSystem)thrusters[0];
		control.rightThruster = (ParticleSystem)thrusters[1];
		var collision = Get<player_collision>(car);
		collision.scoreObj = popups;
		collision.scoreSound = Clip("score", 1);
		collision.screechSound = Clip("screech", 1);
		var body = Get<Rigidbody>(car);
		body.mass = 1000;
		body.drag = 1;
		return car;
	}

	/// <summary>
	/// With inScene false, the object is not registered with Engine and its components get no
	/// Awake.
	/// </summary>
	static GameObject Make(string name, string tag, bool inScene, params Type[] components) {
		var made = new GameObject(name, inScene) { tag = tag };
		foreach (var type in components)
			made.AddComponent(type);
		return made;
	}

	static T Get<T>(GameObject owner) where T : Component {
		return (T)owner.GetComponent(typeof(T));
	}

	static Texture2D[] Textures(string name, int count) {
		return Enumerable.Range(0, count).Select(i => new Texture2D { name = name + " " + i }).ToArray();
	}

	static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	static GUISkin Skin(string name, params string[] styles) {
		return new GUISkin { name = name, customStyles = styles.Select(style => new GUIStyle { name = style }).ToArray() };
	}
}
