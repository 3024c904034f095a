// The host's part: the scenes and prefabs that the scripts name, built in code from the project's own
// components with the fields a scene file would set. Silent clips stand in for the sounds and songs; the art
// is blank (the stand-in renderer draws nothing).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public static class Scenes
{
	public const string First = "Opening";
	public static readonly Color Gray = new Color(0.3f, 0.3f, 0.3f, 1);
	/// <summary>
	/// Prefabs made by Register and read by the scene builders, so Register must run before any
	/// scene is built.
	/// </summary>
	static GameObject _ring, _trail, _pulse, _click, _note, _background;

	/// <summary>Registers every scene and prefab; call it after Host.Reset for a new start.</summary>
	public static void Register()
	{
		_ring = Host.Asset("Ring", go => go.AddComponent<DrawCircle>());
		// The trail fades from opaque white to fully transparent white.
		_trail = Host.Asset("Trail", go => go.AddComponent<Trail>().colors = new[] { Color.white, new Color(1, 1, 1, 0) });
		_pulse = Host.Asset("Pulse", go => go.AddComponent<Pulse>());
		_click = Host.Asset("ClickPulse", go =>
		{
			// Private fields such as _radius are set by name through Host.Set; the click ring gets
			// a radius of 60.
			Host.Set(go.AddComponent<DrawCircle>(), "_radius", 60f);
			go.AddComponent<ClickObject>();
			go.AddComponent<PressClip>().time = 0.5f;
		});
		_note = Host.Asset("Note", go =>
		{
			// A 10 by 10 quad scaled by 6 makes each note 60 world units across.
			go.transform.localScale = new Vector3(6, 6, 1);
			Host.Set(go.AddComponent<Quad>(), "_size", new Vector2(10, 10));
			var note = go.AddComponent<Note>();
			note.noteActiveMaterial = new Material();
			// The trail renderer sits on a child named Trail, and Note reaches it only through
			// this field.
			note.trail = Child("Trail", go).AddComponent<TrailRenderer>();
		});
		_background = Host.Asset("Background", go => go.AddComponent<MeshRenderer>());
		// Registered under the path that Opening passes to Resources.Load, which asks the host for
		// a prefab before it looks for files.
		Host.Prefab("prefabs/ApplicationData", () => Host.Asset("ApplicationData", go =>
		{
			go.AddComponent<Levels>();
			// Each sound is a 0.2 s silent clip; the names are the keys SfxManager plays by, such
			// as NoteMiss from Level.NoteHit.
			go.AddComponent<SfxManager>().sounds = new[] { "MenuClick", "NoteMiss", "PlayClick", "StopClick" }
				.Select(name => new SfxData { name = name, audio = Clip(name, 0.2f) }).ToArray();
		}));

		Host.Scene(First, Opening);
		Host.Scene("Intro", Intro);
		Host.Scene("LevelSelect", LevelSelect);
		// The loading screen reuses the level select builder, so both scenes contain the same
		// objects.
		Host.Scene("LevelLoading", LevelSelect);
		// levels.xml holds an array of level lists; they are flattened, and each level becomes a
		// scene under its sceneToLoad name, with each loop pass capturing its own level in the
		// lambda.
		var xml = new XmlSerializer(typeof(List<LevelData>[]));
		// File.OpenRead throws if levels.xml is missing, after the named scenes above are already
		// registered.
		using (var file = File.OpenRead(Path.Combine(Application.dataPath, "Resources", "levels.xml")))
			foreach (LevelData level in ((List<LevelData>[])xml.Deserialize(file)).SelectMany(list => list))
				Host.Scene(level.sceneToLoad, () => Level(level));
	}

	/// <summary>
	/// Stereo at 44100 Hz; the length is truncated to whole samples, so 0.2 s gives 8820 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false); }

	static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Button<T>(string name, GameObject parent, float x, float y) where T : HudButton
	{
		var go = Child(name, parent);
		// An 80 pixel square with its bottom left corner at (x, y) in screen pixels from the
		// bottom left; on a 1024 by 768 screen, x 924 leaves a 20 pixel margin on the right.
		go.AddComponent<GUITexture>().pixelInset = new Rect(x, y, 80, 80);
		return go.AddComponent<T>();
	}

	static TextMesh Text(string name, GameObject parent, float x, float y) { return Child(name, parent, x, y).AddComponent<TextMesh>(); }

	/// <summary>Every scene's camera, with the Background that keeps one persistent backdrop.</summary>
	static void AddCamera()
	{
		// Placed at z -100 so forward rays cast from screen points reach objects at any z above
		// -100.
		var go = Child("Global Game Camera", null, 0, 0, -100);
		go.tag = "MainCamera";
		// An orthographic size of 1000 on a 768 pixel high screen gives about 2.6 world units per
		// pixel (2000 / 768).
		go.AddComponent<Camera>().orthographicSize = 1000;
		go.AddComponent<Background>().BackgroundPrefab = _background;
	}

	static Board AddBoard(GameObject game)
	{
		var go = Child("Board", game);
		var board = go.AddComponent<Board>();
		Host.Set(board, "_ringObject", _ring);
		board.TrailPrefab = _trail;
		go.AddComponent<FadeBoardOnDestroy>().fadeOutTime = 0.5f;
		return board;
	}

	static GameParticleEmitter AddParticles(GameObject game)
	{
		var particles = game.AddComponent<GameParticleEmitter>();
		particles.normalEmitter = Child("Normal", game).AddComponent<ParticleEmitter>();
		particles.perfectEmitter = Child("Perfect", game).AddComponent<ParticleEmitter>();
		particles.missEmitter = Child("Miss", game).AddComponent<ParticleEmitter>();
		// Each emitter gets a renderer because AssignColors sets colours on the normal and perfect
		// emitters' materials.
		foreach (var emitter in new[] { particles.normalEmitter, particles.perfectEmitter, particles.missEmitter })
			emitter.gameObject.AddComponent<MeshRenderer>();
		return particles;
	}

	static void Opening()
	{
		// Only this scene instantiates ApplicationData, whose Levels and SfxManager later scenes
		// reach through their static accessors.
		Object.Instantiate(Resources.Load("prefabs/ApplicationData"));
		AddCamera();
		var video = new GameObject("Opening").AddComponent<OpeningVideo>();
		video.introMoviePath = "opening.mov";
		// Must match a registered scene name; Intro is registered in Register.
		video.nextScene = "Intro";
	}

	static void Intro()
	{
		AddCamera();
		var game = Child("Game", null);
		AddBoard(game);
		var note = Child("StartingNote", game);
		note.transform.localScale = new Vector3(60, 60, 1);
		// The Quad is added before the collider so the sphere has a mesh to fit; a 1 by 1 quad
		// under a scale of 60 gives a hit radius of 30 units.
		note.AddComponent<Quad>();
		note.AddComponent<SphereCollider>();
		var starting = note.AddComponent<StartingNote>();
		starting.startingRingIndex = 1;
		starting.angleUpdateSpeed = 0.05f;
		starting.growTime = 1;
		starting.waitTime = 1;
		starting.maxScale = new Vector3(90, 90, 1);
		Child("Gray", game).AddComponent<MeshRenderer>();
		var logo = Child("PulseLogo", game, 0, 0, -10);
		logo.AddComponent<MeshRenderer>();
		logo.AddComponent<AlphaCap>().alphaMax = 0.9f;
		var intro = game.AddComponent<Intro>();
		intro.PulsePrefab = _pulse;
		intro.pulseLogo = logo;
		intro.primaryColor = new Color(0, 1, 1, 1);
		intro.secondaryColor = new Color(1, 1, 1, 1);
		game.AddComponent<MetronomeEmpty>();
		AddParticles(game);
		Child("ClickPulse", null).AddComponent<ClickPulse>().PulseObject = _click;
	}

	/// <summary>The level select and the loading screen: one screen, shown as a scene of each name.</summary>
	static void LevelSelect()
	{
		AddCamera();
		var click = Child("Click", null);
		click.AddComponent<ParticleEmitter>();
		click.AddComponent<Click>();
		// The corner buttons sit 20 pixels in from the edges; y 344 centres an 80 pixel button at
		// 384, half of the 768 pixel height.
		Button<ReverseButton>("Reverse", null, 20, 344);
		Button<ForwardButton>("Forward", null, 924, 344);
		Button<ClickTwitter>("Twitter", null, 20, 20);
		Button<CPButton>("Studio", null, 924, 20);

		// The item's markers wake before the loading screen, which shows the level through them in its Awake.
		var item = Child("LevelSelectItem", null);
		var select = item.AddComponent<LevelSelectItem>();
		select.titleText = Text("Title", item, 0, 200);
		select.artistText = Text("Artist", item, 0, 120);
		select.hudDifficulty = Child("Difficulty", item).AddComponent<HudDifficulty>();
		// Five difficulty markers, each a 40 by 40 quad under the Difficulty object.
		select.hudDifficulty.indicators = Enumerable.Range(0, 5).Select(i =>
		{
			var marker = Child("Marker", select.hudDifficulty.gameObject);
			Host.Set(marker.AddComponent<Quad>(), "_size", new Vector2(40, 40));
			return marker.AddComponent<HudDifficultyIndicator>();
		}).ToArray();
		// Create reads the bar's size.x as its full width, so the 600 wide size must be set before
		// Create runs.
		select.progress = Child("Progress", item, 0, -120).AddComponent<Quad>();
		Host.Set(select.progress, "_size", new Vector2(600, 10));
		var screen = Child("LoadingScreen", null);
		item.transform.parent = screen.transform;
		screen.AddComponent<LoadingScreen>().levelSelectItem = item;
		screen.AddComponent<FadeOnDestroy>().fadeOutTime = 0.3f;
	}

	/// <summary>A level: the board, a measure of note spawners per measure of the song, a slider, the HUD.</summary>
	static void Level(LevelData data)
	{
		AddCamera();
		var game = Child("Game", null);
		game.AddComponent<Game>();
		var level = game.AddComponent<Level>();
		var metronome = game.AddComponent<MetronomeBgm>();
		// The song is a silent clip as long as the level's data says, at 44100 samples a second.
		var song = Clip(data.title, data.lengthInSeconds);
		Host.Set(metronome, "_bgm", song);
		level.notePrefab = _note;
		level.particles = AddParticles(game);
		AddBoard(game);

		// Integer division drops any part measure: a 60 s song has 2,646,000 samples, 480 after
		// the first division and 40 measures after the second.
		int measures = song.samples / 5512 / 12;
		for (int m = 0; m < measures; m++)
		{
			var measure = Child("Measure", game).AddComponent<Measure>();
			measure.id = m;
			foreach (int beat in new[] { 0, 6 })
			{
				var spawner = Child("Spawner", measure.gameObject).AddComponent<NoteSpawner>();
				spawner.beat = beat;
				// Each spawner's start angle moves 0.7 per measure and 0.5 per beat, and its arc
				// spans 1.5; measure 2, beat 6 starts at 4.4 and ends at 5.9.
				spawner.startingAngle = m * 0.7f + beat * 0.5f;
				spawner.endingAngle = spawner.startingAngle + 1.5f;
			}
			// Only measure 1 gets a slider, ending at beat 8.
			if (m != 1) continue;
			var slider = Child("Slider", measure.gameObject).AddComponent<NoteSlider>();
			slider.level = level;
			slider.beatEnd = 8;
			Host.Set(slider, "_angleStart", 0.5f);
			Host.Set(slider, "_angleEnd", 2f);
			Host.Set(slider, "_curvature", 200f);
		}

		var hud = Child("Hud", game).AddComponent<Hud>();
		// The pause button sits in the top right: 668 plus 80 leaves 20 pixels below the 768 pixel
		// top.
		hud.pauseButton = Button<PauseButton>("Pause", hud.gameObject, 924, 668).gameObject;
		hud.pauseMenu = Child("PauseMenu", hud.gameObject);
		Child("Overlay", hud.pauseMenu, 0, 0, -50).AddComponent<MeshRenderer>().gameObject.AddComponent<PauseOverlayFade>();
		// Play, Restart and Stop sit 100 pixels apart; Restart spans 472 to 552, centred on 512,
		// the middle of a 1024 pixel width.
		hud.playButton = Button<PlayButton>("Play", hud.pauseMenu, 372, 344).gameObject;
		hud.restartButton = Button<RestartButton>("Restart", hud.pauseMenu, 472, 344).gameObject;
		hud.stopButton = Button<StopButton>("Stop", hud.pauseMenu, 572, 344).gameObject;
		hud.pauseMenu.AddComponent<PauseMenu>();
		hud.artistName = Text("ArtistName", hud.gameObject, 0, -900).gameObject;
		hud.artistName.AddComponent<ArtistName>();
		var progress = Child("Progress", hud.gameObject, 0, 950);
		Host.Set(Child("Color", progress).AddComponent<Quad>(), "_size", new Vector2(1200, 10));
		Host.Set(Child("Mask", progress, 0, 0, -1).AddComponent<Quad>(), "_size", new Vector2(1200, 10));
		progress.AddComponent<ProgressItem>();
		Child("PerfectFlash", hud.gameObject, 0, 0, -60).AddComponent<MeshRenderer>().gameObject.AddComponent<PerfectFlash>();
		var hitType = Child("HitType", hud.gameObject, -1100, 800).AddComponent<HitTypeIndicator>();
		hitType.line = Child("Line", hitType.gameObject).AddComponent<Quad>();
		hitType.type = Text("Type", hitType.gameObject, 0, 40);
		hitType.num = Text("Num", hitType.gameObject, 0, -40);
	}
}
