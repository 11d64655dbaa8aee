/*
 * Destroys its own object when it collides with anything tagged Enemy; Start and Update are empty.
 */
using UnityEngine;
using System;

[Serializable]
public class enemyCollision : MonoBehaviour {
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnCollisionEnter (Collision hitInfo) { 
		if(hitInfo.gameObject.tag == "Enemy") {
			Destroy(this.gameObject);
		}
	}
	
	public virtual void Main () {
	}
}
