/*
 * Draws a yellow debug ray, 1000 units long, into the scene for every current touch; it also runs
 * in the editor.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Test : MonoBehaviour
{
	public Test()
	{
	}
	
	public void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			Ray ray					= Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;
			
			Debug.DrawRay(ray.origin, ray.direction * 1000, Color.yellow);
		}
    }
}
