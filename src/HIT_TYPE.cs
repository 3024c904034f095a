/*
 * Grades of a note hit, from a miss up to a perfect hit.
 */
using UnityEngine;

[System.Serializable]
public enum HIT_TYPE
{
	MISS,
	NICE,
	PERFECT
}
