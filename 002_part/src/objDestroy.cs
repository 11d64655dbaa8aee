/*
 * Destroys its object once the camera is over 150 units past it; a removed heart frees gameControl
 * to spawn another.
 */
using System;
using UnityEngine;

[Serializable]
public class objDestroy : MonoBehaviour
{
	float dist = 50;

	void Start()
	{

	}

	void Update()
	{
		dist = Camera.main.transform.position.z-transform.position.z;
		if (dist>150)
		{
			if(gameObject.tag=="bonusLife")
				gameControl.heartCount--;
			Destroy (gameObject);
		}
	}
}
