/*
 * Mirror of the left slide: it starts 3000 units left of the origin, moves linearly to the origin,
 * then calls StartAnimation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingScreenSlideRight:MonoBehaviour
{
	public float slideTime = 1.0f;
	
	public virtual void  Awake ()
	{
		transform.position = new Vector3( -3000, 0, 0 );
		Hashtable args = new Hashtable();
		args.Add("position", Vector3.zero);
		args.Add("time", slideTime);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("oncomplete", "StartAnimation");
		iTween.MoveTo(gameObject, args);
	}
}
