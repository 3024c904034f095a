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
    	Vector3 vector	= new Vector3(0, 0, 0);
        // Shrinks to zero and then calls Destroy on itself; speed sets the rate of shrinking
        // rather than the duration.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", vector, "speed", speed, "oncomplete", "Destroy"));
    }
    
    public void Destroy()
    {
    	Object.Destroy(this.gameObject);
    }
}
