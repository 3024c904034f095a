/*
 * Records a link event, then opens an external web page when clicked.
 */
using UnityEngine;

[System.Serializable]
public class CPButton:HudButton
{
    public override void OnClick () {
        Tracking.Link("GalvaLin");
        Application.OpenURL("http://www.studio.example");
	}
}
