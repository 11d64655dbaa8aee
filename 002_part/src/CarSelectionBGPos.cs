/*
 * Stretches this object's GUITexture inset to the full screen size once at start. Width and height
 * are set in two separate read-modify-write steps.
 */
using UnityEngine;
using System;

[Serializable]
public class CarSelectionBGPos : MonoBehaviour {
	
	public virtual void Start () {
		int backWidth = Screen.width;
		Rect r = guiTexture.pixelInset;
		r.width = backWidth;
		guiTexture.pixelInset = r;
		
		int backHeight = Screen.height;
		Rect q = guiTexture.pixelInset;
		q.height = backHeight;
		guiTexture.pixelInset = q;
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
