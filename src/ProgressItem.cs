/*
 * Shows progress as a gradient bar in the level's colours, partly covered by a mask quad. Start
 * finds the objects named Color and Mask by a scene-wide search and sets progress to 100 percent.
 * SetProgressPercent needs those references, so it cannot run before Start.
 */
using UnityEngine;

[System.Serializable]
public class ProgressItem:MonoBehaviour
{
	
    private GameObject bar;
    
    private GameObject mask;
    
    private Quad barQuad;
    
    private Quad maskQuad;
    
    public virtual void Start(  ) {
        Level level = Level.instance;
        bar = GameObject.Find("Color");
        barQuad = (Quad)bar.GetComponent(typeof(Quad));
        barQuad.colors = new Color[]{level.primaryColor, level.secondaryColor, level.secondaryColor, level.primaryColor};
        mask = GameObject.Find("Mask");
        maskQuad = (Quad)mask.GetComponent(typeof(Quad));
        this.SetProgressPercent(1.0f);
    }
    public virtual void SetProgressPercent ( float value  ) {
        // A value of 0 gives a full-width mask at x 0, and a value of 1 gives zero width at half
        // the bar width. For example, bar width 10 and value 0.5 give mask width 5 at x 2.5. Lerp
        // clamps values outside 0 to 1.
        maskQuad.size = new Vector2(Mathf.Lerp(barQuad.size.x, 0f, value ), maskQuad.size.y );
        float maskX = Mathf.Lerp(0, barQuad.size.x / 2, value );
        Vector3 maskGOPos = mask.transform.position;
        maskGOPos.x = maskX;
        mask.transform.position = maskGOPos;
    }

}
