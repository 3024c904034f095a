using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one level: its title, artist, difficulty markers and, in the level's colours, a progress
/// bar that grows from nothing to its full width over and over while loading.
/// </summary>
[System.Serializable]
public class LevelSelectItem : MonoBehaviour
{
    public TextMesh titleText;
    public TextMesh artistText;
    public HudDifficulty hudDifficulty;
    public Quad progress;
    public float progressTime = 1.0f;
    
    private float _progressWidth;
    
    public void Create(LevelData level)
    {
        titleText.text = level.title;
        artistText.text = level.artistName;
        hudDifficulty.difficulty = level.difficulty;
        progress.colors = new Color[]{level.color_1, level.color_2, level.color_2, level.color_1};
        _progressWidth = progress.size.x;
    }
    
    /// <summary>
    /// Restarts the loop, so calling it again while it runs does not start a second one.
    /// </summary>
    public void LoopProgress()
    {
        StopCoroutine("Progress");
        progress.renderer.enabled = true;
        StartCoroutine("Progress");
    }
    
    public void RemoveProgress()
    {
        StopCoroutine("Progress");
        progress.renderer.enabled = false;
    }
    
    public IEnumerator Progress()
    {
        while(true)
        {
            for(float t = 0; t < 1; t += Time.deltaTime/progressTime)
            {
                progress.size = new Vector2(_progressWidth*t, progress.size.y);
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Shows or hides the title, artist and difficulty markers; the progress bar is left to
    /// LoopProgress and RemoveProgress.
    /// </summary>
    public void ChangeRenderer(bool value)
    {
        titleText.renderer.enabled = value;
        artistText.renderer.enabled = value;
        foreach(HudDifficultyIndicator indicator in hudDifficulty.indicators)
        {
            indicator.renderer.enabled = value;
        }
    }
}
