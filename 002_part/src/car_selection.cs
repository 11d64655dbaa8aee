/*
 * Runs the car selection screen. Arrow buttons move carSelectionTrigger between 0 and 3 and slide
 * this object 6 units per car. A tap on any collider stores the choice and loads level32, and
 * Escape opens a quit dialog. Time.timeScale doubles as the dialog state: it is 0 while the dialog
 * is open, which blocks taps and the buttons.
 */
using UnityEngine;
using System;

[Serializable]
public class car_selection : MonoBehaviour {
	
	Transform myTransform;

	float touchDeltaPosition;

	Vector3 target;

	bool slide;
	
	/// <summary>
	/// Static, so the choice survives scene reloads, and Start uses it to restore the slide
	/// position.
	/// </summary>
	public static int carSelectionTrigger;
	
	public GUISkin guiSkin;
	
	public GUISkin quitSkin;
	
	public Vector3 guiScale;
	
	/// <summary>
	/// GUI rects are laid out for an 800×1280 reference and scaled to the real screen in OnGUI.
	/// </summary>
	public float originalWidth;
	
	public float originalHeight;
	
	bool showQuitWindow;
	
	public Rect windowRect;
	
	public car_selection() {
		guiScale = new Vector3(0, 0, 0);
		originalWidth = 800;
		originalHeight = 1280;
		windowRect = new Rect(10, 600, 780, 80);
	}
	
	public virtual void Awake () {
		// Resets a time scale left at 0 by the quit dialog, so the screen is never entered frozen.
		Time.timeScale = 1;
		myTransform = transform;
	}
	
	public virtual void Start () {
		// Car n sits at x = -6n; trigger 2 places this object at x -12.
		myTransform.position = new Vector3(carSelectionTrigger * -6, 0, 0);
	}
	
	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			showQuitWindow = true;
			Time.timeScale = 0;
		}
		
		if (slide)
			NextCar();

		if (Input.touchCount > 0 && Time.timeScale == 1) {
		    // A touch hitting any collider within 100 units selects the car currently shown. Touches
		    // are ignored while timeScale is 0, that is, while the quit dialog is open.
		    if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved) {
		        RaycastHit hit = new RaycastHit();
				Vector3 currentPos = Input.GetTouch(0).position;
		        Ray raycast = Camera.main.ScreenPointToRay(new Vector3(currentPos.x, currentPos.y, 0));
		        if (Physics.Raycast(raycast, out hit, 100)) {
					persistentScript.selectedCar = carSelectionTrigger;
					Application.LoadLevel("level32");
		        }
		    }
		}
	}
	
	public virtual void NextCar () {
		// Each frame covers 5×deltaTime of the remaining distance. Vector3 == compares
		// approximately, so slide ends once the object is very close to target.
		myTransform.position = Vector3.Lerp (myTransform.position, target, Time.deltaTime * 5);
	
		if (myTransform.position == target)
			slide = false;
	}
	
	public virtual void OnGUI () {
		GUI.skin = guiSkin;
		guiScale.x = Screen.width/originalWidth;
		guiScale.y = Screen.height/originalHeight;
		guiScale.z = 1f;
		// On a 400×640 screen the scale is 0.5, so the 300×100 Back button is drawn 150×50.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0), guiScale);
		
		// Back loads level32 without storing selectedCar.
		if(GUI.Button(new Rect(10, 10, 300, 100), "Back") && Time.timeScale == 1)
			Application.LoadLevel("level32");

		if (GUI.Button(new Rect(30, 600, 100, 100), GUIContent.none, GUI.skin.customStyles[0]) && carSelectionTrigger > 0 && Time.timeScale == 1) {
			slide = true;
			// Target is computed before the decrement: from trigger 2, left gives x -6 and trigger
			// 1, matching Start's layout.
			target = new Vector3(carSelectionTrigger * -6, 0, 0) - new Vector3(-6, 0, 0);
			carSelectionTrigger--;
		}
		
		if (GUI.Button(new Rect(670, 600, 100, 100), GUIContent.none, GUI.skin.customStyles[1]) && carSelectionTrigger < 3 && Time.timeScale == 1) {
			slide = true;
			// From trigger 1, right gives x -12 and trigger 2; the trigger < 3 check stops it at
			// the fourth car.
			target = new Vector3(carSelectionTrigger * -6, 0, 0) + new Vector3(-6, 0, 0);
			carSelectionTrigger++;
		}
		
		if(showQuitWindow) {
			GUI.skin = quitSkin;
			// Window id 1 is drawn by QuitWindow with the quit skin.
			windowRect = GUI.Window(1, windowRect, QuitWindow, string.Empty);
		}
	}

	public virtual void QuitWindow (int wId ) {
		GUI.Label(new Rect(10, 60, 760, 50), "Are You Sure that You Want to Quit nooo LimitzzZ?");
		
		if(GUI.Button(new Rect(10, 160, 300, 100), "Cancel", quitSkin.customStyles[0])) {
			showQuitWindow = false;
			// Cancel restores the time scale, which re-enables taps and buttons.
			Time.timeScale = 1;
		}
		
		if(GUI.Button(new Rect(450, 160, 300, 100), "Quit", quitSkin.customStyles[1]))
			Application.Quit();
		
		// Refocusing every GUI pass keeps the dialog in front.
		GUI.FocusWindow(wId);
	}
	
	public virtual void Main () {
	}
}
