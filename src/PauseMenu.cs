/*
 * Hides its whole object hierarchy on Awake, also in edit mode, and shows or hides it on request.
 */
using System;

using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class PauseMenu : MonoBehaviour{
 
	public virtual void Awake () {
        Hide();
	}
	
	public virtual void Show () {
        gameObject.SetActiveRecursively(true);
	}
	
	public virtual void Hide () {
        gameObject.SetActiveRecursively(false);
	}
	
}
