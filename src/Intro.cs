/*
 * Runs the intro scene as a metronome-driven timeable. Start finds the board, registers with the
 * metronome, starts the board's intro coroutine and fades in the logo, and StartLevel begins the
 * metronome and emits the first pulse. Each downbeat is routed to a measure or beat handler, and a
 * new pulse is spawned when the cursor reaches a fixed point in the measure. When the starting
 * note reports a hit, NoteHit plays feedback, unregisters, fades out and, through iTween's
 * oncomplete callback, loads the level select scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Intro:Timeable
{
    public GameObject PulsePrefab;
    
    public GameObject pulseLogo;
    
    public Color primaryColor;
    
    public Color secondaryColor;
    private MetronomeEmpty _metronome;
    private Board _board;
    private int _currentMeasure;
    
    private int _currentBeat=0;
    
    public AsyncOperation async;
    
    private GameObject _pulseContainer;
    private GameParticleEmitter _particleEmitter;
    
    public override void Start(  ) {
        GameObject boardObject = GameObject.Find("Board");
        _board = (Board)boardObject.GetComponent(typeof(Board));
        _metronome = (MetronomeEmpty)gameObject.GetComponent(typeof(MetronomeEmpty));
        
        _pulseContainer = new GameObject("Pulses");
        _pulseContainer.transform.parent = gameObject.transform;

        _particleEmitter=(GameParticleEmitter)GetComponent(typeof(GameParticleEmitter));

        // Starts at -1 so the first measure start increments it to 0.
        _currentMeasure=-1;
        _currentBeat=0;
        _metronome.Register(this);
        
        _board.StartCoroutine(_board.DoIntro());

        // The logo starts fully transparent and fades to opaque over one second after a one-second
        // delay.
        pulseLogo.renderer.material.SetColor("_Color", new Color(1,1,1,0));
        iTween.FadeTo(pulseLogo, new Hashtable(){{"alpha", 1.0f}, {"time", 1}, {"delay", 1}});

    }
    
    public override void StartLevel () {        
        _metronome.StartMetronome();
        _metronome.Play();
        DoPulse();
    }
    
    public override void DownBeat (  ) {
        // Cursor 0 is the first sixteenth of a measure.
        if(_metronome.cursor==0){
            onMeasureStart();
        }else{
            onBeatStart();
        }
    }

  
    public override void onMeasureStart(  ) {
        _currentMeasure++;
        _currentBeat = 0;
        this.onBeatStart();
    }
    public override void onBeatStart (  ) {
        // A pulse fires when the cursor is eight sixteenths short of the measure length; with 16
        // per measure, that is cursor 8.
        if(_metronome.cursor==_metronome.sixteenthsPerMeasure-8){
            DoPulse();
        }
    }
    public override void DoPulse(  ) {
        GameObject pulse = (GameObject)Object.Instantiate(PulsePrefab, PulsePrefab.transform.position, PulsePrefab.transform.rotation);
        Pulse p = (Pulse)pulse.GetComponent("Pulse");
        p.name = "Pulse";
        p.transform.parent = _pulseContainer.transform;
        p.measure = _currentMeasure;
        p.metronome = _metronome;
        p.board = _board;
        p.SetColors(primaryColor, secondaryColor);
        p.DoPulse();
    }
    
     // INTRO/////////
    public override IEnumerator NoteHit (StartingNote note) {
		Vector3 pos = note.transform.position;



        
        if(note.hitType!=HIT_TYPE.MISS){
            _particleEmitter.AssignColors(primaryColor, secondaryColor);
			_particleEmitter.NormalEffect(pos);
			if(note.hitType == HIT_TYPE.PERFECT) _particleEmitter.PerfectEffect(pos);
            SfxManager.instance.PlaySound("MenuClick");

			
		} else {
            _particleEmitter.MissEffect(pos);
            SfxManager.instance.PlaySound("NoteMiss");
		}
		
        Object.Destroy(note.gameObject);
        Object.DontDestroyOnLoad(this);
        // Unregistering stops further downbeats from reaching this object once the note is
        // resolved.
        _metronome.Unregister(this);
        
        FadeOut();
      
        BroadcastMessage("OnLevelComplete" ,1);
        // Nothing is yielded, so a caller running this as a coroutine finishes at once.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

    public virtual void FadeOut () {
        // After the one-second fade to alpha 0, iTween calls LoadLevelSelect on this object.
        iTween.FadeTo(gameObject, new Hashtable(){{"alpha", 0f}, {"time", 1}, {"oncomplete", "LoadLevelSelect"}});
    }
    public virtual void Destroy(){
        Object.Destroy(gameObject);
	}

    
    /// <summary>
    /// Destroys this object, then loads the level select scene asynchronously, waits for it, and
    /// waits another 0.3 seconds.
    /// </summary>
    public virtual IEnumerator  LoadLevelSelect (){
        Destroy();
        string sceneToLoad = Levels.GetInstance().currentLevel.sceneToLoad;
        async = Application.LoadLevelAsync("LevelSelect");

        yield return async;

        yield return new WaitForSeconds(.3f);
        
    }
    
    public virtual int currentMeasure{
        get{
            return _currentMeasure;
        }
    }
   

}
