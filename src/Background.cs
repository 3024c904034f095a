/*
 * Keeps a single "Background" object alive across scene loads and caps the frame rate at 30. It
 * also makes the screen follow the device between the two landscape orientations.
 */
using UnityEngine;


[System.Serializable]
public class Background : MonoBehaviour
{
	public	GameObject	BackgroundPrefab;
	
	private	GameObject	_background;
	
	public void Awake()
	{
		Application.targetFrameRate	= 30;
		// Looks for an existing object first, so returning to a scene that holds this script
		// reuses the persistent background instead of creating a second one.
		this._background			= GameObject.Find("Background");
		if (this._background == null)
		{
			this._background			= (GameObject)Instantiate(this.BackgroundPrefab, this.BackgroundPrefab.transform.position, this.BackgroundPrefab.transform.rotation);
			// The name must match the Find above, or later scenes would not find this copy.
			this._background.name		= "Background";
		}
		
		DontDestroyOnLoad(this._background);
	}
	
	public void Start()
	{
		iPhoneKeyboard.autorotateToPortrait				= false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown	= false;
		iPhoneKeyboard.autorotateToLandscapeLeft		= false;
		iPhoneKeyboard.autorotateToLandscapeRight		= false;
	}
	
	/// <summary>
	/// Only the two landscape device readings change the screen, so portrait, face-up and unknown
	/// readings keep the current orientation.
	/// </summary>
	public void FixedUpdate () 
	{
		if (DeviceOrientation.LandscapeLeft == Input.deviceOrientation && Screen.orientation != ScreenOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		if (DeviceOrientation.LandscapeRight == Input.deviceOrientation && Screen.orientation != ScreenOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}
}
