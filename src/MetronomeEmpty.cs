/*
 * Runs the same sample-based beat detection without audio. A private counter, advanced each
 * FixedUpdate from deltaTime, takes the place of the clip position. Play enables the component and
 * rewinds the counter to before zero so notes get a count-in. _sampleOffset stays zero, so
 * currentSample equals the counter.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class MetronomeEmpty : Metronome {
	private int _lastDeltaSamples;
	private int _lastBeat;
	private int _sampleOffset;
	private bool _isPaused;

	private int _timeSamples = 0;
	private int _samplesPerFrame = 200;

	public override void Awake() {
			base.Awake();
			enabled = false;
	}
	
	public override void StartMetronome()
	{
		_isPaused = false;
		base.StartMetronome();
		_sampleOffset = 0;
	}
	
	public override void StopMetronome()
	{
		_isPaused = true;
		base.StopMetronome();
	}
	
	public virtual void Play()
	{
		enabled = true;
		// With 5512 samples per sixteenth and 12 per measure, the count-in starts at -(66144 +
		// 33072) = -99216.
		_timeSamples = -samplesPerMeasure - 6*samplesPerSixteenth;
	}
	
	public override void FixedUpdate() {
		var samplesPerUpdate = Time.deltaTime*1000/msPerSample;
		// Truncating each step drops the fractional samples of that frame.
		_timeSamples = (int)(_timeSamples + samplesPerUpdate);
		var sixteenthsTotal = currentSample/samplesPerSixteenth;
		var deltaSamples = Mathf.Abs(currentSample - sixteenthsTotal*samplesPerSixteenth);
		// Fires once per new sixteenth index, using the same rule as MetronomeBgm.
		if(deltaSamples > 0 && deltaSamples < samplesPerSixteenth && _lastBeat != sixteenthsTotal) {
			Beat();
					_lastBeat = sixteenthsTotal;
		}
					
		_lastDeltaSamples = deltaSamples;
	}

	
	public override float GetMeasurePercent(int measure) {
		float startSample = measure*samplesPerMeasure;
		float deltaSample = currentSample - startSample; //Samples since start
		
		return deltaSample/samplesPerMeasure;
	}
	
	public virtual float GetSixteenthPercent(int startSixteenth, int endSixteenth) {
		float startTime = samplesPerSixteenth*startSixteenth;
		float endTime = samplesPerSixteenth*endSixteenth;
		return (currentSample - startTime)/(endTime-startTime);
	}
	
	public virtual int GetSampleDistanceToSixteenth(int sixteenth) {
		var time = sixteenth*samplesPerSixteenth;
		return time - currentSample;
	}
	
	public virtual bool isPaused { get { return _isPaused; } }
	public virtual int currentSample { get { return timeSamples - _sampleOffset; } }
	public virtual int timeSamples { get { return _timeSamples; } }
	public virtual float secondsPerMeasure { get { return secondsPerDownBeat*beatsPerMeasure; }}
}
