using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5-8: a level played, its pause menu, the share links, the editor-side calls. A level runs 120 bpm,
// 3 beats a measure: 12 sixteenths of 5512 samples; a frame (1/30 s) moves the song 1470 samples.
public class LevelTests
{
	/// <summary>
	/// 1470 × 30 = 44100 samples a second; a sixteenth at 120 bpm is 1/8 s, 5512.5 samples, kept as
	/// 5512, and a measure of 12 sixteenths is 66144.
	/// </summary>
	const int Sixteenth = 5512, FrameSamples = 1470;

	[Fact]
	public void ANoteClickedOnItsBeatIsPerfectAndTheSongsEndSavesTheScoresAndLoadsLevelSelect()
	{
		Play.Start("Dawn");
		var note = NextNote();
		Assert.Equal("Measure 1", note.transform.parent.name);
		// The window is ±1378 samples, 2756 wide, and a frame moves 1470, so some frame lands
		// inside it before the note passes.
		RunUntil(() => Math.Abs(note.sampleDistance) <= Sixteenth / 4, 5);
		Assert.Equal("Glowing", note.tag);
		Play.ClickAt(note.transform.position);
		Assert.Equal(HIT_TYPE.PERFECT, note.hitType);
		Assert.Equal("perfect", Shown.type.text);
		Assert.Equal("1", Shown.num.text);
		Assert.True(note == null); // a judged note is removed
		RunUntil(() => Application.loadedLevelName == "LevelSelect", 25);
		// 24 notes (two a measure, 12 measures): one hit, and that one PERFECT.
		Assert.Equal(1f / 24, PlayerPrefs.GetFloat("Dawn_Last"));
		Assert.Equal(1f / 24, PlayerPrefs.GetFloat("Dawn_Perfect"));
		// Score values are whole percentages: 1/24 is 4.17%, logged as 4.
		foreach (string e in new[] { "Start", "Score, Complete, 4", "Score, Perfect, 4", "Complete" })
			Assert.True(Play.Printed("[analytics] Levels, Dawn, " + e), e);
		Host.Run(0.2f);
		// 0.2 s into LevelSelect the board is part way through its fade.
		Assert.InRange(Play.Get<Board>("Board").alpha, 0.01f, 0.99f);
		NoErrors();
	}

	[Fact]
	public void HitWindowsJudgePerfectNiceOrMissAnUnclickedNoteMissesAndTheSavedScoresAreShares()
	{
		Play.Start("Dawn");
		var first = NextNote();
		RunUntil(() => first == null, 5);
		Assert.Equal(HIT_TYPE.MISS, first.hitType);
		// An unclicked note is missed on the first frame after it falls more than two sixteenths,
		// 11024 samples, behind, so its distance lies within one frame's 1470 samples beyond that.
		Assert.InRange(first.sampleDistance, -2 * Sixteenth - FrameSamples, -2 * Sixteenth);
		Assert.Equal("miss 1", Shown.type.text + " " + Shown.num.text);
		Assert.True(Play.Printed("[audio] NoteMiss"));
		// The click's frame judges by the distance its last frame measured.
		foreach (var (distance, judged) in new[] { (4134, "perfect 1"), (-4134, "perfect 2"), (4135, "nice 1"), (-11024, "nice 2"), (11025, "miss 2") })
		{
			var note = NextNote();
			note.sampleDistance = distance;
			Play.ClickAt(note.transform.position);
			Assert.Equal(judged, Shown.type.text + " " + Shown.num.text);
		}
		// Four hits, two of them perfect, and two misses: the counts match 20 particles a note on
		// Normal for each hit, on Perfect for each perfect and on Miss for each miss.
		Assert.Equal(new[] { 80, 40, 40 }, new[] { "Normal", "Perfect", "Miss" }.Select(e => Play.Get<ParticleEmitter>(e).particleCount));
		RunUntil(() => Application.loadedLevelName == "LevelSelect", 25);
		// Last counts all hits, 4 of 24, and Perfect only the perfect ones, 2 of 24; they are
		// logged as 16 and 8, so 16.7% and 8.3% are cut to whole numbers, not rounded.
		Assert.Equal(4f / 24, PlayerPrefs.GetFloat("Dawn_Last"));
		Assert.Equal(2f / 24, PlayerPrefs.GetFloat("Dawn_Perfect"));
		Assert.True(Play.Printed("[analytics] Levels, Dawn, Score, Complete, 16"));
		Assert.True(Play.Printed("[analytics] Levels, Dawn, Score, Perfect, 8"));
	}

