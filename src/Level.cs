using UnityEngine;
using System.Collections;

/// <summary>
/// Carries a level from the board intro to the song's end; sits on the root "Game" object beside
/// MetronomeBgm, with the measures and the HUD below it.
/// </summary>
[System.Serializable]
public class Level : MonoBehaviour {
	public static Level instance;
	public MetronomeBgm metronome;
	public Color primaryColor;
	public Color secondaryColor;
	public GameObject notePrefab;
	public GameParticleEmitter particles;
	
	private LevelData _data;
	// Judged notes, indexed by HIT_TYPE.
	private int[] _hits = new int[3];
	
	public virtual void Awake () {
		instance = this;
		metronome = (MetronomeBgm)GetComponent("MetronomeBgm");
		_data = Levels.GetInstance().currentLevel;
		primaryColor = _data.color_1;
		secondaryColor = _data.color_2;
	}
	
	public virtual void Start () {
		Board board = Board.GetInstance();
		board.StartCoroutine(board.DoIntro());
	}
	
	/// <summary>
	/// Sent up by Board.DoIntro; runs until the song's last measure has played.
	/// </summary>
	public virtual IEnumerator StartLevel () {
		metronome.StartMetronome();
		metronome.PlayMeasure(-1);
		BroadcastMessage("OnLevelStart", SendMessageOptions.DontRequireReceiver);
		Tracking.LevelStart(_data);
		BroadcastMessage("SetArtistName", _data.artistName, SendMessageOptions.DontRequireReceiver);
		
		int total = metronome.totalMeasures;
		// A spawner's window opens four sixteenths per ring gap before its beat, so each measure's
		// spawners start a whole measure before the earliest window.
		int lead = (Board.GetInstance().ringCount - 1)*4/metronome.sixteenthsPerMeasure + 1;
		int next = 0;
		while(metronome.timeSamples < total*metronome.samplesPerMeasure) {
			// Waiting first lets every spawner run Start before its Animate.
			yield return null;
			while(next < total && metronome.GetMeasurePercent(next - lead) >= 0)
				BroadcastMessage("PlayAll", next++, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("SetProgressPercent", metronome.GetMeasurePercent(0)/total, SendMessageOptions.DontRequireReceiver);
		}
		
		float judged = Mathf.Max(1, _hits[0] + _hits[1] + _hits[2]);
		float hit = (_hits[(int)HIT_TYPE.NICE] + _hits[(int)HIT_TYPE.PERFECT])/judged;
		float perfect = _hits[(int)HIT_TYPE.PERFECT]/judged;
		PlayerPrefs.SetFloat(_data.title + "_Last", hit);
		PlayerPrefs.SetFloat(_data.title + "_Perfect", perfect);
		Tracking.LevelScore(_data, hit, perfect);
		Tracking.LevelComplete(_data);
		SendLevelComplete();
		Application.LoadLevel("LevelSelect");
	}
	
	public virtual void SpawnNote (NoteSpawner spawner) {
		GameObject go = (GameObject)Instantiate(notePrefab);
		go.transform.parent = spawner.transform.parent;
		((Note)go.GetComponent(typeof(Note))).Init(spawner);
	}
	
	public virtual void Update () {
		if(Input.GetButtonDown("Fire1"))
			_hitAt(Input.mousePosition);
		foreach(Touch touch in Input.touches)
			if(touch.phase == TouchPhase.Began)
				_hitAt(touch.position);
	}
	
	private void _hitAt (Vector3 point) {
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit, 10000))
			hit.collider.gameObject.SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void NoteHit (Note note) {
		Vector3 pos = note.transform.position;
		int count = ++_hits[(int)note.hitType];
		particles.AssignColors(primaryColor, secondaryColor);
		if(note.hitType != HIT_TYPE.MISS) {
			particles.NormalEffect(pos);
			if(note.hitType == HIT_TYPE.PERFECT) {
				particles.PerfectEffect(pos);
				BroadcastMessage("Flash", SendMessageOptions.DontRequireReceiver);
			}
		}
		else {
			particles.MissEffect(pos);
			// The effect removes itself after one glitch, so each miss bends the music with a new one.
			((MusicGlitchEffect)gameObject.AddComponent(typeof(MusicGlitchEffect))).Glitch();
			SfxManager.instance.PlaySound("NoteMiss");
		}
		BroadcastMessage("SetType", note.hitType.ToString(), SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("SetNum", count, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("SetVisible", true, SendMessageOptions.DontRequireReceiver);
		Destroy(note.gameObject);
	}
	
	/// <summary>
	/// Sent up by StopButton; the board fades on this before the scene changes.
	/// </summary>
	public virtual void SendLevelComplete () {
		BroadcastMessage("OnLevelComplete", SendMessageOptions.DontRequireReceiver);
	}
}
