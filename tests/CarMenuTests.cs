/*
 * Drives the car menu through the host's text commands and checks the carousel index, the car
 * row's place, the drawn textures, the loaded level and the quit dialog. The constructor opens the
 * menu from the race's menu, so each test starts there.
 */
using UnityEngine;
using Xunit;

// The car menu, reached from the race's menu as a player reaches it.
public class CarMenuTests : Game {
	/// <summary>
	/// C# runs the base constructor first, so statics are reset and the host started before this
	/// click; the three frames let the car menu load.
	/// </summary>
	public CarMenuTests() {
		Play("click Select Car", "frames 3");
	}

	[Fact]
	public void ArrowsSlideTheRowACarAtATimeAndThePageFollows() {
		// After two rights and a left the index is 1. The 300 frames let the row and the page
		// indicator settle before they are read.
		Play("click right", "frames 1", "click right", "frames 1", "click left", "frames 300");
		Assert.Equal(1, car_selection.carSelectionTrigger);
		Assert.Equal(new Vector3(-6, 0, 0), Find("car row").transform.position);
		string screen = Drawn();
		Assert.Contains("texture page indicator: page 1", screen);
		Assert.Contains("texture background: background 0 at (0, 0, 800, 1280)", screen);
		Assert.True(Find("menu car 0").transform.eulerAngles.y > 200);
	}

	[Fact]
	public void ArrowsStopAtTheFirstAndTheLastCar() {
		// A left at 0 stays at 0, and four rights from 0 end at 3, so the index is held to 0
		// through 3 and does not wrap.
		Play("click left", "frames 1");
		Assert.Equal(0, car_selection.carSelectionTrigger);
		for (int i = 0; i < 4; i++)
			Play("click right", "frames 1");
		Assert.Equal(3, car_selection.carSelectionTrigger);
	}

	[Fact]
	public void ATouchOnTheCarPicksItForTheRace() {
		// The touch comes after the slide to index 1, so car 1 is picked. Level 0 is the race,
		// which now holds a clone of car1.
		Play("click right", "frames 1", "finger Began 400 640", "frames 2");
		Assert.Equal(1, persistentScript.selectedCar);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(Find("car1(Clone)"));
	}

	[Fact]
	public void ATouchBesideTheCarPicksNothingAndBackReturnsToTheRace() {
		// This touch misses the car, so the car menu (level 1) stays loaded. The finger is lifted
		// before Back, and the race keeps car 0.
		Play("click right", "frames 1", "finger Began 10 10", "frames 2");
		Assert.Equal(1, Application.loadedLevel);
		Play("finger off", "click Back", "frames 2");
		Assert.Equal(0, persistentScript.selectedCar);
		Assert.NotNull(Find("car0(Clone)"));
	}

	[Fact]
	public void EscapeStopsTimeForTheQuitDialogThatCancelsOrQuits() {
		// Escape sets the time scale to 0 and opens the dialog. Cancel restores 1 and leaves no
		// window drawn. Quit sets the engine's quit flag.
		Play("key Escape", "frames 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("button: Cancel", Drawn());
		Play("click Cancel", "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("window:", Drawn());
		Play("key Escape", "frames 1", "click Quit", "frames 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheQuitDialogIgnoresTheButtonsAndTheCarBehindIt() {
		// With the dialog open, the arrow, Back and a touch on the car all leave the index at 0
		// and the level at 1.
		Play("key Escape", "frames 1", "click right", "frames 1", "click Back", "finger Began 400 640", "frames 1");
		Assert.Equal(0, car_selection.carSelectionTrigger);
		Assert.Equal(1, Application.loadedLevel);
	}
}
