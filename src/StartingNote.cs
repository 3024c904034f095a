/*
 * A tappable note that circles a board ring during the intro and grades the tap against the
 * metronome. Start wires it to the parent Intro and metronome, attaches a trail, copies colours
 * into shared materials and grows the note from a tiny scale. Each frame, Update eases its alpha
 * toward a goal set by its distance to the target sixteenth, moves it along the ring and raycasts
 * from the pointer to detect a touch, while LateUpdate refreshes that distance. OnHit grades the
 * touch as perfect, nice or miss and sends NoteHit up to the Intro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StartingNote:MonoBehaviour
{
	
    public int startingRingIndex;
    
    public float angleUpdateSpeed;
    
    private Board _board;
    
    private Intro _intro;
    
    private MetronomeEmpty _metronome;
    private float _angle;
    
    private float _SampleTimeRangePerfect;
    
    private float _SampleTimeRange;
    
    public int sampleDistance;
    
    public HIT_TYPE hitType;
    
    public float growTime=0f;
    
    public float waitTime=0f;
    
    private float _growTime;
    
    private Vector3 _startScale;
    
    public Vector3 maxScale;
    
    public float p;
    
    private float _currentNoteAlpha;
    
    private GameObject _trail;
    
    private TrailRenderer _tr;
    
    public IEnumerator  Start ()
    {
        _board = Board.GetInstance();
        // The parent must carry both the Intro and MetronomeEmpty components.
        _intro = (Intro)transform.parent.GetComponent(typeof(Intro));
        _metronome = (MetronomeEmpty)transform.parent.GetComponent(typeof(MetronomeEmpty));
        
        _trail = (GameObject)Instantiate(_board.TrailPrefab, transform.position, _board.TrailPrefab.transform.rotation);
        _trail.transform.parent = transform;
        Vector3 _trailPos = _trail.transform.position;
        // Only the trail's z is overridden, to -4; its x and y follow the note.
        _trailPos.z = -4;
        _trail.transform.position = _trailPos;
        _tr = (TrailRenderer)_trail.GetComponent(typeof(TrailRenderer));
        
        // These are shared materials, so every renderer that uses them changes too.
        renderer.sharedMaterial.SetColor("_Color",_intro.primaryColor);
        renderer.sharedMaterial.SetColor("_SecondColor",_intro.secondaryColor);
        renderer.sharedMaterial.SetFloat("_Amount",1);
        GameObject gray = GameObject.Find("Gray");
        // Gray copies colour, radius and amount from the first ring's material, and queue 3500
        // draws it after Unity's default transparent queue of 3000.
        Material templateMat = Board.GetInstance().rings[0].renderer.material;
        gray.renderer.sharedMaterial.SetColor("_Color",templateMat.GetColor("_Color"));
        gray.renderer.sharedMaterial.SetColor("_SecondColor",templateMat.GetColor("_SecondColor"));
        gray.renderer.sharedMaterial.SetFloat("_Radius",templateMat.GetFloat("_Radius"));
        gray.renderer.sharedMaterial.SetFloat("_Amount",templateMat.GetFloat("_Amount"));
        gray.renderer.sharedMaterial.renderQueue=3500;

        // The perfect window is half a sixteenth either side and the nice window is two
        // sixteenths; with 1000 samples per sixteenth, that gives 500 and 2000.
        _SampleTimeRangePerfect = _metronome.samplesPerSixteenth/2;
        _SampleTimeRange = _metronome.samplesPerSixteenth*2;
        _startScale = transform.localScale;
        transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        // One Update runs right away so the note's position and alpha are set before the grow
        // animation starts.
        this.Update();
        yield return StartCoroutine(IntroAnimation());
    }
    
    public virtual void Update () {
        float goalAlpha = 0;
        // The fade-in goal applies only while position is between 0 and 0.2; for example, 0.05
        // aims at alpha 0.75. Outside that range the goal is 0.
        if(position<0.2f&&position>0){
            goalAlpha = 1-(position/0.2f);
        }
        // Each frame closes 9 percent of the remaining gap, so the easing is counted in frames,
        // not seconds.
        float difference = (goalAlpha-_currentNoteAlpha)*0.09f;
        _currentNoteAlpha += difference;
        renderer.sharedMaterial.SetFloat("_Alpha",_currentNoteAlpha);
        renderer.sharedMaterial.renderQueue = 10000;
            
        // The same startingRingIndex*4 offset is used as the timing target in LateUpdate.
        float ringRadius = _board.GetRadiusAtIndex(startingRingIndex*4);
        float newX = Mathf.Cos(_angle)*ringRadius ;
        float newY = Mathf.Sin(_angle)*ringRadius;
        transform.position = new Vector3(newX,newY,transform.position.z);
        // The angle, in radians, advances by angleUpdateSpeed every frame.
        _angle += angleUpdateSpeed;
        
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        
        // OnHit starts when the first collider within 100 units along the ray from the pointer is
        // this note's.
        if (Physics.Raycast (ray,out hit, 100)){
            if(hit.collider==gameObject.collider){
                StartCoroutine(OnHit());
            }
        }
        
    }
    
    public virtual IEnumerator  IntroAnimation (){
        
        
        // Lerp clamps its factor, so the note holds at scale 0.1 during waitTime and then grows
        // over growTime. For example, with wait 1 and grow 2, it is halfway at 2 seconds.
        while(_growTime-waitTime<=growTime)
        {
            transform.localScale = Vector3.Lerp(new Vector3(.1f,.1f,.1f),_startScale,(_growTime-waitTime)/growTime);
            if(_tr){
            // The trail width is ten times the note's x scale.
            _tr.startWidth = transform.localScale.x*10;
            }
            _growTime+=Time.deltaTime;
            yield return null;
        }
    }
    
    /// <summary>
    /// Reapplies AnimationOut every frame without end.
    /// </summary>
    public virtual IEnumerator  ScaleNote (){
        while(true)
        {
            AnimationOut();
            yield return null;
        }
    }

    public virtual void AnimationOut () {
        
        // Position 1 gives _startScale and 0 gives maxScale, and negative positions clamp to
        // maxScale.
        float scalePosition = 1-position;
        transform.localScale = Vector3.Lerp(_startScale,maxScale,scalePosition);
        
    }
    
    public virtual void LateUpdate () {
        if(!renderer.enabled) return;
        // The target is the ring offset plus whole measures. For example, ring 2 in measure 3 with
        // 16 per measure gives 8 + 32 = 40. Nothing is refreshed while the renderer is disabled.
        sampleDistance = _metronome.GetSampleDistanceToSixteenth(startingRingIndex*4+(_intro.currentMeasure-1) * _metronome.sixteenthsPerMeasure);
    }
    
    public virtual IEnumerator  OnHit (){
        Object.Destroy(_trail);
        // The one-frame yield lets LateUpdate refresh sampleDistance before the grade is taken.
        yield return null;
        // Early and late taps are graded alike by absolute distance.
        float checkDistance = Mathf.Abs(sampleDistance);
        if(checkDistance<=_SampleTimeRangePerfect){
            hitType = HIT_TYPE.PERFECT;
            SendMessageUpwards("NoteHit" ,this);
        } else if(checkDistance<=_SampleTimeRange)
        {
            hitType=HIT_TYPE.NICE;
            SendMessageUpwards("NoteHit" , this);
        }else{
            hitType = HIT_TYPE.MISS;
            SendMessageUpwards("NoteHit", this);
               
        }
        
    }
    
    public virtual float position{
        get{
            // Sample distance as a fraction of a measure, also stored in p; 11025 samples out of
            // 44100 gives 0.25.
            p = (float)sampleDistance/_metronome.samplesPerMeasure;
            return p;
        }
    }
    
    
}
