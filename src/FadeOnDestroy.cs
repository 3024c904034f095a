/*
 * Keeps its object across scene loads and, after the next load, fades it out with iTween over
 * fadeOutTime before destroying it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeOnDestroy:MonoBehaviour
{
    public float fadeOutTime = 0;
    private bool _isCreated;

    public virtual void  Awake ()
    {
        DontDestroyOnLoad(gameObject);
        _isCreated = true;
    }

    public virtual void  OnLevelWasLoaded ()
    {
        if (_isCreated)
        {
            Hashtable args = new Hashtable();
            args.Add("alpha", 1.0f);
            args.Add("amount", 0.0f);
            args.Add("time", fadeOutTime);
            args.Add("oncomplete", "Destroy");
            // iTween invokes the Destroy method below by name once the fade finishes.
            iTween.FadeTo(gameObject, args);
        }
    }
    public virtual void  Destroy ()
    {
        GameObject.Destroy(gameObject);
    }
}
