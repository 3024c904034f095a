/*
 * On Awake, builds a name-to-clip table from the inspector list and publishes itself through the
 * static instance. CreateSound and PlaySound each spawn a persistent object carrying an Sfx for
 * the named clip.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SfxManager:MonoBehaviour
{
	public SfxData[] sounds;
	public static SfxManager instance;
	private Hashtable _hash;

	public virtual void  Awake ()
	{
		instance = this;
		_hash = new Hashtable();
		for (int i = 0; i < sounds.Length; i++)
		{
			SfxData sfx = sounds[i];
			// A repeated name overwrites the earlier entry, so the last clip listed wins.
			_hash[sfx.name] = sfx.audio;
		}
	}

	public virtual Sfx  CreateSound (string name)
	{
		// An unknown name yields null from the Hashtable, so nothing is created.
		AudioClip clip = (AudioClip)_hash[ name ];
		if (clip != null)
		{
			GameObject go = new GameObject("SFX " + name);
			MonoBehaviour.DontDestroyOnLoad(go);
			Sfx sfx = (Sfx)go.AddComponent(typeof(Sfx));
			sfx.sound = clip;
			// The returned Sfx is not started, and its object remains after playing.
			sfx.autoDestroy = false;
			return sfx;
		}
		return null;
	}

	public virtual void  PlaySound (string name)
	{
		AudioClip clip = (AudioClip)_hash[ name ];
		if (clip != null)
		{
			GameObject go = new GameObject("SFX " + name);
			MonoBehaviour.DontDestroyOnLoad(go);
			Sfx sfx = (Sfx)go.AddComponent(typeof(Sfx));
			sfx.sound = clip;
			sfx.StartCoroutine(sfx.PlaySound());
		}
	}
}
