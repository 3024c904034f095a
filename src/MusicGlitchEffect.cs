/*
 * Drops the AudioSource pitch to pitch, then tweens it back to 1 over time seconds through
 * SetPitch. When the tween completes, the component removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class MusicGlitchEffect : MonoBehaviour {
	public float time = 0.25f;
	public float pitch = 0.96f;
	
	public virtual void Glitch() {
		audio.pitch = pitch;
		
		iTween.ValueTo(gameObject, new Hashtable { {"from", audio.pitch}, {"to", 1f}, {"time", time}, {"onupdate", "SetPitch"}, {"oncomplete", "Remove"} });
	}
	
	public virtual void SetPitch(float value) {
		audio.pitch = value;
	}
	
	public virtual void Remove() {
		Destroy(this);
	}
}
