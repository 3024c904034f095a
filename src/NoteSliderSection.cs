/*
 * A serializable pair of inner and outer points that Unity can save with its owner.
 */
using UnityEngine;

[System.Serializable]
public class NoteSliderSection {
	public Vector3 inner;
	public Vector3 outer;
}
