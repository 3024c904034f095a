using System.Collections;
using UnityEngine;

/// <summary>
/// A ring that grows across the board while its measure passes, fading as it goes, and is
/// destroyed once the measure is over.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(DrawCircle))]
public class Pulse:MonoBehaviour
{
    public int measure;
    
    public MetronomeEmpty metronome;
    
    public Board board;
    
    public virtual void SetColors (Color primary, Color secondary) {
        renderer.material.SetColor("_Color", primary);
        renderer.material.SetColor("_SecondColor", secondary);
    }
    
    public virtual void DoPulse () {
        StartCoroutine(Grow());
    }
    
    public virtual IEnumerator Grow () {
        DrawCircle circle = (DrawCircle)GetComponent(typeof(DrawCircle));
        float percent = metronome.GetMeasurePercent(measure);
        // Before its measure starts the percent is negative and the radius clamps to 0, so the
        // ring comes out of the centre; it is fully faded when the measure ends.
        while(percent < 1){
            circle.radius = board.GetRadiusAtScalar(percent);
            circle.alpha = Mathf.Clamp(1 - percent, 0, 1);
            yield return null;
            percent = metronome.GetMeasurePercent(measure);
        }
        Object.Destroy(gameObject);
    }
}
