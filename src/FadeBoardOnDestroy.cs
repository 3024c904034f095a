/*
 * Fades a persistent Board out when a level completes. Both OnLevelComplete overloads, one using
 * the inspector fadeOutTime and one an explicit time, detach the object and move it to z -3.
 * iTween then tweens the board's alpha from its current value to 0, calling SetAlpha each step and
 * Destroy when done.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof(Board) )]
[System.Serializable]
public class FadeBoardOnDestroy:MonoBehaviour
{
	public float fadeOutTime = 0;

    private Board _board;

	public virtual void  Awake ()
	{
		DontDestroyOnLoad(gameObject);
		_board = (Board)GetComponent(typeof(Board));
	}

	public virtual void  OnLevelComplete ()
	{
		_OnLevelComplete(fadeOutTime);
	}

    private void _OnLevelComplete( float fadeTime )
    {
        // Detaching from the parent means destroying the parent no longer takes this object with
        // it.
        transform.parent = null;
        Vector3 position = transform.position;
        position.z = -3;
        transform.position = position;

        Hashtable args = new Hashtable();
        args.Add("from", _board.alpha);
        args.Add("to", 0.0f);
        args.Add("time", fadeTime);
        args.Add("onupdate", "SetAlpha");
        args.Add("oncomplete", "Destroy");
        iTween.ValueTo(gameObject, args);
    }
	
	public virtual void  OnLevelComplete ( float fadeTime  )
	{
		_OnLevelComplete(fadeTime);
	}
	
	public virtual void  SetAlpha ( float value  )
	{
		_board.alpha = value;
	}

	public virtual void  Destroy ()
	{
		GameObject.Destroy(gameObject);
	}
}
