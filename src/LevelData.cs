/*
 * Holds one level's serialized settings: title, scene, artist, colours, difficulty and length.
 */
using UnityEngine;

[System.Serializable]
public class LevelData
{
	public string title;
	public string scene;
	public string artistName;
	
	public Color color_1;
	public Color color_2;
	
    /// <summary>
    /// An empty scene falls back to the title. A null scene does not match string.Empty.
    /// </summary>
    public virtual string sceneToLoad { get { return scene == string.Empty ? title : scene; } }
    
    public LEVEL_DIFFICULTY difficulty;
    
    public float lengthInSeconds;
    
    /// <summary>
    /// id is not stored; Levels.BuildHash assigns it.
    /// </summary>
    [System.NonSerialized]
    public int id;
}
