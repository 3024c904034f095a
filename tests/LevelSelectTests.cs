/*
 * Tests for the level catalogue and the level select screen. Each test starts over through
 * Play.Start, so the catalogue is the one the first scene loads. The first two tests work on the
 * Levels singleton directly: lookups, the XML round trip, SanityCheckLevels and BuildHash. The
 * last two click the screen's buttons and run frames to watch the loading screen slide and the
 * next level load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	[Fact]
	public void CatalogueReadsLevelsXmlIntoListsByDifficultyWithIdsInOrder()
	{
		Play.Start(Scenes.First);
		var levels = Levels.GetInstance();
		// Five lists, one per difficulty, although the four levels fill only the first four, as
		// the counts after the reload show.
		Assert.Equal(5, levels.sortedLevels.Length);
		Assert.Equal(new[] { "Dawn", "Tide", "Ember", "Storm" }, levels.levels.Select(l => l.title));
		Assert.Equal(new[] { 0, 1, 2, 3 }, levels.levels.Select(l => l.id));
		Assert.Equal(LEVEL_DIFFICULTY.Medium, levels.GetDataByName("Ember").difficulty);
		Assert.Null(levels.GetDataByName("Nowhere"));
		levels.currentLevelId = 3;
		Assert.Equal("Storm", levels.currentLevel.sceneToLoad);
		// A level whose scene is empty loads the scene named by its title.
		Assert.Equal("Quiet", new LevelData { title = "Quiet", scene = "" }.sceneToLoad);

		// dataPath points at a fresh temporary folder with a Resources subfolder for the save and
		// load; the finally block restores it and deletes the folder even when an assertion fails,
		// so later tests read the real data.
		string saved = Application.dataPath;
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(folder, "Resources"));
		try
		{
			Application.dataPath = folder;
			levels.SaveToXML();
			levels.LoadFromXML();
			// One level in each of the first four lists and none in the fifth: the round trip
			// keeps the split, and the colour check shows that fields besides the title survive
			// too.
			Assert.Equal(new[] { 1, 1, 1, 1, 0 }, levels.sortedLevels.Select(list => list.Count));
			Assert.Equal(new Color(0.2f, 0.6f, 1, 1), levels.sortedLevels[1][0].color_1);
		}
		finally { Application.dataPath = saved; Directory.Delete(folder, true); }
	}

	[Fact]
	public void SanityCheckMovesAMisfiledLevelAndDuplicateTitlesKeepTheLaterInTheTable()
	{
		Play.Start(Scenes.First);
		var levels = Levels.GetInstance();
		var dawn = levels.sortedLevels[0][0];
		// Dawn sits in list 0 but now claims Hard; after the check list 0 is empty and Dawn
		// follows Storm in list 3.
		dawn.difficulty = LEVEL_DIFFICULTY.Hard;
		levels.SanityCheckLevels();
		Assert.Empty(levels.sortedLevels[0]);
		Assert.Equal(new[] { "Storm", "Dawn" }, levels.sortedLevels[3].Select(l => l.title));

		// A second level titled Tide in the fifth list: after BuildHash the lookup returns this
		// copy and the flat list grows to five, so the later duplicate wins.
		var copy = new LevelData { title = "Tide" };
		levels.sortedLevels[4].Add(copy);
		levels.BuildHash();
		Assert.Same(copy, levels.GetDataByName("Tide"));
		Assert.Equal(5, levels.levels.Length);
	}

	[Fact]
	public void TheItemShowsTheLevelAndForwardSlidesTheLoadingScreenInThenLoadsTheLevel()
	{
		Play.Start("LevelSelect");
		Assert.Equal("Dawn", Play.Get<TextMesh>("Title").text);
		Assert.Equal("Mira Osk", Play.Get<TextMesh>("Artist").text);
		// Five markers with only the first on; an on marker shows the texture at u offset 0, an
		// off one at 0.5.
		var markers = Host.Live().Where(go => go.name == "Marker").Select(go => go.GetComponent<HudDifficultyIndicator>()).ToList();
		Assert.Equal(new[] { true, false, false, false, false }, markers.Select(m => m.on));
		Assert.Equal(new[] { 0f, 0.5f, 0.5f, 0.5f, 0.5f }, markers.Select(m => m.quad.uvOffset.x));
		Assert.NotNull(Play.Find("LoadingScreen").GetComponent<FadeIn>());
		var progress = Play.Get<Quad>("Progress");
		Host.Run(0.3f);
		Assert.True(progress.renderer.enabled);
		Assert.InRange(progress.size.x, 100, 300);
		// At level 0 there is no earlier level, so Reverse starts inactive.
		Assert.False(Play.Get<ReverseButton>("Reverse").isActive);

		Play.Click("Forward");
		Assert.Equal(1, Levels.GetInstance().currentLevelId);
		// The level select's own screen stays, fading, over the new one.
		var screen = Host.Live().Last(go => go.name == "LoadingScreen");
		Assert.NotNull(screen.GetComponent<LoadingScreenSlideLeft>());
		Assert.False(Host.Live().Last(go => go.name == "Progress").renderer.enabled);
		Assert.Equal("FadeIn", LoadingScreen.loadingScreenTransition);
		Host.Run(0.5f);
		// After 0.5 s the old screen has moved 1000 to 2000 units right, and Tide has loaded by
		// 1.1 s.
		Assert.InRange(screen.transform.position.x, 1000, 2000);
		Host.Run(0.6f);
		Assert.Equal("Tide", Application.loadedLevelName);
	}

	[Fact]
	public void ForwardAndReverseAreInactiveAtTheEndsAndReverseSlidesFromTheOtherSide()
	{
		Play.Start(Scenes.First);
		Levels.GetInstance().currentLevelId = 3;
		Host.Load("LevelSelect");
		Host.Frame();
		Assert.False(Play.Get<ForwardButton>("Forward").isActive);
		// At the last level, id 3, Forward is inactive and a click on it leaves the id alone.
		Play.Click("Forward");
		Assert.Equal(3, Levels.GetInstance().currentLevelId);
		Play.Click("Reverse");
		Assert.Equal(2, Levels.GetInstance().currentLevelId);
		var screen = Host.Live().Last(go => go.name == "LoadingScreen");
		// Going back, the new screen starts 3000 units to the left and slides right, mirroring the
		// forward case.
		Assert.Equal(-3000, screen.transform.position.x);
		Assert.NotNull(screen.GetComponent<LoadingScreenSlideRight>());
	}
}
