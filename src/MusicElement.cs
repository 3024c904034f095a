/*
 * Base for elements placed inside a measure. Start reads the parent Measure's id, Level.instance
 * and its MetronomeBgm, then sets _awake so subclasses can tell those references are ready. The
 * remaining members are no-ops or zero defaults.
 */
using UnityEngine;
using System.Collections;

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
		// The parent must carry a Measure component.
		var measureComponent = (Measure)transform.parent.GetComponent("Measure");
		measure = measureComponent.id;
		level = Level.instance;
		metronome = (MetronomeBgm)level.GetComponent("MetronomeBgm");
		_awake = true;
	}
	
	/// <summary>
	/// Always returns Board.GetInstance(); the serialized _board is not read here.
	/// </summary>
	public virtual Board board { get { return Board.GetInstance(); } }
	
	// Overridden by NoteSpawner and NoteSlider; the base does nothing.
	public virtual void Awake () {}
	public virtual void Initialize () {}
	public virtual void Update () {}
	public virtual void OnDrawGizmos () {}
	public virtual IEnumerator Animate () { yield break; }
	public virtual void UpdatePositions () {}
	public virtual float position { get { return 0; } }
	public virtual float radius { get { return 0; } }
	public virtual float curvature { get { return 0; } set {} }
	public virtual float angleStart { get { return 0; } set {} }
	public virtual float angleEnd { get { return 0; } set {} }
	public virtual Vector3 positionStart { get { return Vector3.zero; } }
	public virtual Vector3 positionEnd { get { return Vector3.zero; } }
	public virtual Vector3 positionCenter { get { return Vector3.zero; } }
}
