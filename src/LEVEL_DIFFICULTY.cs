/*
 * Difficulty levels, numbered 1 (Cake) to 5 (Beastly) in ascending order.
 */
using UnityEngine;

[System.Serializable]
public enum LEVEL_DIFFICULTY
{
	Cake = 1,
	Easy = 2,
	Medium = 3,
	Hard = 4,
	Beastly = 5
}
