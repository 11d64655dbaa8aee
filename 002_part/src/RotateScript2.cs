/*
 * Spins its object at 50 degrees per second about Y and 70 about Z.
 */
using UnityEngine;
using System;

[Serializable]
public class RotateScript2 : MonoBehaviour {
	
	public virtual void Update () {
		transform.Rotate(0, 50 * Time.deltaTime, 70 * Time.deltaTime);
	}
	
	public virtual void Main () {
	}
}
