/*
 * Counts time in sixteenth notes and calls DownBeat on every registered Timeable once per quarter
 * note. Setting bpm or beatsPerMeasure recomputes the sixteenth length in milliseconds and in
 * samples. Awake pushes the serialized values through those setters and then disables the
 * component, so nothing ticks until StartMetronome enables it. Timeables are stored untyped and
 * cast only when dispatched, so each registered object must be a Timeable.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class Metronome : MonoBehaviour {
	private int _beatUnit = 4; //For now, we're just using quarter notes.
	private int _sixteenthsPerMeasure = 12; //Total sixteenths per measure
	
	[SerializeField]
	private int _beatsPerMeasure = 3; //Measures are broken up into Downbeat/2/3/4/5.../Downbeat
	private int _samplesPerSixteenth;
	private float _msPerSixteenth;
	
	[SerializeField]
	private float _bpm = 120; //Beats per minute

	private int _cursor;
	private float _time;
	private AudioSource _tickSource;
	private UnityScript.Lang.Array _timeables;
	private float _msPerSample = 0.022675738f;
	
	public virtual void Awake() {
		// Going through the setters clamps the values and fills _msPerSixteenth and
		// _samplesPerSixteenth, which would otherwise stay zero.
		bpm = _bpm;
		beatsPerMeasure = _beatsPerMeasure;
		enabled = false;
						
		_timeables = new UnityScript.Lang.Array();
	}
	
	public virtual void StartMetronome()
	{
		_time = 0;
		enabled = true;
	}
	
	public virtual void StopMetronome()
	{
		enabled = false;
	}
	
	public virtual void FixedUpdate() {
		// Converts seconds to milliseconds. The loop keeps the remainder and can emit several
		// beats in one step. With 125 ms sixteenths and 20 ms steps, the seventh step reaches 140,
		// fires Beat and carries 15.
		_time += Time.deltaTime*1000;
		while(_time > _msPerSixteenth) {
			_time -= _msPerSixteenth;
			Beat();
		}
	}
	
	public virtual void DownBeat()
	{
		Timeable timeable;
		for(var i=0; i<_timeables.length; ++i)
		{
			timeable = (Timeable)_timeables[i];
			timeable.DownBeat();
		}
	}
	
	public virtual void Beat()
	{	
		// With 12 sixteenths per measure, the cursor hits 0, 4 and 8, giving three DownBeat calls
		// per measure.
		if(_cursor%4 == 0)	//Only concerned with quarter-notes for now, so beats are always in groups of four.
			DownBeat();
		
		if(++_cursor >= _sixteenthsPerMeasure)
			_cursor = 0;
	}
	
	public virtual void Register(object timeable)
	{
		_timeables.push(timeable);
	}
	
	public virtual void Unregister(object timeable)
	{	
		var i = _timeables.length;
		// Walking backwards keeps splice from shifting entries not yet visited, and every matching
		// entry is removed, duplicates included.
		while(--i >= 0)
			if(object.Equals(_timeables[i], timeable))
				_timeables.splice(i, 1);
	}

	public virtual float GetMeasurePercent(int measure) { return 0; }
	
	public virtual int cursor { get { return _cursor; }}
	public virtual float bpm { get { return _bpm; } set { _bpm = value; if(_bpm < 1) _bpm = 1; _recalculateBpm(); } }
	public virtual int beatUnit { get { return _beatUnit; }}
	/// <summary>
	/// Values below 1 become 1. Sixteenths per measure is beats times beatUnit, so 3 beats gives
	/// 12.
	/// </summary>
	public virtual int beatsPerMeasure { get { return _beatsPerMeasure; } set { if(value < 1) value = 1; _beatsPerMeasure = value; _sixteenthsPerMeasure = _beatsPerMeasure*_beatUnit; _recalculateBpm(); }}
	public virtual float tempo { get { return _msPerSixteenth; } }
	public virtual int samplesPerSixteenth { get { return _samplesPerSixteenth; } }
	public virtual int sixteenthsPerMeasure { get { return _sixteenthsPerMeasure; } }
	public virtual int samplesPerMeasure { get { return _sixteenthsPerMeasure*_samplesPerSixteenth; } }
	/// <summary>
	/// Four sixteenths in seconds, for example 125 ms gives 0.5 s.
	/// </summary>
	public virtual float secondsPerDownBeat { get {return _msPerSixteenth*4/1000;}}   
	public virtual float msPerSample { get { return _msPerSample; }}

	private void _recalculateBpm()
	{
		// E.g. 120 bpm with 3 beats gives 40 measures per minute, so 1.5 seconds per measure,
		// 1500 ms, and 1500/12 = 125 ms per sixteenth.
		float measuresPerMinute = _bpm / beatsPerMeasure;

		float secondsPerMeasure = 60/measuresPerMinute;
		
		float msPerMeasure = 1000*secondsPerMeasure;

		_msPerSixteenth = msPerMeasure/_sixteenthsPerMeasure;
		// The cast truncates, so 125 ms divided by _msPerSample (about 5512.5) becomes 5512
		// samples.
		_samplesPerSixteenth = (int)(_msPerSixteenth/_msPerSample);
	}
}
