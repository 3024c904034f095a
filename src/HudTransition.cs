/*
 * A component whose Awake does nothing and which holds no state.
 */
using UnityEngine;

[System.Serializable]
public class HudTransition:MonoBehaviour
{
    
	public virtual void Awake () {
	}
    
}
