/*
 * When the button is active, plays a click sound and opens a share link that reports the current
 * level's last and perfect scores.
 */
using UnityEngine;

[ System.Serializable ]
public class ClickTwitter : HudButton
{
	public ClickTwitter()
	{
	}
	
	public override void OnClick()
	{
		if (this.isActive)
		{
			this.ClickSounds("PlayClick");
			LevelData level	= Levels.GetInstance().currentLevel;
			string url		= "http://twitter.com/intent/tweet?text=I%20performed%20{0}%25%20({1}%25%20perfect)%20on%20%22{2}%22%20in%20%23PulseVolumeOne%20by%20%40ExampleStudio!%20http%3A%2F%2Fstudio.example%2Fpulsev1";
			 			
			// The stored 0–1 fractions become truncated integer percents, so 0.873 becomes 87. A
			// missing key reads as 0.
			int normal = (int)(PlayerPrefs.GetFloat(level.title + "_Last") * 100);
			int perfect = (int)(PlayerPrefs.GetFloat(level.title + "_Perfect") * 100);
			// The placeholders {0}, {1} and {2} take normal, perfect and the URL-escaped title.
			url = string.Format(url, normal, perfect, WWW.EscapeURL(level.title));

			print(url);
			Application.OpenURL(url);
		}
	}
}