	[Fact]
	public void TheCountInLastsAMeasureAndTwoSixteenthsThenEachSixteenthBeatsAndTheClipGivesTheMeasures()
	{
		Play.Start("Dawn");
		var metronome = Metronome;
		Assert.Equal(12, metronome.totalMeasures);
		Host.Frame();
		// After one frame: -(12 + 2) × 5512 + 1470 = -75698, so the song starts a measure and two
		// sixteenths before zero.
		Assert.Equal(-12 * Sixteenth - 2 * Sixteenth + FrameSamples, metronome.timeSamples);
		int frames = 1;
		for (; metronome.timeSamples < 0; frames++) Host.Frame();
		// 77168 / 1470 = 52.5, so the 53rd frame is the first at or past zero; frames counts every
		// frame run, the first included.
		Assert.Equal(53, frames);
		Assert.Equal(1f, Play.Get<Board>("Board").alpha); // the board fades in over one measure, 1.5 s
		Host.Run(0.5f);
		int cursor = metronome.cursor, sixteenth = metronome.currentSample / Sixteenth;
		// 0.7 s is 5.6 sixteenths; frame timing lets 5 to 7 boundaries pass, and the cursor steps
		// once for each, wrapping at 12.
		Host.Run(0.7f);
		int beats = metronome.currentSample / Sixteenth - sixteenth;
		Assert.InRange(beats, 5, 7);
		Assert.Equal((cursor + beats) % 12, metronome.cursor);
		// With no clip there are no measures, and starting the metronome throws.
		metronome.bgm = null;
		Assert.Equal(0, metronome.totalMeasures);
		Assert.Equal("No BGM set on MetronomeBgm", Assert.Throws<Exception>(() => metronome.StartMetronome()).Message);
	}

	[Fact]
	public void PauseShowsTheMenuAndFreezesTheSongPlayResumesAndStopEndsTheLevel()
	{
		Play.Start("Dawn");
		Host.Run(2);
		var metronome = Metronome;
		Play.Click("Pause");
		Assert.True(Game.isPaused);
		Assert.True(Play.Find("PauseMenu").activeInHierarchy);
		Assert.DoesNotContain(Host.Live(), go => go.name == "Pause");
		int samples = metronome.timeSamples;
		Host.Run(1);
		// While paused, a second of frames leaves the song position unchanged.
		Assert.Equal(samples, metronome.timeSamples);
		Assert.Equal(0.36f, Play.Find("Overlay").renderer.material.color.a, 3);
		Play.Click("Play");
		Assert.False(Game.isPaused);
		Assert.DoesNotContain(Host.Live(), go => go.name == "PauseMenu");
		Host.Frame();
		Assert.True(metronome.timeSamples > samples);
		Play.Click("Pause");
		Play.Click("Stop");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.True(Play.Printed("[audio] StopClick"));
		Host.Run(0.2f);
		Assert.InRange(Play.Get<Board>("Board").alpha, 0.01f, 0.99f);
		NoErrors();
	}

	[Fact]
	public void LosingFocusPausesAndWhilePausedNotesStandStillAndClicksOnThemAreIgnored()
	{
		Play.Start("Dawn");
		var note = NextNote();
		// Clear of the menu's buttons, which sit in a band across the middle of the screen.
		RunUntil(() => Camera.main.WorldToScreenPoint(note.transform.position).y > 430, 3);
		Host.Focus(false);
		Assert.True(Game.isPaused);
		Assert.True(Play.Find("PauseMenu").activeInHierarchy);
		Vector3 position = note.transform.position;
		Host.Run(1);
		// A paused note keeps its place, and a click on it neither judges it, since its collider
		// stays, nor shows a hit type.
		Assert.Equal(position, note.transform.position);
		Play.ClickAt(position);
		Assert.True(note.collider != null);
		Assert.Equal("", Shown.type.text);
		Play.Click("Play");
		Play.ClickAt(note.transform.position);
		Assert.Equal("miss 1", Shown.type.text + " " + Shown.num.text);
	}

