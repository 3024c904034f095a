/*
 * Shows an artist name on a TextMesh that starts white and fades to dark gray. Awake clears the
 * text and caches the shared material, and Start sets it white. Start then runs FadeOut, which
 * waits two seconds and blends toward gray over two more. SetArtistName can fill in the text at
 * any time after Awake.
 */
using UnityEngine;

using System.Collections;


[System.Serializable]
public class ArtistName : MonoBehaviour
{
	private			TextMesh	_textMesh;
	private			Color		_gray;
	private			Material	_material;
	
	public ArtistName()
	{
		_gray	= new Color(0.336f, 0.336f, 0.336f);
	}
	
	public void Awake()
	{
		this._textMesh	= (TextMesh)this.GetComponent(typeof(TextMesh));
		_textMesh.text	= string.Empty;
		
		// The shared material is used, so colour changes reach every renderer that uses this
		// material.
		this._material	= renderer.sharedMaterial;
	}
	
	public void Start()
	{
		this._material.color	= Color.white;
		this.StartCoroutine(this.FadeOut());
	}

	public IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(2.0f);
	
		float t	= 2.0f;
		while (t > 0.0f)
		{
			// The blend factor grows from 0 to 1 as t falls; at t = 1 it is 0.5, halfway to gray.
			this._material.color	= Color.Lerp(Color.white, this._gray, (2.0f - t) / 2.0f);
			t						-= Time.deltaTime;
			yield return null;
		}
		
		// Snaps exactly to gray, because the last frame's step can stop short of a factor of 1.
		this._material.color	= this._gray;
	}
	
	public void SetArtistName( string name )
	{
		this._textMesh.text	= name.ToLower();
	}
}
