/*
 * Moves its object up its own y axis by speed units per second, scaled by Time.deltaTime.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class translateScoreGUI : MonoBehaviour
{
	public float speed;

	public translateScoreGUI()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Translate(0, speed * Time.deltaTime, 0);
	}

	public virtual void Main()
	{
	}
}
