/*
 * A note moves along an arc, timed by the metronome's sample position. Its window runs from
 * (ringCount - 1) × 4 sixteenths before its target sixteenth up to the target, and position is the
 * fraction of that window. Animate waits until position reaches 0, moves the note between the two
 * angles while scaling it, keeps expanding past 1, and then records a miss. LateUpdate switches to
 * the shared active material near the target, and OnHit grades the timing. A note is scored only
 * while its collider exists.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Note : MusicElement {
	
	Vector2 maxScale = new Vector2(20,20);
	public static Material startMaterial;
	public static Material activeMaterial;
	
	public int sampleDistance;
	
	public float startingAngle;
	public float endingAngle;
	public float radius;
	public NOTE_DIRECTION direction = NOTE_DIRECTION.CW;
	public HIT_TYPE hitType;
	public TrailRenderer trail;
	public Material noteActiveMaterial;
	
	//Managed Variables
	Quad _quad;
	Vector2 _neutralScale;
	float _endSixteenth;
	float _startSixteenth;
	float _totalSixteenths;
	float _beatLength;
	float _expandAnimationStart;
	float _noteAnimationEnd;
	bool  _noteActive;
	float _noteZ = -40;
	
	//Timing Window
	private float _SampleTimeRangePerfect;
	private float _SampleTimeRange;
	private float _scalarSixteenthLength;
	
	private bool _autoPlay;
	private float _autoPlayRange;
	
	public static bool first = true;
	public virtual void Init(NoteSpawner spawner) {
		direction = spawner.direction;
		beat = spawner.beat;
		startingAngle = spawner.startingAngle;
		endingAngle = spawner.endingAngle;
		
		// Before Start has run, Init only copies the spawner's fields, and Start performs the
		// setup later. Afterwards, Init reruns setup and starts a new animation.
		if(_awake) {
			InitNote();
			InitNoteMaterials();
			InitNoteTiming();
			InitNoteScale();
			StartCoroutine(Animate());
		}

	}	
	public override void Start () {
		radius = 95;
		// Fetched before setup because InitNoteScale writes to _quad.
		_quad = (Quad)GetComponent(typeof(Quad));
		base.Start();
		InitNote();
		InitNoteMaterials();
		InitNoteTiming();
		InitNoteScale();
		StartCoroutine(Animate());
	}
	
	public virtual void InitNote() {
		var measureComponent = (Measure)transform.parent.GetComponent("Measure");
		measure = measureComponent.id;
		renderer.enabled = false;
		_noteActive = false;
		trail.enabled = false;
		
		// Scoring depends on the collider, so a reused note that lost it gets a new one.
		if(! collider)
			gameObject.AddComponent(typeof(SphereCollider));
	}	
	
	public virtual void InitNoteMaterials() {
		// Static, so only the first note builds the shared materials. Every later note reuses
		// startMaterial, and the color changes apply to the noteActiveMaterial asset itself.
		if(first)
		{
			Material mat = board.rings[0].renderer.material;
			activeMaterial = noteActiveMaterial;
			activeMaterial.SetColor("_Color", level.primaryColor);
			activeMaterial.SetColor("_SecondColor", level.secondaryColor);
			activeMaterial.SetFloat("_Alpha", 1f);
			activeMaterial.renderQueue = 4000;
			renderer.sharedMaterial.SetColor("_Color", mat.GetColor("_Color"));
			renderer.sharedMaterial.SetColor("_SecondColor", mat.GetColor("_SecondColor"));
			renderer.sharedMaterial.SetFloat("_Radius", mat.GetFloat("_Radius"));
			renderer.sharedMaterial.SetFloat("_Amount", mat.GetFloat("_Amount"));
			renderer.sharedMaterial.renderQueue = 4000;
			startMaterial = renderer.sharedMaterial;
			first = false;
		}
		renderer.sharedMaterial = startMaterial;
	}
	
	public virtual void InitNoteTiming() {
		var samplesPerSixteenth = metronome.samplesPerSixteenth;
		// With 5512 samples per sixteenth, a hit within 4134 samples is perfect and within 11024
		// is nice.
		_SampleTimeRangePerfect = samplesPerSixteenth*0.75f;
		_SampleTimeRange = samplesPerSixteenth*2;
		// For measure 2, beat 5, 12 sixteenths per measure and 5 rings, the end is 29 and the
		// start is 13. That gives 16 sixteenths in total, a _beatLength of 0.25 and a scalar of
		// 1/16.
		_endSixteenth = (measure*metronome.sixteenthsPerMeasure + beat);
		_startSixteenth = _endSixteenth - (board.ringCount-1)*4;
		_totalSixteenths = _endSixteenth-_startSixteenth;
		_beatLength = 4f/_totalSixteenths;
		_scalarSixteenthLength = 1/_totalSixteenths;
		// The nice range in window units: 2 sixteenths × 1/16 = 0.125. The expansion therefore
		// starts at 0.75 and ends at 1.125.
		var expand = _SampleTimeRange/samplesPerSixteenth*_scalarSixteenthLength;
		_expandAnimationStart = 1f - _beatLength;
		_noteAnimationEnd = 1f + expand;
		
		_autoPlayRange = _SampleTimeRangePerfect;
		
	}	
	
	public virtual void InitNoteScale() {
		_neutralScale = new Vector2(10, 10);
		_quad.size = Vector2.one;
	}
	
	public virtual IEnumerator Animate() {
		radius = board.GetRadiusAtIndex(beat);
		
		UpdatePosition(startingAngle);
		// These stages are started by name so Reset can stop them with StopCoroutine.
		yield return StartCoroutine("WaitForAnimationStart");
		yield return StartCoroutine("UpdateAngle");
		yield return StartCoroutine("WaitForAnimationEnd");
	}	
	
	public virtual void UpdatePosition(float value) {
		// The angle is in radians, and z stays fixed at _noteZ.
		var x = Mathf.Cos(value)*radius;
		var y = Mathf.Sin(value)*radius;
		transform.position = new Vector3(x, y, _noteZ);
	}
	
	public virtual IEnumerator WaitForAnimationStart() {
		// Position is negative before the start sixteenth, so the note stays hidden until then.
		while(position < 0) 
			yield return null;
			
		UpdatePosition(startingAngle);
		renderer.enabled = true;
		trail.enabled = true;
	}
	
	public virtual IEnumerator UpdateAngle() {
		while(position < 1) {
			UpdatePosition(angle);
			
			// Over the first four sixteenths of the window the note grows from nothing to neutral
			// size. Over the last four it grows toward maxScale.
			if(position <= _beatLength) {
				AnimationIn();
			}
			else if (position > _expandAnimationStart) {
				AnimationOut();
			}
			
			yield return null;
		}
	}
	
	public virtual IEnumerator WaitForAnimationEnd() {
		// Expansion continues past the target until the nice window has fully passed; only then is
		// the note counted missed.
		while(position < _noteAnimationEnd) {
			AnimationOut();
			yield return null;
		}
		
		MissedNote();
	}
	
	public virtual void AnimationIn() {
		// Position 0.125 with _beatLength 0.25 gives half the neutral size, 5 by 5.
		var animationPercent = position/_beatLength;
		_quad.size = _neutralScale*animationPercent;
		trail.startWidth = 10*_quad.size.x;
	}
		
	public virtual void AnimationOut() {
		var animationLength = _noteAnimationEnd - _expandAnimationStart;
		var animationPercent = (position - _expandAnimationStart)/animationLength;
		// Vector3.Lerp clamps its fraction, so the size never passes maxScale.
		_quad.size = (Vector2)Vector3.Lerp(_neutralScale, maxScale, animationPercent);
		trail.startWidth = 10*_quad.size.x;
	}
	
	public virtual void MissedNote() {
		// Only a note that still has its collider reports the miss. Removing the collider
		// afterwards stops any later OnHit or MissedNote from sending NoteHit again.
		if(collider) {
			hitType = HIT_TYPE.MISS;
			SendMessageUpwards("NoteHit", this);
		}
		DestroyImmediate(collider);
	}
	
	public virtual void Reset() {
		// Stops only the three stages that Animate started by name.
		StopCoroutine("WaitForAnimationStart");
		StopCoroutine("UpdateAngle");
		StopCoroutine("WaitForAnimationEnd");
	}
	
	public virtual float position { get {
		return metronome.GetSixteenthPercent((int)_startSixteenth, (int)_endSixteenth);
	}}
	
	public virtual float angle { get {
		// Lerp clamps position, so the angle stays between startingAngle and endingAngle.
		return Mathf.Lerp(startingAngle, endingAngle, position);		
	} }

	//Timing evaluation bits
	public virtual void LateUpdate() {
		if(!renderer.enabled)
			return;
		sampleDistance = metronome.GetSampleDistanceToSixteenth((int)_endSixteenth);
		// Activates within eight sixteenths before the target, and at any time after it, because
		// negative distances also pass.
		if(sampleDistance <= 8*metronome.samplesPerSixteenth) {
			if(! _noteActive) {
				gameObject.tag = "Glowing";
				renderer.sharedMaterial = activeMaterial;
				_noteActive = true;
			}
			
			if(_autoPlay) {
				var time = Mathf.Abs(sampleDistance);
				
				if(time <= _autoPlayRange)
					OnHit();
			}
			
			// Shading is 0 at four sixteenths ahead and 1 at the target, so two sixteenths ahead
			// gives 0.5. Game.gradientAmount scales the blend from cyan to white.
			var shadePercent = Mathf.Clamp(1f-(sampleDistance/(4f*metronome.samplesPerSixteenth)), 0,1);
			SendMessage("SetColor", Color.Lerp(new Color(0,1,1,1), new Color(1,1,1,1), shadePercent*Game.gradientAmount), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void OnHit() {
		// A press while paused is ignored and the collider is kept.
		if(Game.isPaused)
			return;
		if(collider) {	
			var time = Mathf.Abs(sampleDistance);
			
			// Uses the distance from the last LateUpdate. With 5512 samples per sixteenth, 3000 is
			// perfect, 8000 is nice and 12000 is a miss.
			if(time <= _SampleTimeRangePerfect) {
				hitType = HIT_TYPE.PERFECT;
				SendMessageUpwards("NoteHit", this);			
			}
			else if(time <= _SampleTimeRange) {
				hitType = HIT_TYPE.NICE;
				SendMessageUpwards("NoteHit", this);
			}
			else {
				MissedNote();
			}
		}
		DestroyImmediate(collider);
	}
	
}
