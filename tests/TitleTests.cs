/*
 * Tests for the Intro title scene. The board's six rings fade in while the pulse ring grows, and a
 * pointer resting on the starting note near its beat judges it perfect and leads to the level
 * select. A click spawns a pulse that shrinks and is removed, and the starting note's hit windows
 * are checked by setting its distance and running OnHit by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void RingsFadeInPulsesGrowAndThePointerOnTheStartingNoteJudgesItAndLeavesForTheLevelSelect()
	{
		Play.Start("Intro");
		var board = Board.GetInstance();
		Host.Run(0.5f);
		Assert.Equal(6, board.rings.Length);
		Assert.InRange(board.alpha, 0.1f, 0.9f);
		var pulse = Play.Get<DrawCircle>("Pulse");
		float radius = pulse.radius;
		Host.Run(0.3f);
		Assert.True(pulse.radius > radius);
		Host.Run(1.5f);
		Assert.Equal(1f, board.alpha);

		var note = Play.Get<StartingNote>("StartingNote");
		Assert.NotNull(note.transform.Cast<Transform>().Single(t => t.name == "Trail(Clone)").GetComponent<Trail>());
		// A sixteenth is 5512 samples and a frame 1470: the note is judged two frames after the pointer lands.
		for (int i = 0; i < 200 && !(note.sampleDistance > 1500 && note.sampleDistance <= 3000); i++) Host.Frame();
		Vector3 screen = Camera.main.WorldToScreenPoint(note.transform.position);
		Host.Move(screen.x, screen.y);
		Host.Run(0.1f);
		Assert.Equal(HIT_TYPE.PERFECT, note.hitType);
		Assert.True(Play.Printed("[audio] MenuClick"));
		// One perfect gives 20 particles on the perfect emitter.
		Assert.Equal(20, Play.Get<GameParticleEmitter>("Game").perfectEmitter.particleCount);
		Host.Run(1.2f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void AClickSpawnsAPulseThatShrinksAway()
	{
		Play.Start("Intro");
		Play.ClickAt(new Vector3(300, 200, 0));
		Host.Frame();
		var click = Play.Find("ClickPulse(Clone)");
		// Its ring starts at radius 60, which draws 28 segments: 29 sections of two vertices.
		Assert.Equal(58, click.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Assert.Equal(300, click.transform.position.x, 2);
		Assert.Equal(200, click.transform.position.y, 2);
		Host.Run(0.3f);
		Assert.True(click.transform.localScale.x < 1);
		Host.Run(0.5f);
		// A destroyed object tests false.
		Assert.False(click);
	}

	[Fact]
	public void StartingNoteJudgesPerfectWithinHalfASixteenthNiceWithinTwoElseMiss()
	{
		Play.Start("Intro");
		Host.Run(2);
		var note = Play.Get<StartingNote>("StartingNote");
		// Perfect here is within half a sixteenth, 2756 samples, narrower than a level note's
		// 4134; nice runs to 11024; -11025 misses.
		foreach (var (distance, type) in new[] { (-2756, HIT_TYPE.PERFECT), (2757, HIT_TYPE.NICE), (11024, HIT_TYPE.NICE), (-11025, HIT_TYPE.MISS) })
		{
			note.sampleDistance = distance;
			// OnHit is a coroutine, stepped to its end by hand, so the hit type is set without
			// running frames.
			var hit = note.OnHit();
			while (hit.MoveNext()) { }
			Assert.Equal(type, note.hitType);
		}
	}
}
