/*
 * Shows a brief flash: the renderer starts hidden, then Flash makes it visible at zero alpha and
 * iTween chains FadeIn, FadeOut and DisableFlash through "oncomplete" callbacks, which are named
 * by string, so renaming these methods breaks the chain.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PerfectFlash : MonoBehaviour
{
	public virtual void Awake()
	{
		this.renderer.enabled = false;
	}

	public virtual void Flash()
	{
		this.renderer.enabled = true;
		// Alpha starts at zero so the fade begins from fully transparent.
		this.gameObject.renderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
		this.FadeIn();
	}

	public virtual void FadeIn()
	{
		Hashtable hash = new Hashtable();
		hash.Add("amount", 0.1f);
		hash.Add("time", 0.001f);
		hash.Add("oncomplete", "FadeOut");
		iTween.FadeTo(this.gameObject, hash);
	}

	public virtual void FadeOut()
	{
		Hashtable hash = new Hashtable();
		hash.Add("alpha", 0f);
		hash.Add("time", 0.05f);
		hash.Add("oncomplete", "DisableFlash");
		iTween.FadeTo(this.gameObject, hash);
	}

	public virtual void DisableFlash()
	{
		this.renderer.enabled = false;
	}

	public virtual void Main()
	{
	}
}
