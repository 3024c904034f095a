/*
 * Static helpers that send analytics events: level start, completion and scores under "Levels"
 * with the title, and links under "External".
 */
using UnityEngine;

[System.Serializable]
public class Tracking : MonoBehaviour {
    
    public static void LevelStart(LevelData level)
    {
        Google.analytics.logEvent("Levels", level.title, "Start");   
    }
    
    public static void LevelComplete(LevelData level)
    {
        Google.analytics.logEvent("Levels", level.title, "Complete");   
    }
    
    public static void LevelScore(LevelData level, float complete, float perfect)
    {
        // Scores are sent as truncated integer percents, so a complete fraction of 0.5 is logged
        // as 50.
        Google.analytics.logEvent("Levels", level.title, "Score", "Complete", (int)(complete * 100));   
        Google.analytics.logEvent("Levels", level.title, "Score", "Perfect", (int)(perfect * 100));   
    }
    
    public static void Link(string type)
    {
        Google.analytics.logEvent("External", "Link", type);   
    }
}
