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
		GameObject cameraObject	= GameObject.Find("Global Game Camera");
		Vector3 point	= cameraObject.camera.ScreenToWorldPoint(Input.mousePosition);
		point.z	= 0;
	        
		if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            // Restarts the coroutine every frame the input is held, so emission turns off waitTime
            // after the last held frame.
            StopAllCoroutines();
            StartCoroutine(Emit(point));
        }
    }
    
    public IEnumerator Emit(Vector3 point)
    {
    	ParticleEmitter emitter		= (ParticleEmitter)this.GetComponent("ParticleEmitter");
    	emitter.transform.position			= point;
    	emitter.emit	= true;
    	
    	yield return new WaitForSeconds(this.waitTime);
    	emitter.emit	= false;
	}
}
