/*
 * Lays out a row of difficulty indicators centred on this object and lights as many of them as the
 * difficulty's numeric value. Because it runs in edit mode, Start reapplies both properties so the
 * layout and lit state refresh in the editor as well as at play time.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class HudDifficulty:MonoBehaviour
{
	
    public HudDifficultyIndicator[] indicators;
    
    private float _spacing;
    
    private LEVEL_DIFFICULTY _difficulty=LEVEL_DIFFICULTY.Cake;
	
	public virtual void Start () {
        difficulty=_difficulty;
        spacing=_spacing;
	}
	
    public virtual float spacing{
        get{
            return _spacing;
        }
        set{
            _spacing=value;
            float totalSize = 0f;
            for(int i=0; i<indicators.Length; i++){
                totalSize+=indicators[i].quad.size.x;
                totalSize+=_spacing; 
            }

            // Spacing was added after every indicator, so one gap is removed. For example, widths
            // 1, 1, 1 with spacing 0.5 total 4, so the indicators go to x -2, -0.5 and 1.
            totalSize-=_spacing;
            float posX = -totalSize/2;
            for(int i=0; i<indicators.Length; i++){
                Vector3 indicatorPos = indicators[i].transform.localPosition;
                indicatorPos.x = posX;
                indicators[i].transform.localPosition = indicatorPos;
                posX+=indicators[i].quad.size.x+_spacing;
                
            }

        }
    }
    public virtual LEVEL_DIFFICULTY difficulty{
        get{
            return _difficulty;
        }
        set{
            _difficulty=value;
            for(int i=0; i<indicators.Length; i++){
                // Indicators whose index is below the enum's value are turned on; a value of 2
                // lights the first two.
                if(i<(int)_difficulty)
                {
                    indicators[i].on = true;
                }else{
                    indicators[i].on = false;
                }
            }
        }
    }

}
