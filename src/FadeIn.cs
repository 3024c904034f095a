/*
 * Only logs the object's name on Awake and does nothing else.
 */
using UnityEngine;

[System.Serializable]
public class FadeIn:MonoBehaviour
{
	public virtual void Awake ()
	{
		print("this script is totally blank " + gameObject.name);
	}
}
