/*
 * Pairs a position with a time value, marked Serializable so its public fields can be serialized.
 */
using System;
using UnityEngine;

[Serializable]
internal class TrailPoint
{
	public float time;
	public Vector3 position;
	
	public TrailPoint(Vector3 position, float time)
	{
		this.position = position;
		this.time = time;
	}
}
