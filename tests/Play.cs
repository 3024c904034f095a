// Test helper: a new start at a scene built by the example's host, and the player's input on it.
using System.Linq;
using UnityEngine;
using Xunit;

// One engine stand-in per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A new start: the first scene (which sets up the application's data), then at once the scene asked for.</summary>
	public static void Start(string scene)
	{
		Host.Reset();
		Scenes.Register();
		Host.Load(Scenes.First);
		if (scene != Scenes.First) Host.Load(scene);
	}

	public static GameObject Find(string name) { return Host.Live().First(go => go.name == name); }
	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	public static bool Printed(string line) { return Host.lines.Contains(line); }

	/// <summary>A click on a HUD button: the pointer goes down in the middle of its texture for one frame.</summary>
	public static void Click(string button)
	{
		Rect r = Find(button).guiTexture.pixelInset;
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	/// <summary>A click on the screen point where the main camera shows this world position.</summary>
	public static void ClickAt(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		Host.Click(s.x, s.y);
	}
}
