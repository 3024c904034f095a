/*
 * Base class for on-screen buttons drawn as GUITextures. OnGUI lays an invisible GUI button over
 * the texture and calls OnClick when it is pressed while the button is active. The base OnClick
 * deactivates every HudButton in the scene, so subclasses call it after their own action to block
 * further clicks. A change in active state redraws the texture alpha only while changeAlphaOnPress
 * is true, and Start clears that flag.
 */
using UnityEngine;

[System.Serializable]
public class HudButton:MonoBehaviour
{
    public Texture2D onState;
    public bool changeAlphaOnPress=true;
    /// <summary>
    /// One empty style is shared by every button, so the GUI button itself draws nothing.
    /// </summary>
    private static GUIStyle _buttonStyle=new GUIStyle();
    private bool _active=true;
    private GUITexture _texture;
    
    public virtual void Awake()
    {
        _texture = (GUITexture)GetComponent(typeof(GUITexture));
        _draw();
    }
	
    public virtual void Start () {
        changeAlphaOnPress=false;
        
	}
	
    public virtual void OnGUI(){
        Rect texRect = this.guiTexture.pixelInset;
        // pixelInset counts y from the bottom of the screen and GUI rects count from the top; for
        // example, y 20 and height 40 on a 480-high screen give 420.
        texRect.y = Screen.height-texRect.y-texRect.height;
        
        
        if(GUI.Button(texRect, string.Empty, _buttonStyle)&&isActive) this.OnClick();
    }
    
    public virtual void ClickSounds(string sound){
        SfxManager.instance.PlaySound(sound);
    }

	public virtual void OnClick () {
        if(isActive){
        // Every HudButton found is disabled, this one included.
        HudButton[] buttonArray = (HudButton[])FindObjectsOfType(typeof(HudButton));
            for(int i=0, n=buttonArray.Length; i<n; i++){
                buttonArray[i].DisableButton();
            }
        }
	}

    public virtual void DisableButton(){
        isActive=false;
    }

    public virtual bool isActive{
        get{
            return _active;
        }
        set{
            if(value!=_active){
                _active=value;
                if(changeAlphaOnPress) _draw();
            }
        }
    }

    private void _draw(){
        if(_texture){
        // Inactive buttons draw at alpha 0.1 and active ones at 0.5.
        Color tempColor = new Color(0.5f, 0.5f, 0.5f, 0.1f);
        if(isActive) tempColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        _texture.color = tempColor;
        }
    }
}
