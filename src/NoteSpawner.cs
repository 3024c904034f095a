/*
 * Triggers a note spawn once the metronome reaches this element's window. Start turns measure and
 * beat into an end sixteenth and a start sixteenth several rings earlier. position reports
 * metronome progress between the two, and the Animate coroutine waits until that progress is no
 * longer negative before sending SpawnNote up the hierarchy. In the editor it draws an arc between
 * startingAngle and endingAngle on the beat's ring.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NoteSpawner : MusicElement {
    static public bool first = true;
    private Vector2 maxScale = new Vector2(20, 20);
    
    public int sampleDistance; //in sixteenths
    
    public float startingAngle;
    public float endingAngle;
    
    public float radius;
    
    public NOTE_DIRECTION direction = NOTE_DIRECTION.CW;
    public bool dirty;
    
    public bool hidden;
    
    private Vector2 _neutralScale;
    private float _endSixteenth;
    private float _startSixteenth;
    private float _totalSixteenths;
    private float _beatLength;
    private float _expandAnimationStart;
    private float _noteAnimationEnd;
    private float _SampleTimeRangePerfect;
    private float _SampleTimeRange;
    private float _scalarSixteenthLength;
    private bool _autoPlay;
    private float _autoPlayRange;    
    
    override public void Awake(){
        // Replaces any serialized radius at Awake.
        radius = 95;
    }
    
    override public void Start(){
        base.Start();
        // Example: measure 2, 16 sixteenths per measure and beat 4 give an end of 36; with 5 rings
        // the start is 36 - 16 = 20, four sixteenths per ring step.
        _endSixteenth = (measure * metronome.sixteenthsPerMeasure) + beat;
        _startSixteenth = _endSixteenth - ((board.ringCount - 1) * 4);
        _totalSixteenths = (_endSixteenth - _startSixteenth);
    }
    
    override public IEnumerator Animate(){
        // Polls once per frame while the window has not begun.
        while(position < 0){
            yield return null;
        }
        SendMessageUpwards("SpawnNote", this);
    }
    
    override public float position {
        get{ return metronome.GetSixteenthPercent((int)_startSixteenth, (int)_endSixteenth); }
    }
    
    override public void OnDrawGizmos(){
        if(hidden){ return; }
        if(board){
            var startPos = new Vector3(Mathf.Cos(startingAngle), Mathf.Sin(startingAngle), 0);
            var endPos = new Vector3(Mathf.Cos(endingAngle), Mathf.Sin(endingAngle), 0);
            var ray1 = new Ray(Vector3.zero, startPos );
            var ray2 = new Ray(Vector3.zero, endPos );
            var r = board.GetRadiusAtIndex(beat);
            startPos = ray1.GetPoint(r);
            endPos = ray2.GetPoint(r);
            float inc = 0.15f;
            
            Color primaryColor = new Color(0, 0.3f, 0.3f);
            Color secondaryColor = new Color(0, 1, 1);
            
            Gizmos.color = primaryColor;
            Gizmos.DrawSphere(startPos, 25);
            Gizmos.color = secondaryColor;
            Gizmos.DrawSphere(endPos, 40);
            
            var minAngle = startingAngle;
            var maxAngle = endingAngle;
            
            var minPos = startPos;
            var maxPos = endPos;
            
            // Clockwise spawners swap ends, so the loop below walks from endingAngle up to
            // startingAngle.
            if(direction == NOTE_DIRECTION.CW){
	            minAngle = endingAngle;
	            maxAngle = startingAngle;
	            
	            minPos = endPos;
	            maxPos = startPos;
            }
            var previousPos = minPos;
            
            // Steps are 0.15 rad; if minAngle exceeds maxAngle the loop is skipped and only the
            // closing line is drawn. The color set after each line applies to the next one.
            for(float angle = minAngle; angle <= maxAngle; angle += inc){
                var x = Mathf.Cos(angle) * r;
                var y = Mathf.Sin(angle) * r;
                var newPos = new Vector3(x, y, 0);
                Gizmos.DrawLine (previousPos, newPos);
                previousPos = newPos;
                Gizmos.color = Color.Lerp(primaryColor, secondaryColor, Mathf.Abs((angle - minAngle)/(maxAngle - minAngle)));
            }
            // Closes the gap between the last sampled step and the exact end point.
            Gizmos.DrawLine(previousPos, maxPos);
        }
    }
}
