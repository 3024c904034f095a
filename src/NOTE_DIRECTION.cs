/*
 * Rotation direction of a note: clockwise or counter-clockwise.
 */
using UnityEngine;

[System.Serializable]
public enum NOTE_DIRECTION
{
	CW,
	CCW
}
