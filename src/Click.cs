using UnityEngine;

using System.Collections;

[System.Serializable]
public class Click : MonoBehaviour
{
	public	GameObject	prefab;
	public	float		waitTime;
	
	public Click()
	{
		this.waitTime	= 1.0f;
	}
			
	public void Update ()
	{
		// Camera lookup runs every frame, and the position is computed even with no input; that
		// camera must exist.
		GameObject W	= GameObject.Find("Global Game Camera");
		Vector3 v3;
		 
		 v3		= W.camera.ScreenToWorldPoint(Input.mousePosition);
		 v3.z	= 0;
	        
		if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            // Restarts the coroutine every frame the input is held, so emission turns off waitTime
            // after the last held frame.
            StopAllCoroutines();
            StartCoroutine(Emit(v3));
        }
    }
    
    public IEnumerator Emit(Vector3 point)
    {
    	GameObject go				= this.gameObject;
    	ParticleEmitter emitter		= (ParticleEmitter)go.GetComponent("ParticleEmitter");
    	emitter.transform.position			= point;
    	emitter.emit	= true;
    	
    	yield return new WaitForSeconds(this.waitTime);
    	emitter.emit	= false;
	}
}
