/*
 * Destroys its own object once a rigidbody sweep hits something within one unit ahead.
 */
using System;
using UnityEngine;

[Serializable]
public class hit_points : MonoBehaviour {

	public RaycastHit hit;

	void Update () {
		if(rigidbody.SweepTest(transform.forward, out hit, 1f)) 
		{
			Destroy (this.gameObject);
			Debug.Log(hit.distance+"mts distance to obstacle");
		}
	}
}
