/*
 * Shows a hit type label in lower case and a number beside a line quad; SetVisible switches all
 * three renderers together.
 */
using UnityEngine;

[System.Serializable]
public class HitTypeIndicator:MonoBehaviour
{
	public Quad line;
	public TextMesh type;
	public TextMesh num;
	
	public virtual void SetType (string value) {
		type.text = value.ToLower();
	}
	
	public virtual void SetNum (int value) {
		num.text = value.ToString();
	}
	
	public virtual void SetVisible (bool value) {
		
		
		line.renderer.enabled = value;
		type.renderer.enabled = value;
		num.renderer.enabled = value;
	}
	
}
