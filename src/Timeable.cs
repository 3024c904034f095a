using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the objects a Metronome drives: DownBeat is called on every registered one each
/// quarter note. The base does nothing; subclasses override what they need.
/// </summary>
[System.Serializable]
public class Timeable:MonoBehaviour
{
    public virtual void Start () {
    }
    
    public virtual void StartLevel () {
    }
    
    public virtual void DownBeat () {
    }
    
    public virtual void onMeasureStart () {
    }
    
    public virtual void onBeatStart () {
    }
    
    public virtual void DoPulse () {
    }
    
    public virtual IEnumerator NoteHit (StartingNote note) {
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
}
