/*
 * Snaps the overlay to transparent black, then fades it to alpha 0.36 over 0.6 seconds.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PauseOverlayFade:MonoBehaviour
{
	
	public virtual void fadeIn() {
		gameObject.renderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		iTween.FadeTo(gameObject, new Hashtable(){{"alpha", 0.36f}, {"time", 0.6f}});
    }
}
