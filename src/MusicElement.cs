using UnityEngine;

[System.Serializable]
public class MusicElement : MonoBehaviour {
	public MetronomeBgm metronome;
	public Level level;
	public int measure;
	public int beat;
	
	[SerializeField]
	private Board _board;

	protected bool _awake;
	
	// Use this for initialization
	public virtual void Start () {
		// Requires the parent to carry a Measure; the measure index always comes from it.
		var measureComponent = (Measure)transform.parent.GetComponent("Measure");
		measure = measureComponent.id;
		level = Level.instance;
		metronome = (MetronomeBgm)level.GetComponent("MetronomeBgm");
		// Marks Start as done so later calls can run the full setup right away.
		_awake = true;
	}
	
	public virtual Board board { get { return Board.GetInstance(); } }
}
