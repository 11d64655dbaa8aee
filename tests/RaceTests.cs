/*
 * Plays the race from its opening menu through the host's commands. The tests check the shared
 * statics, the live objects, the drawn GUI, the playing clips and the console log. Most tests
 * click Play first, because the race opens paused. A seed fixes the random spawns wherever a test
 * counts or picks objects. Crash from the base class is the same collision, timed at frame 330 and
 * followed by 305 frames, that the wreck test checks step by step. The ad tests capture Console
 * output, and one of them answers its HTTP requests through a local proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The race in level32.
public class RaceTests : Game {
	// The clips that the scene command lists as playing.
	static List<string> Playing() {
		// First throws if the scene dump has no line starting with "playing:", so a missing line
		// fails the test rather than reading as no clips.
		string playing = Play("scene").Split('\n').First(line => line.StartsWith("playing:"));
		// Splitting on commas, with trimming and empty entries dropped, turns "playing:" with
		// nothing after it into an empty list.
		return playing.Substring("playing:".Length).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
	}

	[Fact]
	public void TheRaceOpensPausedOnTheMenuAndPlayStartsIt() {
		// Everything here is read before any frame runs, so it shows the state the race opens in.
		string menu = Drawn();
		foreach (string shown in new[] { "button: Play", "button: Select Car", "label: High Score: 0", "label: Your Score: 0" })
			Assert.Contains(shown, menu);
		Assert.Equal(0, Time.timeScale);
		Assert.Null(Find("start"));
		Play("click Play", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Find("start"));
	}

	[Fact]
	public void RoadIsLaidAheadOfTheCameraAndGoesBehindIt() {
		Play("click Play", "frames 900");
		float camera = Camera.main.transform.position.z;
		var road = Engine.Live().Where(o => o.name.StartsWith("road")).Select(o => o.transform.position.z).OrderBy(z => z).ToList();
		// Sorting by z makes each zipped pair two neighbours, so every gap between neighbouring
		// pieces must match to two decimals.
		Assert.All(road.Zip(road.Skip(1)), pair => Assert.Equal(129.7079f, pair.Second - pair.First, 2));
		// The farthest piece lies from 460 minus one spacing minus 2 up to 460 ahead of the
		// camera. The nearest lies between 0 and 152 behind it.
		Assert.InRange(road.Last() - camera, 460 - 129.71f - 2, 460);
		Assert.InRange(camera - road.First(), 0, 152);
	}

	[Fact]
	public void SceneryRunsThroughFiveLevelsWithTunnelsBetweenThenWrapsBelowFive() {
		Play("seed 5", "click Play", "frames 1");
		car_control.carSpeed = 400000;
		var stretches = new List<string>();
		while (stretches.Count < 11) {
			Play("frames 1");
			// The newest stretch is the scenery object with envDestroy that lies farthest along z.
			string newest = Engine.Live().Where(o => o.GetComponent(typeof(envDestroy)) != null).OrderBy(o => o.transform.position.z).Last().name;
			// Only a change of the farthest name is recorded, so a stretch seen over many frames
			// counts once.
			if (stretches.LastOrDefault() != newest)
				stretches.Add(newest);
		}
		// The first ten entries alternate roads 1 to 5 with tunnels. The eleventh may be any road
		// except road5, which is the wrap the test's name describes.
		Assert.Equal("road1 tunnel road2 tunnel road3 tunnel road4 tunnel road5 tunnel", string.Join(" ", stretches.Take(10)).Replace("(Clone)", ""));
		Assert.Contains(stretches[10], new[] { "road1(Clone)", "road2(Clone)", "road3(Clone)", "road4(Clone)" });
		Assert.Equal(400000, car_control.carSpeed);
	}

	[Fact]
	public void SpawnStepsPlaceTrafficAndPickupsAheadAndRaiseTheSpeed() {
		Play("seed 1", "click Play", "frames 1000");
		float camera = Camera.main.transform.position.z;
		Assert.Equal(1000, car_control.carSpeed);
		Assert.Contains(Engine.Live(), o => o.tag == "Enemy" && o.transform.position.z > camera + 250);
		// Uses the same 152-unit limit behind the camera as the road test, now for objects that
		// carry objDestroy.
		Assert.DoesNotContain(Engine.Live(), o => o.GetComponent(typeof(objDestroy)) != null && camera - o.transform.position.z > 152);
		var colours = new[] { new Color(1f, 0.964f, 0.380f), new Color(0.956f, 0.380f, 1f), new Color(0.380f, 1f, 0.505f) };
		var powerUps = Engine.Live().Select(o => o.GetComponent(typeof(powerUp))).Where(c => c != null).ToList();
		Assert.NotEmpty(powerUps);
		// Every pickup's tint must equal one of these three colours exactly, since Contains
		// compares the values for equality.
		Assert.All(powerUps, item => Assert.Contains(item.renderer.material.GetColor("_TintColor"), colours));
		Assert.All(Engine.Live().Where(o => o.name.StartsWith("pyramid")), o => Assert.True(o.transform.eulerAngles.z > 0));
	}

	[Fact]
	public void AHeartComesOnlyWhileALifeIsMissingAndOneAtATime() {
		// Polls every frame and keeps the largest number of hearts seen alive at once. A count of
		// 1 therefore means one heart and never two together.
		int MostHearts() {
			int most = 0;
			for (int frame = 0; frame < 3000; frame++) {
				Play("frames 1");
				most = Math.Max(most, Engine.Live().Count(o => o.tag == "bonusLife"));
			}
			return most;
		}
		Play("seed 2", "click Play");
		// With all lives in hand, no heart appears in 3000 frames. After the collision costs a
		// life, at most one heart appears.
		Assert.Equal(0, MostHearts());
		Play("collide car Enemy 40");
		Assert.Equal(1, MostHearts());
		Assert.Equal(2, gameControl.playerLife);
	}

	[Fact]
	public void TheCarDrivesScoresAndTheCameraFollows() {
		Play("click Play", "axis Vertical 1", "tilt 0.5", "frames 300");
		var car = Find("car0");
		Assert.True(car.rigidbody.velocity.z > 100);
		Assert.Equal(5, car.transform.eulerAngles.y);
		Assert.InRange(car.rigidbody.velocity.x, 5, 5.5f);
		// Score is bounded by distance past z = 50. For example, at z = 1050 it must lie between
		// 1000 / 7 ≈ 142.9 and 1000 / 5 + 1 = 201.
		Assert.InRange(gameControl.playerScore, (car.transform.position.z - 50) / 7, (car.transform.position.z - 50) / 5 + 1);
		// The camera sits at x = 0, 15 up and 45 behind the car, and is checked after the same 300
		// frames.
		Assert.Equal(new Vector3(0, 15, car.transform.position.z - 45), Camera.main.transform.position);
		// The tilt is cleared first, so only the Horizontal axis steers the car for these 60
		// frames.
		Play("tilt 0", "axis Horizontal 1", "frames 60");
		Assert.True(car.transform.position.x > -2);
	}

	[Fact]
	public void ATouchPushesHarderAndLightsTheThrustersWithTheirSound() {
		Play("click Play", "finger Stationary 400 640", "frames 300");
		var control = Get<car_control>(Find("car0"));
		Assert.True(control.rigidbody.velocity.z > 100);
		Assert.True(control.leftThruster.enableEmission && control.rightThruster.enableEmission);
		Assert.Contains("acceleration", Playing());
		// The thrusters and the acceleration clip stop within one frame of the touch ending.
		Play("finger Ended 400 640", "frames 1");
		Assert.False(control.leftThruster.enableEmission);
		Assert.DoesNotContain("acceleration", Playing());
	}

	[Fact]
	public void ScorePickupsAddTheirPointsAndRaiseAPopupThatDriftsUpAndGoes() {
		Play("click Play", "frames 10");
		int score = gameControl.playerScore;
		// The four pickups come with no frame between them, so the score rises by exactly 30 + 100
		// + 300 + 500 = 930.
		Play("trigger car Score30", "trigger car Score100", "trigger car Score300", "trigger car Score500");
		Assert.Equal(score + 930, gameControl.playerScore);
		var popup = Find("score 30(Clone)");
		Play("frames 30");
		Assert.InRange(popup.transform.position.y, 2, 3);
		Play("frames 40");
		// Find matches by prefix, so a null here means no popup from any of the four pickups is
		// still alive after 70 frames.
		Assert.Null(Find("score"));
	}

	[Fact]
	public void AHeartAddsALifeUpToThree() {
		// A heart taken at full life leaves three lives.
		Play("click Play", "frames 1", "trigger car bonusLife");
		Assert.Equal(3, gameControl.playerLife);
		Crash();
		int score = gameControl.playerScore;
		// After the crash, this heart brings the life count back to 3. It comes with no frame
		// after the score is read, so the 500 extra points come from the heart alone.
		Play("trigger car bonusLife");
		Assert.Equal(3, gameControl.playerLife);
		Assert.Equal(score + 500, gameControl.playerScore);
	}

	[Fact]
	public void PowerUpsChangeTheSpeedForFiveSeconds() {
		Play("click Play", "frames 10", "trigger car SpeedUp", "trigger car SlowDown");
		// Both pickups come in one step and both effects show together: the static speed becomes
		// 20000 and the global factor 0.5.
		Assert.Equal(20000, car_control.carSpeed);
		Assert.Equal(0.5f, car_control.carSpeedGlobal);
		// The change still holds 290 frames after the pickups and is gone by frame 310.
		Play("frames 290");
		Assert.Equal(20000, car_control.carSpeed);
		Play("frames 20");
		Assert.Equal(0, car_control.carSpeed);
		Assert.Equal(1, car_control.carSpeedGlobal);
	}

	[Fact]
	public void AnEnemyHitAfterInvincibilityWrecksTheCarThatComesBackWithALifeLess() {
		Play("click Play", "frames 330", "collide car Enemy 40");
		Assert.True(player_collision.enemyHit);
		// The wreck is kept so the test can confirm that this object, and not merely its name, is
		// gone after the respawn.
		var wreck = Find("car0");
		Play("frames 305");
		Assert.DoesNotContain(wreck, Engine.Live());
		Assert.NotNull(Find("car0"));
		Assert.False(player_collision.enemyHit);
		Assert.Equal(2, gameControl.playerLife);
		Assert.Contains("texture lives: lives 2", Drawn());
	}

	[Fact]
	public void TheCarIsSeeThroughAndSafeWhileInvincibleAndSlowHitsDoNoHarm() {
		// At frame 240 the car is still invincible and shows the first, see-through material with
		// alpha 0.3.
		Play("seed 1", "click Play", "frames 240");
		var car = Find("car0");
		var look = Get<car_control>(car).carMaterial;
		Assert.Same(look[0], car.renderer.sharedMaterial);
		Assert.Equal(0.3f, look[0].color.a);
		int traffic = Engine.Live().Count(o => o.tag == "Enemy");
		// A hit while invincible removes the enemy it struck but does not wreck the car.
		Play("collide car Enemy 40");
		Assert.False(player_collision.enemyHit);
		Assert.Equal(traffic - 1, Engine.Live().Count(o => o.tag == "Enemy"));
		// An Invisible pickup keeps the car see-through for 240 more frames. After 70 frames more
		// it is back to the second material.
		Play("trigger car Invisible", "frames 240");
		Assert.Same(look[0], car.renderer.sharedMaterial);
		Play("collide car Enemy 40", "frames 70");
		Assert.False(player_collision.enemyHit);
		Assert.Same(look[1], car.renderer.sharedMaterial);
		// A relative speed of 35 does no harm and 36 does, so the threshold lies between the two.
		Play("collide car Enemy 35");
		Assert.False(player_collision.enemyHit);
		Play("collide car Enemy 36");
		Assert.True(player_collision.enemyHit);
	}

	[Fact]
	public void TheLastLifeLostEndsTheGameAndRestartBeginsANewOne() {
		Play("click Play");
		// Each Crash takes one life, so three of them end the game. The 125 frames then let the
		// game-over screen appear.
		for (int life = 3; life > 0; life--)
			Crash();
		Play("frames 125");
		int score = gameControl.playerScore;
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("button: Restart", Drawn());
		// The trailing newline makes the label match the whole score and not just a prefix of a
		// longer number.
		Assert.Contains("label: High Score: " + score + "\n", Drawn());
		Play("click Restart", "frames 1");
		// Restart is what stores the high score, and it also resets lives and score for the new
		// run.
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(3, gameControl.playerLife);
		Assert.Equal(0, gameControl.playerScore);
		Play("frames 2");
		Assert.NotNull(Find("car0"));
	}

	[Fact]
	public void PAndThePauseButtonPauseWithTheSoundsAndTheSoundButtonMutes() {
		Play("click Play", "frames 60");
		Assert.Contains("speed", Playing());
		Play("key P", "frames 2");
		Assert.Equal(0, Time.timeScale);
		// While paused, none of the driving or traffic sounds may still be listed as playing.
		Assert.DoesNotContain(Playing(), clip => clip == "speed" || clip == "car running" || clip.StartsWith("track") || clip.EndsWith("engine"));
		// P toggles the pause. The pause button and Continue pause and resume the same way, and so
		// do the pause and resume buttons.
		Play("key P", "frames 1", "click pause", "frames 2");
		Assert.Equal(0, Time.timeScale);
		Play("click Continue", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Play("click pause", "frames 2", "click resume", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Play("click mute", "frames 2");
		Assert.True(AudioListener.pause);
		Play("click unmute", "frames 1");
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void EscapeInTheRaceOpensTheQuitDialog() {
		Play("click Play", "frames 60", "key Escape", "frames 1");
		Assert.Equal(0, Time.timeScale);
		// The quit dialog replaces the pause button while it is open.
		Assert.DoesNotContain("button: pause", Drawn());
		Play("click Cancel", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Play("frames 1", "key Escape", "frames 1", "click Quit", "frames 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SelectCarGoesToTheCarMenuAndBackWithTheLivesLeft() {
		Play("click Play");
		Crash();
		Play("click pause", "frames 2", "click Select Car", "frames 3");
		Assert.Equal(1, Application.loadedLevel);
		// The finger is lifted after the pick so it is not still held when the race reloads.
		Play("finger Began 400 640", "frames 2", "finger off", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, gameControl.playerLife);
	}

	[Fact]
	public void ANewRaceFromTheCarMenuAfterGameOverHasThreeLives() {
		Play("click Play");
		for (int life = 3; life > 0; life--)
			Crash();
		// After game over the car menu is reached from the game-over screen. The race it starts
		// must have three lives again.
		Play("frames 125", "click Select Car", "frames 3", "finger Began 400 640", "frames 2", "finger off", "frames 1");
		Assert.Equal(3, gameControl.playerLife);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CreditsOpenFromTheMenuAndBackReturns() {
		Play("click Credits", "frames 2");
		string page = Drawn();
		Assert.Contains("label: Programming by Jordan Reed.", page);
		Assert.Contains("label: [credit icon 1]", page);
		// The credits page hides the menu's score labels.
		Assert.DoesNotContain("High Score", page);
		Play("click Back", "frames 2");
		Assert.Contains("button: Play", Drawn());
	}

	[Fact]
	public void TrafficDrivesSoundsAndGoesOnMeetingAnotherCarOrSomethingAhead() {
		Play("seed 2", "click Play", "frames 600");
		var traffic = Engine.Live().Where(o => o.tag == "Enemy").ToList();
		Assert.All(traffic, car => Assert.True(car.rigidbody.velocity.z > 0));
		// All traffic must move forward, and at least one car must also move sideways.
		Assert.Contains(traffic, car => car.rigidbody.velocity.x != 0);
		Assert.Contains(Playing(), clip => clip.EndsWith("engine"));
		Assert.Contains(Playing(), clip => clip.EndsWith("horn"));
		// A collision between two traffic cars removes both of them, so the count falls by 2.
		Play("collide " + traffic[0].name + " Enemy 5", "frames 1");
		Assert.Equal(traffic.Count - 2, Engine.Live().Count(o => o.tag == "Enemy"));
		var ahead = Engine.Live().First(o => o.tag == "Enemy");
		var wall = new GameObject("wall");
		// A new Collider has radius 1. For a caster also of radius 1 moving along +z, Physics.Cast
		// gives b = -2.5, c = 6.25 - 4 = 2.25, d = 4, and a hit at t = 0.5.
		wall.AddComponent(typeof(Collider));
		wall.transform.position = ahead.transform.position + new Vector3(0, 0, 2.5f);
		Play("frames 1");
		Assert.DoesNotContain(ahead, Engine.Live());
	}

	[Fact]
	public void TheAdCheckRunsEveryTenSecondsWithoutARequestWhileNotReachable() {
		var log = new StringWriter();
		// The log is read from Console output, so stdout is swapped out here and restored right
		// after the frames.
		Console.SetOut(log);
		Play("click Play", "frames 1300");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		// Split yields one more part than there are matches, so the count minus 1 gives two checks
		// in 1300 frames.
		Assert.Equal(2, log.ToString().Split("Execution Started").Length - 1);
		Assert.Equal(2, log.ToString().Split("Execution Ended").Length - 1);
		// Reachability starts as NotReachable, so no plugin object is created.
		Assert.DoesNotContain("AndroidJavaObject", log.ToString());
	}

	[Fact]
	public void TheAdPluginLoadsOnlyWhenTheRequestSucceeds() {
		// Port 0 lets the system pick a free port. The default proxy then sends every HttpClient
		// request to this listener.
		var proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
		// Connections are answered in order: a 502, then two 200s. Each response has an empty body
		// and closes the connection.
		var answers = Task.Run(() => {
			foreach (string status in new[] { "502 Bad Gateway", "200 OK", "200 OK" }) {
				using var client = proxy.AcceptTcpClient();
				var stream = client.GetStream();
				stream.Read(new byte[4096]);
				stream.Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
			}
		});
		var log = new StringWriter();
		Console.SetOut(log);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Polls five frames at a time, up to 1000 rounds, until the text has appeared more than
		// the given number of times. It returns the log either way, so a timeout shows up as a
		// failed assertion.
		string Until(string text, int times = 1) {
			for (int i = 0; i < 1000 && log.ToString().Split(text).Length <= times; i++) {
				Play("frames 5");
				Thread.Sleep(1);
			}
			return log.ToString();
		}
		try {
			Play("click Play");
			// No plugin object is logged before the second check ends.
			Assert.DoesNotContain("AndroidJavaObject", Until("Execution Ended", 2));
			Assert.Contains("AndroidJavaObject com.example.admob.admob", Until("AndroidJavaObject"));
			// By the fourth check exactly one plugin object has been logged.
			Assert.Equal(1, Until("Execution Ended", 4).Split("AndroidJavaObject").Length - 1);
		} finally {
			// Restores reachability and stdout and stops the listener, so later tests do not run
			// with this state.
			Application.internetReachability = NetworkReachability.NotReachable;
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
			proxy.Stop();
		}
	}

	[Fact]
	public void TheScoreShowsInPlayAndPauseAndTheSiteNoticeOnlyOffThePublishersPage() {
		Play("click Play", "frames 120");
		// The trailing newline matches the whole score label and not just a prefix.
		Assert.Contains("label: " + gameControl.playerScore + "\n", Drawn());
		Play("click pause", "frames 1");
		Assert.Contains("label: " + gameControl.playerScore + "\n", Drawn());
		var menu = Get<restartMenu>(GameObject.Find("gameController"));
		Application.absoluteURL = "http://www.dallevan.example/play";
		// Clearing the drawn list keeps only what ShowLegal draws. ShowLegal is called directly,
		// without running a frame.
		GUI.drawn.Clear();
		menu.ShowLegal();
		Assert.Empty(GUI.drawn);
		// With an empty URL the notice is drawn as a single label. With the URL set above, nothing
		// is drawn.
		Application.absoluteURL = "";
		menu.ShowLegal();
		Assert.Equal("label: dallevan.example", Assert.Single(GUI.drawn));
	}
}
