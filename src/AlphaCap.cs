/*
 * Clamps the alpha of the renderer's material "_Color" between alphaMin and alphaMax each time the
 * object renders.
 */
using UnityEngine;


[System.Serializable]
public class AlphaCap : MonoBehaviour
{
	public	float	alphaMin;
	public	float	alphaMax;
	
	public void OnRenderObject()
	{
		this._checkAlpha();
	}
	

	private void _checkAlpha()
	{
		Color _color	= renderer.material.GetColor("_Color");
		_color.a	= Mathf.Clamp(_color.a, alphaMin, alphaMax);
		renderer.material.SetColor("_Color", _color);
	}
}
