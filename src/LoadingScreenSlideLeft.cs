/*
 * On Awake, places the object 3000 units right of the origin and moves it linearly to the origin
 * over slideTime, then has iTween call StartAnimation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingScreenSlideLeft:MonoBehaviour
{
    public float slideTime = 1.0f;

    public virtual void  Awake ()
    {
        transform.position = new Vector3( 3000, 0, 0 );
        Hashtable args = new Hashtable();
        args.Add("position", Vector3.zero);
        args.Add("time", slideTime);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("oncomplete", "StartAnimation");
        iTween.MoveTo(gameObject, args);
    }
}
