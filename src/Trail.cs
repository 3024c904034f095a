/*
 * Builds a ribbon mesh that follows the object's recent path. LateUpdate keeps a time-stamped list
 * of points whose last entry tracks the object, and appends a new point once the head has moved
 * minVertexDistance. It drops points older than time while keeping two, then calls _draw. _draw
 * turns each point into a pair of side vertices whose width and color blend from the old end to
 * the new one, and joins consecutive pairs into quads.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Trail : MonoBehaviour {
    public float time = 0.3f;
    public float startWidth = 1f;
    public float endWidth = 0.1f;
    
    public float minVertexDistance = 0.05f;
    
    public Color[] colors = new Color[5];
    
    
    private List<TrailPoint> _points = new List<TrailPoint>();
    
    private Mesh _mesh;
    private MeshFilter _meshFilter;
    
    /// <summary>
    /// Set when the newest point has moved far enough; the new point is appended on the following
    /// frame.
    /// </summary>
    private bool _createNew = false;
    
	public virtual void Awake(){
		Initialize();
	}
	
	public virtual void Initialize(){
        _meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        _meshFilter.sharedMesh = new Mesh();
        _mesh = _meshFilter.sharedMesh;
	}
	
	public virtual void Clear(){
	    _points.Clear();
	}
    
    public virtual void LateUpdate(){
        var position = transform.position;
        
        //add a new point with zero seperation and a fresh timestamp
        if(_points.Count == 0){
            // Two points at the same spot ensure that a second-to-last point exists for the
            // distance check below.
            _points.Add(new TrailPoint(position, Time.time));
            _points.Add(new TrailPoint(position, Time.time));
        }
        
        if(_createNew){
            _points.Add(new TrailPoint(position, Time.time));
            _createNew = false;
        }else{
            // Otherwise the newest point follows the object, so the head of the trail stays
            // attached between appends.
            _points[_points.Count - 1].position = position;
            _points[_points.Count - 1].time = Time.time;
        }
        
        var prevPosition = _points[_points.Count - 2].position;
        
        
        // Once the head lies minVertexDistance or more from the point before it, the next frame
        // leaves it in place and appends a new head.
        if(Vector3.Distance(prevPosition, position) >= minVertexDistance){
            _createNew = true;
        }
        
        //Remove any old points
        while(_points.Count > 2 && Time.time - _points[0].time > time){
            // Drops the oldest points first but keeps at least two; with time 0.3, a point stamped
            // at 1.0 is removed once Time.time passes 1.3.
            _points.RemoveAt(0);
        }
        
        _draw();
        
    }
    
    private void _draw(){
        _mesh.Clear();
        
        // A strip needs at least two points.
        if(_points.Count > 1){
            Vector3[] vertices = new Vector3[_points.Count * 2];
            Vector2[] uvs = new Vector2[_points.Count * 2];
            Color[] vColors = new Color[_points.Count * 2];
            
            var mtx = this.transform.worldToLocalMatrix;
            var forwardDir =  Vector3.back;
                
            
            for(int i = 0; i < _points.Count - 1; i++){
            
                // Starts at 0 at the oldest point and stays below 1: with 5 points it is 0, 0.2,
                // 0.4 and 0.6, and the newest point reuses 0.6.
                float progress = (float)i/_points.Count;
                    
                // Positions are taken relative to the object's position, without applying its
                // rotation or scale.
                var from = _points[i].position - transform.position;
                var to = _points[i+1].position - transform.position;
                var tangent = to - from;
                var forward = forwardDir;
                // Half the width because the offset is added on each side: startWidth 1 gives
                // ±0.5, with the oldest end at endWidth.
                var width = Mathf.Lerp(endWidth, startWidth, progress)/2;
        
                // Crossing back with the segment direction gives a perpendicular in the XY plane;
                // a zero-length segment yields a zero normal, so both vertices land on the point.
                var normal = Vector3.Cross(forward, tangent);
                normal.Normalize();
                normal*=width;
                
                vertices[i * 2 + 0] = from + normal;
                vertices[i * 2 + 1] = from - normal;
                
                uvs[i * 2 + 0] = new Vector2(0f, progress);
                uvs[i * 2 + 1] = new Vector2(1f, progress);
                
                // Color runs from colors[1] at the old end toward colors[0] at the new end, so
                // colors needs at least two entries.
                var color = Color.Lerp(colors[1], colors[0], progress);
                
                vColors[i * 2 + 0] = color;
                vColors[i * 2 + 1] = color;
                
                // The last point has no following segment, so it is written here with the previous
                // segment's normal and progress.
                if(i+2 == _points.Count){
                    i++;
                    vertices[i * 2 + 0] = to + normal;
                    vertices[i * 2 + 1] = to - normal;
                    
                    uvs[i * 2 + 0] = new Vector2(0f, progress);
                    uvs[i * 2 + 1] = new Vector2(1f, progress);
                    
                    color = Color.Lerp(colors[1], colors[0], progress);
                
                    vColors[i * 2 + 0] = color;
                    vColors[i * 2 + 1] = color;
                }
                
                
            }
            // One quad per segment with two triangles each: 5 points give 4 quads and 24 indices.
            int length = (_points.Count - 1) * 2 * 3;
            var triangles = new int[length];
            for(int i = 0; i < triangles.Length / 6; i++){
                triangles[i * 6 + 0] = i * 2;
                triangles[i * 6 + 1] = i * 2 + 1;
                triangles[i * 6 + 2] = i * 2 + 2;

                triangles[i * 6 + 3] = i * 2 + 2;
                triangles[i * 6 + 4] = i * 2 + 1;
                triangles[i * 6 + 5] = i * 2 + 3;
            }

            _mesh.vertices = vertices;
            _mesh.uv = uvs;
            _mesh.triangles = triangles;
            _mesh.colors = vColors;
        }
    }
    
}