	[Fact]
	public void OnlyTheShownMenusButtonsAreActiveAndRestartDisablesThemAndReloadsTheLevel()
	{
		Play.Start("Dawn");
		var hud = Play.Get<Hud>("Hud");
		var pause = hud.pauseButton.GetComponent<PauseButton>();
		var menu = new[] { hud.playButton, hud.restartButton, hud.stopButton }.Select(go => go.GetComponent<HudButton>()).ToArray();
		Assert.False(pause.isActive);
		Host.Frame();
		// The pause button becomes active only after the first frame.
		Assert.True(pause.isActive);
		Play.Click("Pause");
		Assert.All(menu, button => Assert.True(button.isActive));
		Play.Click("Play");
		Assert.All(menu, button => Assert.False(button.isActive));
		Play.Click("Pause");
		Assert.True(Game.isPaused);
		Assert.All(menu, button => Assert.True(button.isActive));
		// Restart goes through LevelLoading, and Dawn is back, unpaused, within 1.1 s.
		Play.Click("Restart");
		Assert.All(menu, button => Assert.False(button.isActive));
		Assert.Equal("LevelLoading", Application.loadedLevelName);
		Host.Run(1.1f);
		Assert.Equal("Dawn", Application.loadedLevelName);
		Assert.False(Game.isPaused);
	}

	[Fact]
	public void TheTweetCarriesTheSavedPercentagesAndTheEscapedTitleAndTheStudioLinkOpensTracked()
	{
		Play.Start("LevelSelect");
		Levels.GetInstance().currentLevel.title = "Dawn & Dusk";
		// Scores are read under the title plus _Last and _Perfect, so the changed title needs its
		// own keys.
		PlayerPrefs.SetFloat("Dawn & Dusk_Last", 0.876f);
		PlayerPrefs.SetFloat("Dawn & Dusk_Perfect", 0.5f);
		Play.Click("Studio");
		Assert.True(Play.Printed("[analytics] External, Link, GalvaLin"));
		Assert.True(Play.Printed("[url] http://www.studio.example"));
		Play.Click("Twitter");
		// 0.876 shows as 87%, so the percentage is cut, not rounded; the & in the title is escaped
		// as %26 and the quotes as %22.
		Assert.StartsWith("[url] http://twitter.com/intent/tweet?text=I%20performed%2087%25%20(50%25%20perfect)%20on%20%22Dawn%20%26%20Dusk%22%20in%20%23",
			Host.lines.Last());
	}

	[Fact]
	public void EditorCallsHideShowAndReplayAMeasureSeekTheSongAndPlaceTheSlider()
	{
		Play.Start("Dawn");
		Host.Run(1);
		var measure = Play.Get<Measure>("Measure 2");
		measure.HideNotes();
		Assert.DoesNotContain(Children(measure), Showing);
		measure.ShowNotes();
		Assert.All(Children(measure), child => Assert.True(Showing(child)));
		Assert.Equal(1, Notes(measure));
		measure.PlayAll(0);
		Assert.Equal(1, Notes(measure));
		measure.PlayAll(1);
		Assert.Equal(2, Notes(measure));

		var metronome = Metronome;
		metronome.playFromCurrent = true;
		// With playFromCurrent set, PlayMeasure(3) puts the song at 3 × 66144 = 198432 samples,
		// and the next frame adds 1470.
		metronome.PlayMeasure(3);
		Assert.Equal(3 * 12 * Sixteenth, metronome.timeSamples);
		Host.Frame();
		Assert.Equal(3 * 12 * Sixteenth + FrameSamples, metronome.timeSamples);

		var slider = Play.Get<NoteSlider>("Slider");
		var board = Board.GetInstance();
		slider.UpdatePositions();
		// The start lies at 0.5 rad on radius 140 and the end at 2 rad on ring 8's radius, both at
		// z -10; Vector3 equality allows a 1e-5 difference.
		Assert.Equal(new Vector3(Mathf.Cos(0.5f) * 140, Mathf.Sin(0.5f) * 140, -10), slider.positionStart);
		Assert.Equal(new Vector3(Mathf.Cos(2f) * board.GetRadiusAtIndex(8), Mathf.Sin(2f) * board.GetRadiusAtIndex(8), -10), slider.positionEnd);
		Host.Frame();
		// The arc's centre lies a radius away from both ends.
		Assert.Equal(slider.radius, Vector3.Distance(slider.positionStart, slider.positionCenter), 2);
		Assert.Equal(slider.radius, Vector3.Distance(slider.positionEnd, slider.positionCenter), 2);
		var mesh = slider.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(62, mesh.vertices.Length);
		// The texture's end cap, its first quarter, spans the arc's first 20 units; a shallower arc's
		// first segment is shorter than that.
		slider.curvature = 50;
		Host.Frame();
		// Half the distance between the sums of the first two vertex pairs is the distance between
		// the pairs' midpoints, the first segment's length.
		float step = Vector3.Distance(mesh.vertices[0] + mesh.vertices[1], mesh.vertices[2] + mesh.vertices[3]) / 2;
		Assert.InRange(step, 10, 20);
		// For example a 16-unit first segment gives 16 / 20 × 0.25 = 0.2 as the u of its far end.
		Assert.Equal(step / 20 * 0.25f, mesh.uv[2].x, 3);
		NoErrors();
	}

