/*
 * Builds and maintains a flat ring mesh centered on the object's position. _draw samples inner and
 * outer edge points around the circle in world space, and _redrawMesh converts them to local space
 * and stitches them into a closed triangle strip with a single vertex color. The setters clamp
 * their input and mark the view dirty, and Update redraws only when that flag or liveUpdate is
 * set. _mesh must exist before any redraw, and _redrawMesh calls Initialize itself when the mesh
 * is missing.
 */
using System;
using UnityEngine;

/// <summary>
/// One cross-section of the ring: the world-space points on the inner and outer edge at a single
/// angle, which later become two adjacent mesh vertices.
/// </summary>
[System.Serializable]
public class DrawCircleSection {
    public Vector3 inner;
    public Vector3 outer;
}

[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[System.Serializable]
public class DrawCircle : MonoBehaviour {

    public bool uniqueMaterial;
    [SerializeField]
    private float _radius = 10;
    [SerializeField]
    private float _thickness = 0.3f;
    /// <summary>
    /// Number of distinct angles around the ring; the radius setter replaces it, so this starting
    /// value of 20 is only used until Start.
    /// </summary>
    private int _vertexCount = 20;
    private float _alpha = 1;
    private float _tint = 1;
    /// <summary>
    /// Vertex color applied to every vertex; the alpha setter keeps its alpha in step.
    /// </summary>
    private Color _color = new Color(1, 1, 1,1);
    private MeshFilter _meshFilter;
    
    [SerializeField]
    private Mesh _mesh;
	private Material _material;
	
    private DrawCircleSection[] _sections;
	private bool _viewDirty;
	
	public bool liveUpdate;
	
	/// <summary>
	/// Draws once with the starting vertex count so a mesh exists before Start reapplies the
	/// radius.
	/// </summary>
	public virtual void Awake(){

		Initialize();
		_draw();
	}
	
	public virtual void Initialize(){
        _meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		if(!_meshFilter.sharedMesh){
			_meshFilter.sharedMesh = new Mesh();
		}
        _mesh = _meshFilter.sharedMesh;
	}
	
	public virtual void Start(){
        // Keeps the mesh and material alive across scene loads.
        DontDestroyOnLoad(_mesh);
		if(_material) DontDestroyOnLoad(_material);
        // Running the setter again derives vertexCount from the serialized radius.
        radius = _radius;
		_draw();
	}
	
	public virtual void OnDisable(){
		// The mesh is destroyed only in play mode; OnEnable redraws later, and because a destroyed
		// mesh tests false, _redrawMesh then creates a new one through Initialize.
		if(Application.isPlaying){
			Destroy(_mesh);
		}
	}
	
    public virtual void OnEnable(){
		_draw();
    }
    
    public virtual void ForceRedraw(){
        _draw();
    }
    
    /// <summary>
    /// Redraws every frame when liveUpdate is set, otherwise only after a setter has marked the
    /// view dirty.
    /// </summary>
    public virtual void Update(){
        if(liveUpdate || _viewDirty){
            _draw();
        }
    }
    
    public virtual void SetRadius(float value){
        this.radius = value;
    }
    public virtual Material material {
        get{ return this.gameObject.renderer.sharedMaterial; }
    }
	
    public virtual float radius {
        get{ return _radius;}
        set{
            _radius = Mathf.Max(0, value);
            // Mathf.Lerp clamps its factor to 0..1, so the count runs from 25 at radius 0 to 75 at
            // radius 1000 and above; radius 10 gives (int)25.5 = 25, and radius 500 gives 50.
            int newVertexCount = (int)Mathf.Lerp(25, 75, _radius/1000);
            if(newVertexCount < 10) { newVertexCount = 10;}
            if(newVertexCount > 75){ newVertexCount = 75;}
            vertexCount = newVertexCount;
        }
    }
    
	public virtual int vertexCount {
	    get{ return _vertexCount;}
	    set{
	        // Fewer than three angles cannot enclose an area, so the count is floored at 3.
	        if(value <= 3) { value = 3;}
	        _vertexCount = value;
		    _sections = new DrawCircleSection[_vertexCount + 1];
	        _viewDirty = true;
	    }
	}
	
	public virtual float thickness {
	    get{
	        return _thickness;
	    }
	    set{
	        // Floored at 0.01 so the inner and outer edges never meet or cross.
	        if(value <= 0.01f){
	            value = 0.01f;
	        }
	        _thickness = value;
	        _viewDirty = true;
	    }
	}
	
	public virtual float tint {
	    get{ return _tint; }
	    set{
	        _tint = value;
	        _viewDirty = true;
	    }
	}
	
	public virtual float alpha {
	    get{ return _alpha; }
	    set{
	        _alpha = value;
	        _color.a = value;
	        _viewDirty = true;
	    }
	}
	
	
	/// <summary>
	/// Samples the ring around transform.position with x from Sin and y from Cos, so the first
	/// point sits straight above the center and later points move clockwise in the XY plane.
	/// </summary>
	private void _draw(){
		_sections = new DrawCircleSection[_vertexCount + 1];
	    float r = _radius;
	    
		float angle = 0;
		// One turn of 6.28 radians split evenly; with 20 vertices each step is 0.314 rad.
		float angleIncrement = 6.28f/_vertexCount;
		
		// The edges sit half the thickness to either side of the radius: radius 10 and thickness
		// 0.3 give 9.85 and 10.15.
		float r1 = r - _thickness/2;
		float r2 = r + _thickness/2;
		
		for(int i = 0; i < _vertexCount; i++){
		    var sect = new DrawCircleSection();
		    float x = transform.position.x + Mathf.Sin(angle) * r1;
		    float y = transform.position.y + Mathf.Cos(angle) * r1;
		    sect.inner = new Vector3(x, y, gameObject.transform.position.z);
		    x = transform.position.x + Mathf.Sin(angle) * r2;
		    y = transform.position.y + Mathf.Cos(angle) * r2;
		    sect.outer = new Vector3(x, y, gameObject.transform.position.z);
		    
		    _sections[i] = sect;
		    
		    // The extra last slot reuses the first section so the strip closes the loop; 20
		    // vertices give 21 sections.
		    if(i==0){
		        _sections[_vertexCount] = sect;
		    }
		    
			angle += angleIncrement;
		}
	
	    _redrawMesh();
	}
	
	private void _redrawMesh(){
	    
	    // A missing or destroyed mesh tests false, so Initialize supplies one before the arrays
	    // are assigned.
	    if(_mesh){
	        _mesh.Clear();
	    }else{
	        this.Initialize();
	    }
	    
	    
        Vector3[] vertices = new Vector3[_sections.Length * 2];
        Vector2[] uvs = new Vector2[_sections.Length * 2];
        Vector3[] normals = new Vector3[_sections.Length * 2];
        Color[] colors = new Color[_sections.Length * 2];
        
        var section = _sections[0];
        var previousSection = _sections[0];
        
        //We need to use localspace coords
        var mtx = this.transform.worldToLocalMatrix;
    
        var normal = Vector3.zero;
        for(int i = 0; i < _sections.Length; i++){
            previousSection = section;
            section = _sections[i];
            float percent = 0;
            
            if(i!=0){
                normal = Vector3.forward;
            }
        
            // Section points are in world space, so they are mapped into local space to stay
            // correct under the object's transform.
            vertices[i * 2 + 0] = mtx.MultiplyPoint(section.inner);
            vertices[i * 2 + 1] = mtx.MultiplyPoint(section.outer);
            
            normals[i * 2 + 0] = mtx.MultiplyVector(normal);
            normals[i * 2 + 1] = mtx.MultiplyVector(normal);
            
            
            uvs[i * 2 + 0] = (new Vector2(percent, 0f));
            uvs[i * 2 + 1] = (new Vector2(percent, 1f));
            colors[i * 2 + 0] = _color;
            colors[i * 2 + 1] = _color;
        }

        // Each pair of neighbouring sections forms a quad of two triangles: 21 sections give 20
        // quads and 120 indices.
        var triangles = new int[(_sections.Length - 1) * 2 * 3];
        for(int i = 0; i < triangles.Length / 6; i++){
            // Quad i uses inner vertex 2i and outer vertex 2i+1 of one section with 2i+2 and 2i+3
            // of the next.
            triangles[i * 6 + 0] = i * 2 + 0;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }
        
        // Vertices are assigned before triangles so the indices refer to vertices that already
        // exist.
        _mesh.vertices = vertices;
        _mesh.uv = uvs;
        _mesh.triangles = triangles;
        _mesh.normals = normals;
        _mesh.colors = colors;
        
        // Clearing the flag stops Update from redrawing until a setter changes something.
        _viewDirty = false;
    }
}
