/*
 * Fades the object out over time seconds with iTween, then destroys it once the fade completes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PressClip : MonoBehaviour {
	public float time = 1;

	// Use this for initialization
	public virtual void Start () {
		Hashtable table = new Hashtable ();
		table.Add ("alpha", 0);
		table.Add ("time", time);
		// iTween invokes Destroy below by name.
		table.Add ("onComplete", "Destroy");
		
		iTween.FadeTo (gameObject, table);
	}
	
	public virtual void Destroy () {
		Object.Destroy (gameObject);
	}
	
	public virtual void Main () {
		
	}
}
