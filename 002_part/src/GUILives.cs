/*
 * Sizes and places a lives indicator GUITexture, then swaps its texture each frame to match
 * gameControl.playerLife.
 */
using UnityEngine;
using System;

[Serializable]
public class GUILives : MonoBehaviour {
	public Texture2D[] livesTexture;
	
	Vector3 guiScale;
	
	public GUILives() {
		guiScale = new Vector3(0, 0, 0);
	}
	
	public virtual void Start () {
		float backWidth = Screen.width * 0.3f;
		Rect r = guiTexture.pixelInset;
		r.width = backWidth;
		guiTexture.pixelInset = r;
		
		// Height follows width at a 2.89 ratio; a 1000-pixel-wide screen gives width 300 and
		// height about 103.8.
		float backHeight = guiTexture.pixelInset.width/2.89f;
		Rect q = guiTexture.pixelInset;
		q.height = backHeight;
		guiTexture.pixelInset = q;
		
		float backX = -guiTexture.pixelInset.width;
		Rect s = guiTexture.pixelInset;
		s.x = backX;
		guiTexture.pixelInset = s;
		
		// Y is screen height minus 105% of the inset height, which puts the inset just below the
		// top edge.
		float backY = Screen.height - guiTexture.pixelInset.height * 1.05f;
		Rect p = guiTexture.pixelInset;
		p.y = backY;
		guiTexture.pixelInset = p;
		
		
	}
	
	public virtual void Update () {
		// playerLife indexes livesTexture directly, so the array needs an entry for every life
		// count, starting at zero.
		guiTexture.texture = livesTexture[gameControl.playerLife];
	}
	
	public virtual void Main () {
	}
}
