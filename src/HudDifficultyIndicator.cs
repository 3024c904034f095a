using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class HudDifficultyIndicator:MonoBehaviour
{
    private bool _on=false;
    
    private Quad _quad;
    
    /// <summary>
    /// Reapplying the current state selects the right texture half as soon as the quad is known.
    /// </summary>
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
            // The texture holds two halves side by side: an x offset of 0 shows the lit image and
            // 0.5 shows the unlit one.
            if(_on){
                int tempOnUVX = 0;
                Vector2 uvOffset;
                uvOffset = _quad.uvOffset;
                uvOffset.x = tempOnUVX;
                _quad.uvOffset = uvOffset;
            }else{
                float tempOffUVX = 0.5f;
                Vector2 uvOffset_1;
                uvOffset_1 = _quad.uvOffset;
                uvOffset_1.x = tempOffUVX;
                _quad.uvOffset = uvOffset_1;
            }   
        }
    }

}
