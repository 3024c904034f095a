/*
 * Inspector entry pairing a sound clip with its lookup name.
 */
using UnityEngine;

[System.Serializable]
public class SfxData
{
	public AudioClip audio;
	public string name;
}
