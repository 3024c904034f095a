using UnityEngine;

/// <summary>
/// A quad mesh of size centred on its object; each change to size, uvOffset or colors rebuilds
/// the mesh.
/// </summary>
[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[System.Serializable]
public class Quad : MonoBehaviour {

    [SerializeField]
    private Vector2 _size = Vector2.one;
    [SerializeField]
    private Vector2 _uvOffset;
    /// <summary>
    /// The part of the texture shown from uvOffset; (0.5, 1) shows one half of a texture that
    /// holds two images side by side.
    /// </summary>
    public Vector2 uvSize = Vector2.one;
    [SerializeField]
    private Color[] _colors = new Color[]{Color.white, Color.white, Color.white, Color.white};
    
    private Mesh _mesh;
    
    public virtual void Awake(){
        _draw();
    }
    
    public virtual void SetColor(Color value){
        colors = new Color[]{value, value, value, value};
    }
    
    public virtual Vector2 size {
        get{ return _size; }
        set{ _size = value; _draw(); }
    }
    
    public virtual Vector2 uvOffset {
        get{ return _uvOffset; }
        set{ _uvOffset = value; _draw(); }
    }
    
    /// <summary>
    /// Four vertex colours: bottom left, bottom right, top right, top left.
    /// </summary>
    public virtual Color[] colors {
        get{ return _colors; }
        set{ _colors = value; _draw(); }
    }
    
    private void _draw(){
        // Other scripts may set a property before this Awake runs, so the mesh is made on first
        // use; each quad gets its own mesh, never one shared with its prefab.
        if(!_mesh){
            _mesh = new Mesh();
            ((MeshFilter)GetComponent(typeof(MeshFilter))).sharedMesh = _mesh;
        }
        float x = _size.x/2;
        float y = _size.y/2;
        float u = _uvOffset.x;
        float v = _uvOffset.y;
        
        _mesh.vertices = new Vector3[]{new Vector3(-x, -y, 0), new Vector3(x, -y, 0), new Vector3(x, y, 0), new Vector3(-x, y, 0)};
        _mesh.uv = new Vector2[]{new Vector2(u, v), new Vector2(u + uvSize.x, v), new Vector2(u + uvSize.x, v + uvSize.y), new Vector2(u, v + uvSize.y)};
        _mesh.colors = _colors;
        _mesh.triangles = new int[]{0, 3, 2, 0, 2, 1};
    }
}
