/*
 * Shrinks the object to zero scale with iTween, then destroys it when the tween calls back Destroy
 * by name.
 */
using UnityEngine;

[System.Serializable]
public class ClickObject : MonoBehaviour
{
	public	float	speed;
	
	public ClickObject()
	{
		this.speed	= 3.0f;
	}

    public void Start()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "speed", speed, "oncomplete", "Destroy"));
    }
    
    public void Destroy()
    {
    	// The Object prefix is needed because this class's own Destroy method hides the inherited
    	// static one.
    	Object.Destroy(this.gameObject);
    }
}
