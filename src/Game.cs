using UnityEngine;

/// <summary>
/// Pauses and resumes a level for the HUD; sits on the root "Game" object beside Level.
/// </summary>
[System.Serializable]
public class Game : MonoBehaviour {
	public static bool isPaused;
	// How far a glowing note blends toward white as its beat nears.
	public static float gradientAmount = 1;
	
	public virtual void Awake () {
		// Static, so a level left from the pause menu would otherwise start paused.
		isPaused = false;
	}
	
	/// <summary>
	/// Freezing the metronome freezes the notes too, since they are placed by its samples.
	/// </summary>
	public virtual void Pause () {
		isPaused = true;
		Level.instance.metronome.Pause();
		Board.GetInstance().Pause();
	}
	
	public virtual void Play () {
		isPaused = false;
		Level.instance.metronome.Play();
		Board.GetInstance().Resume();
	}
}
