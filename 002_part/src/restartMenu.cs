/*
 * Runs pause, restart and quit by switching Time.timeScale between 0 and a saved value, and draws
 * an immediate-mode GUI scaled from an 800x1280 layout. Start pauses at once so the Main page
 * offers Play; when lives run out, Update starts RestartGame, which saves the best score and
 * pauses after two seconds. While paused, OnGUI draws the page chosen by currentPage, and it also
 * draws the pause, sound and score controls. Score and lives are static fields on gameControl and
 * player_collision, and the best score is stored in PlayerPrefs under "HighScore".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum Page
{
	None,
	Main,
	SpeakerButton,
	Credits,
	PauseButton,
	Select_Car
}

[Serializable]
public class restartMenu : MonoBehaviour
{
	/// <summary>
	/// Chooses which page OnGUI draws while paused; None draws no page.
	/// </summary>
	Page currentPage;
	public string[] credits = new string[] {
		"nooo LimitzzZ\n",
		"DALLEVAN\n\n",
		"3D Content creation by\n Alex Carter,\n Jordan Reed,\n Sam Porter.\n\n",
		"2D Content creation by\n Taylor Brooks,\n Morgan Hale.\n\n",
		"Programming by Jordan Reed.\n",
		"Beta version tested by\n Alex Carter,\n Casey Lane,\n Jamie Frost.\n\n",
		"Tested by\n Robin Gale,\n Drew Miles.\n\n",
		"Copyright (c) 2013 DALLEVAN"
	};
	public Texture[] crediticons;

	public  GUISkin[] guiSkin;
	public  Vector3 guiScale;

	public float originalWidth = 800;
	public float originalHeight = 1280;
	/// <summary>
	/// While Time.time is below this value the game counts as just started (see IsBeginning).
	/// </summary>
	float startTime = 0.1f;
	/// <summary>
	/// The time scale from before the last PauseGame, which UnPauseGame restores.
	/// </summary>
	float savedTimeScale;
	int toolbarInt;
	/// <summary>
	/// False means the player left audio playing, so pausing the game pauses audio too and
	/// unpausing resumes it.
	/// </summary>
	bool soundOnOff = true;
	Vector2 scrollPosition;
	bool showQuitWindow;
	public Rect windowRect = new Rect(10, 600, 780, 80);
	public static bool showPauseButton = true;
	Vector3 shake;
	bool showingCredits = false;
	public GameObject start;

	public virtual void  Start ()
	{
		Screen.sleepTimeout = -1;
		// Time.timeScale survives scene loads, so a reload from a paused state would otherwise
		// start frozen.
		Time.timeScale = 1;
		if (IsBeginning())
			PauseGame();
	}

	public virtual void  Update ()
	{
		// This is checked every frame, so a new RestartGame starts on each frame that lives stay
		// below 1.
		if (gameControl.playerLife < 1)
			StartCoroutine(RestartGame());

		if (player_collision.enemyHit) {
			showPauseButton = false;
		}
	}

	public virtual IEnumerator RestartGame ()
	{
		if (gameControl.playerScore > gameControl.highScore)
			PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
		// WaitForSeconds counts scaled time, so it runs two seconds of game time.
		yield return new WaitForSeconds(2);
		PauseGame();
	}

	public virtual void PauseButton ()
	{
		// Both buttons share one rect: style 1 resumes while paused and style 0 pauses while
		// running.
		if (!IsBeginning()) {
			if (IsGamePaused()) {
				if (GUI.Button(new Rect(5, 1060, 100, 100), GUIContent.none, guiSkin[2].customStyles[1])) {
					UnPauseGame();
					currentPage = Page.PauseButton;
				}
			} else if (!IsGamePaused()) {
				if (GUI.Button(new Rect(5, 1060, 100, 100), GUIContent.none, guiSkin[2].customStyles[0])) {
					PauseGame();
					currentPage = Page.Main;
				}
			}
		}
	}

	public virtual void  LateUpdate ()
	{
		// PauseGame sees GetKeyDown(Escape) still true this frame and leaves the page alone; None
		// then leaves only the quit window on screen.
		if (Input.GetKeyDown("escape")) {
			if (gameControl.playerScore > gameControl.highScore)
				PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
			PauseGame();
			showQuitWindow = true;
			showPauseButton = false;
			currentPage = Page.None;
		}
	}

	public virtual bool IsGamePaused ()
	{
		return (Time.timeScale == 0);
	}

	public virtual void OnGUI ()
	{
		// A 400x640 screen gives a scale of 0.5, so the layout rect (5, 1060) is drawn at (2.5,
		// 530).
		guiScale.x = Screen.width / originalWidth ;
		guiScale.y = Screen.height / originalHeight ;
		guiScale.z = 1;

		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.Euler (0, 0, 0), guiScale);

		if (IsGamePaused()) {
			GUI.skin = guiSkin[0];
			switch (currentPage) {
			case Page.Main:
				MainPauseMenu();
				break;
			case Page.Credits:
				GUI.skin = guiSkin[1];
				ShowCredits();
				GUI.skin = guiSkin[0];
				ShowBackButton();

				break;
			case Page.Select_Car:
				ShowCarMenu();
				break;
			}
			if (currentPage != Page.Credits) {
				//Score
				GUI.Label(new Rect(10, 930, originalWidth - 10, 40), "High Score: " + PlayerPrefs.GetInt("HighScore").ToString());
				GUI.Label(new Rect(10, 1000, originalWidth - 10, 40), "Your Score: " + gameControl.playerScore.ToString());
			}
		}
		if (showPauseButton) {
			GUI.skin = guiSkin[2];
			PauseButton();
		}

		if (!IsGamePaused()) {
			// These are two separate ifs, so a click that clears the pause also lets the other
			// button draw in the same pass.
			if (AudioListener.pause) {
				GUI.skin = guiSkin[3];
				if (GUI.Button(new Rect(695, 1060, 100, 100), GUIContent.none)) {
					soundOnOff = false;
					AudioListener.pause = false;
				}
			}
			if (!AudioListener.pause) {
				GUI.skin = guiSkin[4];
				if (GUI.Button(new Rect(695, 1060, 100, 100), GUIContent.none)) {
					soundOnOff = true;
					AudioListener.pause = true;
				}
			}
		}
		GUI.skin = guiSkin[5];
		GUI.Label(new Rect(10, 10, originalWidth - 10, 70), gameControl.playerScore.ToString(), guiSkin[0].customStyles[3]);

		if (showQuitWindow) {
			GUI.skin = guiSkin[6];
			// GUI.Window returns the rect after any drag, so it is stored back.
			windowRect = GUI.Window(0, windowRect, QuitWindow, string.Empty);
			return;
		}
	}

	public virtual void QuitWindow (int wId)
	{
		GUI.Label(new Rect(10, 60, 760, 50), "Are You Sure that You Want to Quit nooo LimitzzZ?");
		if (GUI.Button(new Rect(10, 160, 300, 100), "Cancel", guiSkin[6].customStyles[0])) {
			showQuitWindow = false;
			UnPauseGame();	
			// This forces normal speed whatever UnPauseGame restored.
			Time.timeScale = 1;
			if (!player_collision.enemyHit)
				showPauseButton = true;
		}
		if (GUI.Button(new Rect(450, 160, 300, 100), "Quit", guiSkin[6].customStyles[1]))
			Application.Quit();

		// Keeps the quit window focused above the other controls.
		GUI.FocusWindow(wId);
	}

	public virtual void ShowLegal ()
	{
		if (IsLegal() == false)

			GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.96f, 500, 500), "dallevan.example");
	}

	public virtual bool IsLegal ()
	{
		// Checks the web page address against two prefixes, one with and one without the www host
		// label.
		var  legal = Application.absoluteURL.StartsWith("http://www.dallevan.example/");
		if (!legal) {
			legal = (Application.absoluteURL.StartsWith("http://dallevan.example/"));
		}
		return legal;
	}
	
	public virtual void MainPauseMenu ()
	{
		// 800 * 0.09 = 72 and 1280 * 0.3 = 384, so the area is 656 wide and 896 tall.
		BeginPage((int)(originalWidth * 0.09f), (int)(originalHeight*0.3f));
		if (gameControl.playerLife > 0) {
			if (GUILayout.Button((IsBeginning()) ? "     Play" : "     Continue", guiSkin[0].customStyles[0], GUILayout.Width(660), GUILayout.Height(165)))
				UnPauseGame();
		} else if (GUILayout.Button("Restart", guiSkin[0].customStyles[0], GUILayout.Width(660), GUILayout.Height(165))) {
			// The static lives, score and hit flag outlast the scene load, so they are reset here.
			Application.LoadLevel(Application.loadedLevel);
			gameControl.playerLife = 3;
			if (gameControl.playerScore > gameControl.highScore)
				PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
			gameControl.playerScore = 0;
			player_collision.enemyHit = false;
			Time.timeScale = 1;
		}

		GUILayout.Space(Screen.height * 0.02f);
		if (GUILayout.Button("     Select Car", guiSkin[0].customStyles[1], GUILayout.Width(660), GUILayout.Height(165))) {
			currentPage = Page.Select_Car;
			if (gameControl.playerScore > gameControl.highScore)
				PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
		}

		GUILayout.Space(Screen.height * 0.02f);
		if (GUILayout.Button("     Credits", guiSkin[0].customStyles[2], GUILayout.Width(660), GUILayout.Height(165)))
			currentPage = Page.Credits;
		EndPage();
	}

	public virtual void BeginPage (int left, int top)
	{
		GUILayout.BeginArea(new Rect(left, top, originalWidth - (left * 2), originalHeight - top));
	}

	public virtual bool IsBeginning ()
	{
		// Time.time stops while timeScale is 0, so the start-up pause keeps this true until the
		// first unpause.
		return (Time.time < startTime);
		
	}

	public virtual void UnPauseGame ()
	{
		Time.timeScale = savedTimeScale;
		if (!soundOnOff)
			AudioListener.pause = false;
		if (gameControl.playerScore > gameControl.highScore)
			PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
		currentPage = Page.None;
		// Only the first unpause after start-up shows the start object.
		if ((IsBeginning()) && start != null)
			start.SetActive(true);
	}

	public virtual void PauseGame ()
	{
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		if (!soundOnOff)
			AudioListener.pause = true;
		// On an Escape press the caller sets the page itself.
		if (!Input.GetKeyDown(KeyCode.Escape))
			currentPage = Page.Main;
	}

	public virtual void EndPage ()
	{
		GUILayout.EndArea();
	}

	public virtual void ShowBackButton ()
	{
		if (GUI.Button(new Rect(30, 1150, 300, 100), "Back"))
			currentPage = Page.Main;
	}

	public virtual void ShowCredits ()
	{
		GUILayout.BeginArea(new Rect(30, 120, 740, 1000));
		// Only the text scrolls; the icons are laid out below the scroll view inside the same
		// area.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(740), GUILayout.Height(1000));

		foreach (string s in credits) {
			GUILayout.Label(s);
		}


		GUILayout.EndScrollView();

		foreach (Texture t in crediticons) {
			GUILayout.Label(t);
		}

		GUILayout.EndArea();
	}

	public virtual void ShowCarMenu ()
	{
		// Hands the lives count and a flag to persistentScript statics before the car_menu scene
		// replaces this one.
		persistentScript.life = gameControl.playerLife;
		persistentScript.ifCarMenu = true;
		Application.LoadLevel("car_menu");
	}

	public virtual void Main ()
	{
	}
}
