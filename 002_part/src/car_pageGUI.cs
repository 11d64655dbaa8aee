/*
 * Shows a page indicator GUITexture sized from the screen and picks its texture each frame from
 * car_selection.carSelectionTrigger.
 */
using UnityEngine;
using System;

[Serializable]
public class car_pageGUI : MonoBehaviour {
	public	Texture2D[] pageIndicator;
	public car_pageGUI() { 
	}
	
	public virtual void Start () {
		float backWidth = Screen.width * 0.5f;
		Rect r = guiTexture.pixelInset;
		r.width = backWidth;
		guiTexture.pixelInset = r;
		
		// On an 800×1280 screen this gives 400 by 100, with x -200 to centre it and y -640 + 100 =
		// -540.
		float backHeight = guiTexture.pixelInset.width *0.25f;
		Rect q = guiTexture.pixelInset;
		q.height = backHeight;
		guiTexture.pixelInset = q;
		
		float backX = -guiTexture.pixelInset.width * 0.5f;
		Rect s = guiTexture.pixelInset;
		s.x = backX;
		guiTexture.pixelInset = s;
		
		float backY = -Screen.height * 0.5f + guiTexture.pixelInset.height;
		Rect p = guiTexture.pixelInset;
		p.y = backY;
		guiTexture.pixelInset = p;
	}
	
	public virtual void Update () {
		// pageIndicator needs entries 0 to 3, the range car_selection's buttons allow.
		guiTexture.texture = pageIndicator[car_selection.carSelectionTrigger];
	}
	
	public virtual void Main () {
	}
}
