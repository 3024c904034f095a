/*
 * A pause button that starts inactive and is enabled by an OnLevelStart message. A click asks a
 * parent to show the pause menu and does not call the base OnClick, so the other buttons stay
 * active.
 */
using UnityEngine;

[System.Serializable]
public class PauseButton:HudButton
{
	
	public override void Awake () {
        isActive = false;
	}
	
	public override void OnClick () {
        if(isActive){
            SendMessageUpwards("ShowPauseMenu");
            this.ClickSounds("PlayClick");
        }
	}
	
	public virtual void OnLevelStart () {
        isActive = true;
	}
}
