/*
 * Loads the level list from the "levels" XML resource into per-difficulty lists. It flattens those
 * lists into one indexed array with a title lookup. GetInstance builds the singleton from the
 * ApplicationData prefab if none exists, and sortedLevels loads the XML lazily on first access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class Levels : MonoBehaviour
{
    private static Levels _INSTANCE;
    
    public int currentLevelId = 0;
    public LevelData[] levels;
    
    private Hashtable _hash;
    
    [SerializeField]
    private List<LevelData>[] _sortedLevels;
	
	public Levels () { _INSTANCE = this; }
    
    public void Awake()
    {
        DontDestroyOnLoad(this);
        BuildHash();
    }
    
    /// <summary>
    /// BuildHash numbers the levels in list order across difficulties: two levels in list 0 and
    /// three in list 1 get ids 0–4. A repeated title keeps both entries in the array, but the hash
    /// holds only the later one.
    /// </summary>
    public void BuildHash()
    {
        _hash = new Hashtable();
        
        List<LevelData> tempArray = new List<LevelData>();
        
        int i = 0;
        for(int j = 0; j < sortedLevels.Length; j ++)
        {
        	LEVEL_DIFFICULTY val = (LEVEL_DIFFICULTY)Enum.GetValues(typeof(LEVEL_DIFFICULTY)).GetValue(j);
        	
        	List<LevelData> difficultyLevels = sortedLevels[j];
        	
        	if(difficultyLevels != null)
        	foreach (LevelData level in difficultyLevels) {
                level.id = i;
                _hash[level.title] = level;
            
                tempArray.Add(level);
                i ++;
            }
        }
        
        levels = tempArray.ToArray();
    }

   public LevelData GetDataByName(string levelName) {
   		// Returns null if the hash has not been built or the title is unknown.
   		return (_hash != null && _hash.Contains(levelName)) ? _hash[levelName] as LevelData : null;
   }

    /// <summary>
    /// currentLevelId must be a valid index into levels.
    /// </summary>
    public LevelData currentLevel { get { return levels[currentLevelId]; } }
    
    public List<LevelData>[] sortedLevels { 
    	get {
    		if(_sortedLevels == null) LoadFromXML();
    		return _sortedLevels; 
    	}
    }
    
    public static Levels GetInstance() { 
    
    	// A fresh instance starts at level 0 and builds its hash straight away, so lookups work
    	// before its Awake runs.
    	if(!_INSTANCE) {
    	GameObject go 	= (GameObject)Instantiate(Resources.Load("prefabs/ApplicationData"));
    	_INSTANCE 				= (Levels)go.GetComponent(typeof(Levels));
		_INSTANCE.currentLevelId = 0;
		_INSTANCE.BuildHash();
		}
	
		return _INSTANCE;
    }
    
    public void LoadFromXML()
    {
		_sortedLevels = new List<LevelData>[5]; //num enums in LEVEL_DIFFICULTY

    	TextAsset asset = Resources.Load("levels") as TextAsset;
          StringReader stringReader = new StringReader(asset.text);
          // The property getter is safe here: _sortedLevels was just set, so it returns the array
          // instead of loading again.
          XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(sortedLevels.GetType());
          XmlTextReader xmlReader = new XmlTextReader(stringReader);
          xmlReader.XmlResolver = null;

		_sortedLevels = (List<LevelData>[])xmlSerializer.Deserialize(xmlReader);

		xmlReader.Close();
	    stringReader.Close();
	    stringReader.Dispose();
    }
    
    public void SaveToXML()
    {
    	XmlDocument doc = new XmlDocument();
    	XmlSerializer serializer = new XmlSerializer(sortedLevels.GetType());
    	MemoryStream stream = new MemoryStream();
    	serializer.Serialize(stream, sortedLevels);
    	stream.Position = 0;
    	
    	doc.Load(stream);
    	string ser = doc.InnerXml;
    	stream.Close();
    	stream.Dispose();

    	// Writes into the project's Assets/Resources folder, where the Resources.Load in
    	// LoadFromXML reads it back.
    	StreamWriter asset = File.CreateText (Application.dataPath + "/Resources/levels.xml");
    	
    	asset.Write(ser);
    	asset.Close();
    }
    
    public void SanityCheckLevels()
    {
    	for(int j = 0; j < sortedLevels.Length; j ++)
        {
        	LEVEL_DIFFICULTY val = (LEVEL_DIFFICULTY)Enum.GetValues(typeof(LEVEL_DIFFICULTY)).GetValue(j);
        	
        	List<LevelData> difficultyLevels = sortedLevels[j];
        	
        	if(difficultyLevels != null)
        	for(int i = difficultyLevels.Count - 1; i >= 0; i --)
        	{
        		LevelData level = difficultyLevels[i];
        		if(level.difficulty != val)
        		{
        			difficultyLevels.Remove(level);
        			// A level is moved to list (int)difficulty - 1, so a difficulty whose value is
        			// 3 lands in list 2.
        			sortedLevels[(int)level.difficulty - 1].Add(level);
        		}
        	}
        }
    }
}
