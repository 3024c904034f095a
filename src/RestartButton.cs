/*
 * Plays a click, asks parents to fade out if any of them listens, reloads through the loading
 * scene and disables all HUD buttons.
 */
using UnityEngine;

[System.Serializable]
public class RestartButton:HudButton
{
	
	public override void OnClick () {
        if(isActive){
            this.ClickSounds("PlayClick");
            SendMessageUpwards("FadeOut",null, SendMessageOptions.DontRequireReceiver);
            Application.LoadLevel("LevelLoading");
            base.OnClick();
        }
	}
}
