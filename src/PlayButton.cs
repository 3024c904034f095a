/*
 * Resumes play by asking a parent to hide the pause menu, then disables all HUD buttons.
 */
using UnityEngine;

    [System.Serializable]
public class PlayButton:HudButton
{
	
	public override void OnClick () {
        if(isActive){
            SendMessageUpwards("HidePauseMenu");
            this.ClickSounds("PlayClick");
            base.OnClick();
        }
	}
}
