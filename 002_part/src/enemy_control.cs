/*
 * Pushes an enemy forward with a constant relative force. For about one enemy in six, it also
 * pushes sideways between one and five seconds after spawning.
 */
using UnityEngine;
using System;

[Serializable]
public class enemy_control : MonoBehaviour {
	public int enemySpeed;
	
	float spawnTime;
	
	int checkX;
	
	int XDir;
	
	public enemy_control() {
		enemySpeed = 100000;
	}
	
	public virtual void Start () {
		spawnTime = Time.time;
		checkX = UnityEngine.Random.Range(0, 6);

		// The int upper bound is excluded, so XDir is -1, 0 or 1, and a chosen enemy may still go
		// straight.
		XDir = UnityEngine.Random.Range(-1, 2);
	}
	
	public virtual void Update () {
	}
	
	public virtual void FixedUpdate () {
		if(checkX == 0 && Time.time > spawnTime + 1 && Time.time < spawnTime + 5)
			rigidbody.AddRelativeForce(enemySpeed * XDir * 0.5f, 0, 0);
		
		rigidbody.AddRelativeForce(0, 0, enemySpeed);
	}
	
	public virtual void Main () {
	}
}
