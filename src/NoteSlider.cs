/*
 * Draws a curved band between two points on a ring board. Setting angleStart or angleEnd places
 * each endpoint on the board ring for beat or beatEnd, and radius is derived from the chord
 * between those points and curvature. Each Update first recomputes the arc center from those
 * values and then rebuilds the mesh. _draw sweeps edge points from the start direction through the
 * middle direction to the end direction, and _redrawMesh lays them out as a triangle strip whose
 * texture u reserves fixed-length end caps.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[System.Serializable]
public class NoteSlider : MusicElement {

    /// <summary>
    /// Acts as the arc's height over its chord in the radius formula; its sign sets the sign of
    /// radius.
    /// </summary>
    [SerializeField]private float _curvature;
    public  int beatEnd;
    [SerializeField]private float _angleStart;
    [SerializeField]private float _angleEnd;
    
    private Vector3 _positionStart;
    private Vector3 _positionEnd;
    private Vector3 _positionCenter;
    
    private NoteSliderSection[] _sections;
    
    /// <summary>
    /// Band width in world units; the inner and outer edges sit 150 to either side of the arc
    /// radius.
    /// </summary>
    private float _thickness = 300;
    private Mesh _mesh;
    
    private MeshFilter _meshFilter;
    
    private int _vertexCount = 30;
    private bool _noteActive = false;
    
    private float _angle;
    private float _length;
    
    /// <summary>
    /// World length at each end that maps onto the cap part of the texture; _textureCapRatio is the
    /// share of u given to each cap.
    /// </summary>
    private float _capSize = 20;
    static public bool first = true;
    private float _textureCapRatio = 0.25f;
    
    public override void Awake(){
        Initialize();
    }
	
    override public void Initialize(){
        _meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        // Destroying the current shared mesh first means the slider always draws into a mesh it
        // created itself.
        DestroyImmediate(_meshFilter.sharedMesh);
        _meshFilter.sharedMesh = new Mesh();
        _mesh = _meshFilter.sharedMesh;
    }
    
    override public void  Start (){

	    // On the first Start the slider switches to its active look: the Glowing tag and a
	    // material from Resources tinted with the level's two colors.
	    if( !_noteActive ){
	        gameObject.tag = "Glowing";
	        renderer.material = (Material) Resources.Load("materials/NoteSliderActive");
	        renderer.material.SetColor("_Color", level.primaryColor);
	        renderer.material.SetColor("_SecondColor", level.secondaryColor);
	        _noteActive = true;
	    }
    }

    override public void Update(){
	    // The center is recomputed before drawing because _draw reads _positionCenter, and the
	    // endpoints or curvature may have changed.
	    _resetCenter();
	    _draw();
    }
    private Vector3 _UpdatePosition(float value, int positionBeat){
        if(board){
            float radius = board.GetRadiusAtIndex(positionBeat);
            float x = Mathf.Cos(value) * radius;
            float y = Mathf.Sin(value) * radius;
            // z is minus the beat minus 10, so beat 4 gives -14; without a board the point falls
            // back to the origin.
            return new Vector3(x, y, 0-beat-10);
        }else{
            return new Vector3();
        }
    }
    
    private float _evaluateAngle(float value){
        float TWOPI = 2*Mathf.PI;
        // Wraps only one step: anything above 2π becomes 0 and anything below 0 becomes 2π, so 7
        // gives 0 and -0.1 gives 2π rather than a true remainder.
        if(value > TWOPI){
            value = 0;
        }else if(value < 0){
            value = TWOPI;
        }
        return value;
    }
    private void _draw(){
	    _sections = new NoteSliderSection[_vertexCount + 1];
	    float r1 = radius - _thickness / 2;
	    float r2 = radius + _thickness / 2;
	    
	    Vector3 tangent;
	    								        
	    var center = _positionCenter;
	    
	    // Unit direction perpendicular to the chord in the XY plane; the sweep below passes
	    // through it at the halfway point.
	    Vector3 t1 = Vector3.Cross(this.positionStart - this.positionEnd, Vector3.forward);
	    t1.Normalize();
	    
	    // The sign of curvature flips n1 and n2, matching the sign of radius, so multiplying by a
	    // negative radius still places edge points on the endpoints' side.
	    Vector3 n1 = Mathf.Sign(curvature) * (this.positionStart - center);
	    n1.Normalize();
	    
	    Vector3 n2 = Mathf.Sign(curvature) * (this.positionEnd - center);
	    n2.Normalize();	
	    
	    // The angle between t1 and n2 is half the arc's sweep, so doubling it gives the whole
	    // sweep; _length is the matching arc length, so 1 rad at radius 500 gives 500.
	    _angle = 2*Mathf.Acos(Vector3.Dot(n2, t1));
	    _length = _angle*this.radius;
	    
	    for(int i = 0; i <= _vertexCount ; ++i){
	        var sect = new NoteSliderSection();
	        float ratio = (float)i / _vertexCount;
	        
	        // The sweep runs from n1 to t1 over the first half and from t1 to n2 over the second,
	        // so with 30 vertices section 15 lies exactly along t1.
	        if(ratio < 0.5f){
	            tangent = Vector3.Slerp(n1, t1, ratio * 2);
	        }else{
	            tangent = Vector3.Slerp(t1, n2, (ratio-.5f) * 2);
	        }
	        sect.inner = center + tangent * r1;
	        sect.outer = center + tangent * r2;
		    _sections[i] = sect;
	    }
	    
	    _redrawMesh();
    }

    private void _redrawMesh(){
        if(_mesh){
            _mesh.Clear();
        }else{
            this.Initialize();
        }
    
    
        Vector3[] vertices = new Vector3[_sections.Length * 2];
        Vector2[] uvs = new Vector2[_sections.Length * 2];
        Vector3[] normals = new Vector3[_sections.Length * 2];
    
        var section = _sections[0];
        var previousSection = _sections[0];
        
        //We need to use localspace coords
        var mtx = this.transform.worldToLocalMatrix;
    
        
        for(int i = 0; i < _sections.Length; i++){
            previousSection = section;
            section = _sections[i];
            float percent = 0;
            
            // Fraction of the way along the band for this section; 31 sections give steps of 1/30.
            float widthRatio = Mathf.Clamp01((float)i/((_sections.Length-1)));
            float vertLength = widthRatio*_length;
            
            // u runs 0..0.25 over the first 20 units, 0.25..0.75 through the middle and 0.75..1
            // over the last 20: with _length 200, lengths 10, 100 and 195 give 0.125, 0.5 and
            // 0.9375.
            if(vertLength < _capSize){ //accounting for the Endcap texture size
                percent = ((vertLength)/_capSize) * _textureCapRatio;
            }else if(vertLength > _length - _capSize){
                percent = ((1f - ((_length - vertLength )/_capSize)) * _textureCapRatio) + (1-_textureCapRatio);
            }else{ //Interpolate through the regular texture
                percent = Mathf.Lerp(_textureCapRatio, 1-_textureCapRatio, (vertLength - _capSize)/(_length - 2*_capSize));
            }
            
            var normal = Vector3.forward;
        
            vertices[i * 2 + 0] = mtx.MultiplyPoint(section.inner);
            vertices[i * 2 + 1] = mtx.MultiplyPoint(section.outer);
            
            normals[i * 2 + 0] = mtx.MultiplyVector(normal);
            normals[i * 2 + 1] = mtx.MultiplyVector(normal);
            
            
            uvs[i * 2 + 0] = (new Vector2(percent, 0f));
            uvs[i * 2 + 1] = (new Vector2(percent, 1f));
        }

        // Quad i joins vertices 2i and 2i+1 of one section with 2i+2 and 2i+3 of the next; 31
        // sections give 30 quads and 180 indices.
        var triangles = new int[(_sections.Length - 1) * 2 * 3];
        for(int i = 0; i < triangles.Length / 6; i++){
            triangles[i * 6 + 0] = i * 2 + 0;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }
        
        _mesh.vertices = vertices;
        _mesh.uv = uvs;
        _mesh.triangles = triangles;
        _mesh.normals = normals;
        
    }
    /// <summary>
    /// Shows the computed arc center in the editor as a sphere of radius 10.
    /// </summary>
    override public void OnDrawGizmos(){
            Gizmos.DrawSphere(positionCenter, 10);
    }
    private void _resetCenter(){
        // Crossing with forward turns the chord into a perpendicular in the XY plane, pointing
        // opposite to t1 in _draw.
        var tangent = Vector3.Cross(positionEnd - positionStart, Vector3.forward);
        tangent.Normalize();
        // Offsetting the chord midpoint by radius minus curvature puts both endpoints radius away:
        // radius 500, curvature 100 and half-chord 300 give an offset of 400, and √(400² + 300²) =
        // 500.
        tangent *= radius - curvature;
        
        var center = Vector3.Lerp(positionStart, positionEnd, 0.5f);
        _positionCenter = center + tangent;
    }

    override public void UpdatePositions(){
        // Writing the angles back through their setters recomputes both endpoints from the board's
        // current ring radii.
        float start = angleStart;
        float end = angleEnd;
        angleStart = start;
        angleEnd = end;
    }
    
    override public float radius {
        get{
            // With half-chord d and curvature h, the circle radius is (h² + d²) / 2h; h = 100 and
            // d = 300 give 500.
            float dist = Vector3.Distance(_positionStart, _positionEnd)/2;
            return (curvature * curvature + dist*dist)/ (2*curvature);
        }
    }
    
    override public float curvature {
        get{ 
            return _curvature;
        }
        set{
            // Values past ±1000 flip to the opposite limit, so 1001 becomes -1000, and zero
            // becomes 0.01 so the radius formula never divides by zero.
            if(value > 1000){
                value = -1000;
            }else if(value < -1000){
                value = 1000;
            }
            if(value == 0){
                value = 0.01f;
            }
            _curvature = value;
        }
    }
    
    override public float angleStart {
        get{ 
            return _angleStart;
        }
        set{
            value = _evaluateAngle(value);
            _angleStart = value;
            // The start point sits on the ring for beat while angleEnd uses beatEnd, so a slider
            // can span two rings.
            _positionStart = _UpdatePosition(value, beat);
        }
    }
    
    override public float angleEnd {
        get{ 
            return _angleEnd;
        }
        set{
            value = _evaluateAngle(value);
            _angleEnd = value;
            _positionEnd = _UpdatePosition(value, beatEnd);
        }
    }
    
    override public Vector3 positionStart {
        get{ 
            return _positionStart;
        }
    }
    
    override public Vector3 positionEnd {
        get{ 
            return _positionEnd;
        }
    }
    
    override public Vector3 positionCenter {
        get{ 
            return _positionCenter;
        }
    }
}
