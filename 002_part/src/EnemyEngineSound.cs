/*
 * Plays an enemy's engine sound and, for about half of enemies, a horn. Both are paused whenever
 * the time scale is not 1.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyEngineSound : MonoBehaviour {
	public AudioClip runCarSound;
	
	AudioSource runCarSource;
	
	public AudioClip hornSound;
	
	AudioSource hornSource;
	
	Component[] sources;
	
	int horn;
	
	public virtual void Start () {
		// Needs at least two AudioSource components on the object. The first becomes the engine
		// and the second the horn, in component order.
		sources = GetComponents(typeof(AudioSource));
		
		runCarSource = (AudioSource)sources[0];
		runCarSource.clip = runCarSound;
		// Loop is off, but Update restarts the clip whenever it has finished and timeScale is 1.
		runCarSource.loop = false;
		
		hornSource = (AudioSource)sources[1];
		hornSource.clip = hornSound;
		hornSource.loop = false;
		
		// Int Range excludes 50, so horn is 0 to 49, and values 25 to 49, half of them, enable the
		// horn.
		horn = UnityEngine.Random.Range(0, 50);
	}
	
	public virtual void Update () {
		if(Time.timeScale == 1 && !runCarSource.isPlaying)
			runCarSource.Play();
		else if(Time.timeScale != 1)
			runCarSource.Pause();
		
		if(horn >= 25) {
			if(Time.timeScale == 1 && !hornSource.isPlaying)
				hornSource.Play();
			else if(Time.timeScale != 1)
				hornSource.Pause();
		}
	}
	
	public virtual void Main () {
	}
}
