/*
 * Destroys its object once the main camera is more than 150 units ahead of it in Z. The
 * constructor's 50 is overwritten on the first Update.
 */
using UnityEngine;
using System;

[Serializable]
public class envDestroy : MonoBehaviour {
	
	float dist;
	
	public envDestroy() {
		dist = 50;
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		dist = Camera.main.transform.position.z - transform.position.z;
		
		if(dist > 150) 
			Destroy(this.gameObject);
	}
	
	public virtual void Main () {
	}
}
