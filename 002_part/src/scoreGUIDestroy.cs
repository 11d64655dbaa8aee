/*
 * Destroys its own game object on the first frame on which its world y position is above 5.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class scoreGUIDestroy : MonoBehaviour
{
	private float dist;

	public scoreGUIDestroy()
	{
		dist = 50;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		dist = transform.position.y;
		if (dist > 5)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
