/*
 * Plays the intro movie full screen with a black background, letting a touch cancel it, then waits
 * one frame and loads the configured next scene. FixedUpdate keeps the screen orientation matched
 * to the device while it is held in either landscape direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OpeningVideo:MonoBehaviour
{	
	public string introMoviePath;
	public string nextScene;
    
    public virtual IEnumerator Start () {
       iPhoneKeyboard.autorotateToLandscapeRight=false;
       iPhoneUtils.PlayMovie(introMoviePath, new Color(0, 0, 0, 1), iPhoneMovieControlMode.CancelOnTouch, iPhoneMovieScalingMode.AspectFill);

        yield return null;
        
        Application.LoadLevel(nextScene);
	}
    
    public virtual void FixedUpdate () {
        
        
        
        // Only the two landscape readings are followed; any other device orientation leaves the
        // screen as it is.
        if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight){
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        
        if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft){
         Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
}
