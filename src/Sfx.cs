/*
 * Plays its clip on a newly added AudioSource and waits the clip's length, then destroys its
 * object if autoDestroy is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sfx:MonoBehaviour
{
	public AudioClip sound;
	public bool autoDestroy = true;

	public virtual IEnumerator  PlaySound ()
	{
		gameObject.AddComponent< AudioSource >();
		audio.clip = sound;
		audio.Play();
		yield return new WaitForSeconds(sound.length);
		if (autoDestroy)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
