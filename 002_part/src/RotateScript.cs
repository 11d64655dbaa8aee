/*
 * Spins its object about the Y axis at 50 degrees per second.
 */
using UnityEngine;
using System;

[Serializable]
public class RotateScript : MonoBehaviour {
	
	public virtual void Update () {
		transform.Rotate(0, 50 * Time.deltaTime, 0);
	}
	
	public virtual void Main () {
	}
}
