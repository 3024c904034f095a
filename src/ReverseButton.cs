/*
 * Steps back to the previous level, mirroring the forward button. It starts disabled on level 0,
 * and a click decrements the level id and reloads through the loading scene with a right slide
 * transition.
 */
using UnityEngine;

[System.Serializable]
public class ReverseButton:HudButton
{
	
    public override void Start () {
        if(0 == Levels.GetInstance().currentLevelId){
			this.isActive=false;
		}
        base.Start();
	}
    
    public override void OnClick () {
        if(isActive){
            this.ClickSounds("PlayClick");
            Levels.GetInstance().currentLevelId--;
            SendMessageUpwards("SlideRight");
            LoadingScreen.loadingScreenTransition="LoadingScreenSlideRight";
            Application.LoadLevel("LevelLoading");
            base.OnClick();
        }
    }
}
