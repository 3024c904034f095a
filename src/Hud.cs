/*
 * Drives the pause menu. Start finds the Game component on the scene object named Game. Showing or
 * hiding the menu flips the three button components' isActive flags, toggles the pause button, and
 * pauses or resumes the game.
 */
using UnityEngine;

[System.Serializable]
public class Hud : MonoBehaviour {
    public GameObject pauseMenu;
    public GameObject pauseButton;
    public GameObject playButton;
    public GameObject restartButton;
    public GameObject stopButton;
    public GameObject artistName;

    private Game _game;

    public virtual void Start(){
        GameObject go = GameObject.Find("Game");
        _game = (Game)go.GetComponent("Game");
    }
    
	public virtual void ShowPauseMenu(){
        // Does nothing until Start has found a Game component.
        if(!_game){ return; }
	    var playBtn = (PlayButton)playButton.GetComponent("PlayButton");
	    playBtn.isActive = true;
	    var restBtn = (RestartButton)restartButton.GetComponent("RestartButton");
	    restBtn.isActive = true;
	    var stopBtn = (StopButton)stopButton.GetComponent("StopButton");
	    stopBtn.isActive = true;
	    pauseMenu.active = true;
	    pauseButton.active = false;
	    
	    var pauseComp = (PauseMenu)pauseMenu.GetComponent("PauseMenu");
	    pauseComp.Show();
	    _game.Pause();
	    // Sends fadeIn to every component on this object and its children.
	    BroadcastMessage("fadeIn");
	}
	
	public virtual void HidePauseMenu(){
        if(!_game){ return; }
	    var playBtn = (PlayButton)playButton.GetComponent("PlayButton");
	    playBtn.isActive = false;
	    var restBtn = (RestartButton)restartButton.GetComponent("RestartButton");
	    restBtn.isActive = false;
	    var stopBtn = (StopButton)stopButton.GetComponent("StopButton");
	    stopBtn.isActive = false;
	    
	    var pause = (PauseMenu)pauseMenu.GetComponent("PauseMenu");
	    pause.Hide();
	    pauseButton.active = true;
	    
	    _game.Play();
	}
	
	public virtual void SetArtistName(string name){
	    artistName.active = true;
	    artistName.SendMessage("SetArtistName", name);
	}
	
	public virtual void OnApplicationPause(bool pause){
	    // Every application pause notification opens the menu, whatever the value of pause.
	    ShowPauseMenu();
	}
	
}