	[Fact]
	public void PlayMeasureClampsToTheSongSlidersWrapCurvatureAndAnglesAndGizmosSkipHiddenSpawners()
	{
		Play.Start("Dawn");
		Host.Run(2);
		var metronome = Metronome;
		metronome.PlayMeasure(99);
		// 99 clamps to the last measure, 11: 11 × 66144 = 727584; -5 goes to the count-in start,
		// the value the first frame of a level shows.
		Assert.Equal(11 * 12 * Sixteenth, metronome.timeSamples);
		metronome.PlayMeasure(-5);
		Assert.Equal(-12 * Sixteenth - 2 * Sixteenth + FrameSamples, metronome.timeSamples);

		var slider = Play.Get<NoteSlider>("Slider");
		// Curvature past ±1000 wraps to the other end, zero becomes 0.01, and values in range
		// stay.
		foreach (var (set, kept) in new[] { (1001f, -1000f), (-1001f, 1000f), (0f, 0.01f), (-5f, -5f) })
		{
			slider.curvature = set;
			Assert.Equal(kept, slider.curvature);
		}
		slider.angleStart = 7;
		slider.angleEnd = -0.1f;
		// Angles wrap within 0 to 2π: 7 is past 2π and becomes 0, -0.1 becomes 2π; angle 0 on
		// radius 140 puts the start at (140, 0, -10).
		Assert.Equal(0, slider.angleStart);
		Assert.Equal(2 * Mathf.PI, slider.angleEnd);
		Assert.Equal(new Vector3(140, 0, -10), slider.positionStart);
		slider.OnDrawGizmos();

		var measure = Play.Get<Measure>("Measure 1");
		var spawner = Children(measure)[0].GetComponent<NoteSpawner>();
		measure.HideNotes();
		Gizmos.color = Color.white;
		// A hidden spawner leaves the gizmo colour as set; a shown one sets it to cyan.
		spawner.OnDrawGizmos();
		Assert.Equal(Color.white, Gizmos.color);
		measure.ShowNotes();
		spawner.OnDrawGizmos();
		Assert.Equal(new Color(0, 1, 1), Gizmos.color);

		// Adds Test to the Game object and touches the screen for a frame; the only check is that
		// no error is printed.
		Play.Find("Game").AddComponent<Test>();
		Host.Touch(512, 384);
		Host.Frame();
		NoErrors();
	}

	static Transform[] Children(Measure measure) { return measure.transform.Cast<Transform>().ToArray(); }
	/// <summary>A note or the slider by its renderer, a spawner by its gizmo.</summary>
	static bool Showing(Transform child) { return child.renderer ? child.renderer.enabled : !child.GetComponent<NoteSpawner>().hidden; }
	static int Notes(Measure measure) { return Children(measure).Count(child => child.name == "Note(Clone)"); }

	static MetronomeBgm Metronome { get { return Play.Get<MetronomeBgm>("Game"); } }
	static HitTypeIndicator Shown { get { return Play.Get<HitTypeIndicator>("HitType"); } }

	/// <summary>Runs frames until a note is shown and not yet judged; the earliest such note.</summary>
	static Note NextNote()
	{
		Note note = null;
		// The assignment inside the condition keeps the note found, so the caller gets the one
		// that ended the loop.
		RunUntil(() => (note = Host.Live().Where(go => go.name == "Note(Clone)").Select(go => go.GetComponent<Note>())
			.FirstOrDefault(n => n.renderer.enabled && n.collider != null)) != null, 5);
		return note;
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		// At 30 frames a second, seconds × 30 bounds the loop; the final assertion fails the test
		// if the limit comes first.
		for (int i = 0; i < seconds * 30 && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	static void NoErrors() { Assert.DoesNotContain(Host.lines, line => line.StartsWith("[error]")); }
}
