/*
 * Advances play to the next level. On the last level the button starts disabled; otherwise a click
 * bumps the level id and reloads through the loading scene with a left slide.
 */
using UnityEngine;

[System.Serializable]
public class ForwardButton:HudButton
{
	
    public override void Start () {
        if(Levels.GetInstance().currentLevelId >= Levels.GetInstance().levels.Length-1 ){
			// This is set before base.Start clears changeAlphaOnPress, so if that flag is still
			// set the texture is redrawn dimmed.
			this.isActive=false;
		}
        base.Start();
	}
    
    public override void OnClick () {
        if(isActive){
            this.ClickSounds("PlayClick");
            Levels.GetInstance().currentLevelId++;
            SendMessageUpwards("SlideLeft");
            LoadingScreen.loadingScreenTransition="LoadingScreenSlideLeft";
            Application.LoadLevel("LevelLoading");
            base.OnClick();
        }
    }
}
