using Boo.Lang;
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
		// Reset to transparent so each flash starts from zero alpha.
		this.gameObject.renderer.material.SetColor("_Color", new Color((float) 1, (float) 1, (float) 1, (float) 0));
		this.FadeIn();
	}

	public virtual void FadeIn()
	{
		GameObject gameObject = this.gameObject;
		Hash hash = new Hash();
		hash.Add("amount", (object) 0.1f);
		hash.Add("time", (object) 0.001f);
		// iTween calls this method by name on this object when the tween ends, so renaming FadeOut
		// breaks the chain.
		hash.Add("oncomplete", (object) "FadeOut");
		iTween.FadeTo(gameObject, (Hash) hash);
	}

	public virtual void FadeOut()
	{
		GameObject gameObject = this.gameObject;
		Hash hash = new Hash();
		hash.Add("alpha", (object) (float) 0);
		hash.Add("time", (object) 0.05f);
		hash.Add("oncomplete", (object) "DisableFlash");
		iTween.FadeTo(gameObject, (Hash) hash);
	}

	public virtual void DisableFlash()
	{
		this.renderer.enabled = false;
	}

	public virtual void Main()
	{
	}
}
