/*
 * Stops play: plays a stop click, asks parents to report level completion and to fade out if any
 * of them listens, then loads level select and disables all HUD buttons.
 */
using UnityEngine;

[System.Serializable]
public class StopButton:HudButton
{
	
	public override void OnClick () {
        if(isActive){
            this.ClickSounds("StopClick");
            SendMessageUpwards("SendLevelComplete",null, SendMessageOptions.DontRequireReceiver);
            SendMessageUpwards("FadeOut",null, SendMessageOptions.DontRequireReceiver);
            Application.LoadLevel("LevelSelect");
            base.OnClick();
        }
	}
}
