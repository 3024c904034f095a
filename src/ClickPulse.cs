/*
 * Spawns a copy of PulseObject at the world point under each new touch and under each Fire1 press.
 */
using UnityEngine;


[System.Serializable]
public class ClickPulse : MonoBehaviour
{
	public	GameObject		PulseObject;
	
	private	GameObject[]	_pulses;
	
	public ClickPulse()
	{
	}
	
	public void Start()
	{
	}
	
	public void Update()
	{
		Vector3 pos;

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				// This object's z becomes the depth passed to ScreenToWorldPoint, which is the
				// distance in front of the camera.
				pos	= Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, this.transform.position.z));
				Instantiate(this.PulseObject, pos, this.PulseObject.transform.rotation);
			}
		}

		if (Input.GetButtonDown("Fire1"))
		{
			pos	= Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z));
			Instantiate(this.PulseObject, pos, this.PulseObject.transform.rotation);
		}
	}
}
