/*
 * Holds an inspector-assigned array of background music clips; its methods are empty.
 */
using UnityEngine;
using System;

[Serializable]
public class BGMusicController : MonoBehaviour {
	public AudioClip[] bgMusic;
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
