/*
 * Drives beats from the playback position of a background clip instead of accumulated time. While
 * fakeSamples is negative, timeSamples reports that counter instead of the AudioSource position.
 * PlayFake advances the counter as a count-in before audio starts. currentSample subtracts the
 * offset set in StartMetronome, and the percent and distance helpers all measure from it.
 * FixedUpdate fires Beat once for each new sixteenth index.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode()]
public class MetronomeBgm : Metronome {
	private int _deltaSamples;
	private int _lastDeltaSamples;
	private int _lastBeat;
	private int _sampleOffset;
	[SerializeField]
	private AudioSource _audioSource;
	[SerializeField]
	private AudioClip _bgm;
	private bool _isPaused;

	/// <summary>
	/// The negative start keeps timeSamples on the counter and keeps Pause and Play away from the
	/// AudioSource until playFromCurrent or PlayFake reaches zero.
	/// </summary>
	private int fakeSamples = -200000;
	private int _samplesPerFrame = 200;

	public override void Awake() {
			base.Awake();
			_audioSource = (AudioSource)gameObject.GetComponent("AudioSource");
			_audioSource.playOnAwake = false;
			_audioSource.clip = bgm;
			_audioSource.panLevel = 0;
	}

	/// <summary>
	/// Only true has an effect: timeSamples switches to the real clip position.
	/// </summary>
	public virtual bool playFromCurrent {
		set {
			if(value) fakeSamples = 0;
		}
	}
	
	public override void StartMetronome()
	{
		if(!bgm)
			throw new System.Exception("No BGM set on MetronomeBgm");
		
		_audioSource.Play();
		_isPaused = false;
		base.StartMetronome();
		// Set after the base call, so currentSample runs one sixteenth behind the clip position.
		_sampleOffset = samplesPerSixteenth;
	}
	
	public override void StopMetronome()
	{
		// Only the audio stops; the component stays enabled and FixedUpdate keeps reading
		// positions.
		_audioSource.Stop();
	}
	
	public virtual void Pause()
	{
		// During the count-in no audio is playing, so only the flag changes, which freezes
		// PlayFake's counter.
		if(fakeSamples >= 0)
			_audioSource.Pause();
		_isPaused = true;
	}
	
	public virtual void Play()
	{
		if(fakeSamples >= 0)
			_audioSource.Play();
		_isPaused = false;
	}

	public virtual IEnumerator PlayFake() {
		// The count-in is one measure plus two sixteenths. With 5512 samples per sixteenth and 12
		// sixteenths per measure, that is -(66144 + 11024) = -77168.
		fakeSamples = -samplesPerMeasure - 2*samplesPerSixteenth;
		while(fakeSamples < 0) {
			float samplesPerUpdate = Time.deltaTime*1000/msPerSample;
			if(!isPaused)
				fakeSamples = (int)(fakeSamples + samplesPerUpdate);
			yield return null;
		}
		// Once the counter is zero or above, timeSamples reads the audio again and playback
		// begins.
		Play();
	}
	
	public virtual void PlayMeasure(int measure) {
		// Anything below 0 becomes -1, which means count-in. With no clip, totalMeasures is 0, so
		// every call takes the count-in branch.
		measure = Mathf.Clamp(measure, -1, totalMeasures-1);
		if(measure >= 0) {
			_audioSource.timeSamples = measure * samplesPerMeasure;
			Play();
		}
		else {
			StopMetronome();
			StartCoroutine(PlayFake());			
		}
	}
	
	public override void FixedUpdate() {
		// Integer division gives the current sixteenth index, and deltaSamples is how far
		// currentSample lies past that boundary. A beat fires once per new index, but not on a
		// sample exactly at the boundary.
		var sixteenthsTotal = currentSample/samplesPerSixteenth;
		var deltaSamples = Mathf.Abs(currentSample - sixteenthsTotal*samplesPerSixteenth);
		if(deltaSamples > 0 && deltaSamples < samplesPerSixteenth && _lastBeat != sixteenthsTotal) {
			Beat();
					_lastBeat = sixteenthsTotal;
		}
					
		_lastDeltaSamples = deltaSamples;
	}
	
	public override float GetMeasurePercent(int measure) {
		// For measure 2 with 66144 samples per measure and currentSample 165360, the result is
		// (165360 - 132288) / 66144 = 0.5.
		float startSample = measure*samplesPerMeasure;
		float deltaSample = currentSample - startSample; //Samples since start
		
		return deltaSample/samplesPerMeasure;
	}
	
	public virtual float GetSixteenthPercent(int startSixteenth, int endSixteenth) {
		float startTime = samplesPerSixteenth*startSixteenth;
		float endTime = samplesPerSixteenth*endSixteenth;
		// Gives 0 at the start sixteenth and 1 at the end, with values below 0 before the start
		// and above 1 after the end.
		return (currentSample - startTime)/(endTime-startTime);
	}
	
	public virtual int GetSampleDistanceToSixteenth(int sixteenth) {
		var time = sixteenth*samplesPerSixteenth;
		// Positive while the sixteenth is still ahead, negative once it has passed.
		return time - currentSample;
	}
	
	public virtual bool isPaused { get { return _isPaused; } }
	public virtual int currentSample { get { return timeSamples - _sampleOffset; } }
	public virtual int timeSamples { get { 
		return fakeSamples >= 0 ? audio.timeSamples : fakeSamples; 
	} }
	public virtual float secondsPerMeasure { get { return secondsPerDownBeat*beatsPerMeasure; }}
	/// <summary>
	/// Counts whole measures in the clip, truncated, or 0 when no clip is set.
	/// </summary>
	public virtual int totalMeasures { get { return bgm ? bgm.samples/samplesPerSixteenth/sixteenthsPerMeasure : 0; }}
	public virtual AudioClip bgm { get { return _bgm; } set {
		_bgm = value;
		_audioSource.clip = _bgm;
	}}
}
