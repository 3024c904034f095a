/*
 * Switches a quad between two halves of its texture: on sets the UV x offset to 0 and off sets it
 * to 0.5. Awake caches the Quad and then reapplies the stored state; this must come first because
 * the setter reads the quad.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class HudDifficultyIndicator:MonoBehaviour
{
    private bool _on=false;
    
    private Quad _quad;
    
    public virtual void Awake () {
        _quad = (Quad)GetComponent(typeof(Quad));
        on = _on;
	}
    
    public virtual Quad quad{
        get{
            return _quad;
        }
    }
    public virtual bool on{
        get{
            return _on;
        }
        set{
            _on = value;
            if(_on){
                Vector2 uvOffset = _quad.uvOffset;
                uvOffset.x = 0;
                _quad.uvOffset = uvOffset;
            }else{
                Vector2 uvOffset = _quad.uvOffset;
                uvOffset.x = 0.5f;
                _quad.uvOffset = uvOffset;
            }   
        }
    }

}
