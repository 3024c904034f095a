/*
 * Shows the selected level's item while its scene loads in the background. Awake adds the
 * transition component named by the static loadingScreenTransition and builds the LevelSelectItem
 * from the current level. Start waits one second, then loads that level's scene asynchronously at
 * low priority.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingScreen : MonoBehaviour
{
    public static string loadingScreenTransition = "FadeIn";
    public GameObject levelSelectItem;
    
	public void Awake() 
	{
		// The component is added by its type name, so the string must name an existing component
		// class.
		gameObject.AddComponent(LoadingScreen.loadingScreenTransition);
		Note.first = true;
		
		LevelData currentLevelData = Levels.GetInstance().currentLevel;
        
        LevelSelectItem levelSelectItemLogic = levelSelectItem.GetComponent(typeof(LevelSelectItem)) as LevelSelectItem;
        levelSelectItemLogic.Create(currentLevelData);
        
        levelSelectItemLogic.LoopProgress();
        levelSelectItemLogic.ChangeRenderer(true);
        levelSelectItemLogic.RemoveProgress();
        
       // LoopProgress runs a second time only for the "FadeIn" transition.
       if(LoadingScreen.loadingScreenTransition == "FadeIn")
        	levelSelectItemLogic.LoopProgress();
        
        // The static value is reset, so a transition set by a caller applies only to the next
        // loading screen.
        LoadingScreen.loadingScreenTransition = "FadeIn";
	}
	
	public void StartAnimation()
	{
        LevelSelectItem levelSelectItemLogic = levelSelectItem.GetComponent(typeof(LevelSelectItem)) as LevelSelectItem;
		levelSelectItemLogic.LoopProgress();
	}
	
	public AsyncOperation async;
	public IEnumerator Start () {
		yield return new WaitForSeconds (1);
		
        string sceneToLoad = Levels.GetInstance().currentLevel.sceneToLoad;
        Debug.Log("Loading " + sceneToLoad);
        
        // Low priority spreads background loading over more frames, leaving more time for the
        // loading animation.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        
        async = Application.LoadLevelAsync (sceneToLoad);
        
        yield return async;
    }
}
