// The start: registers the scenes, loads the first one, then runs frames and turns each typed command (one a
// line, screen pixels from the bottom left) into the player's input. The end of input quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Host.Load(Scenes.First);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			float x = w.Length > 1 ? Number(w[1]) : 0, y = w.Length > 2 ? Number(w[2]) : 0;
			switch (w[0])
			{
				case "wait": Host.Run(x); break;
				case "move": Host.Move(x, y); break;
				case "click": Host.Click(x, y); break;
				case "press": Host.Press(x, y); break;
				case "release": Host.Release(); break;
				case "touch": Host.Touch(x, y); Host.Frame(); break;
				case "tilt": Host.Tilt(w.Length > 1 && w[1] == "left" ? DeviceOrientation.LandscapeLeft : DeviceOrientation.LandscapeRight); break;
				case "focus": Host.Focus(w.Length > 1 && w[1] == "on"); break;
				case "find": Find(string.Join(" ", w.Skip(1))); break;
				case "quit": return;
				default: Console.WriteLine("commands: wait S, move X Y, click X Y, press X Y, release, touch X Y, tilt left|right, focus off|on, find NAME, quit"); break;
			}
		}
	}

	static float Number(string s) { float f; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0; }

	/// <summary>Each active object of that name: where it is in the world and on screen, shown or not, its alpha and text.</summary>
	static void Find(string name)
	{
		var found = Host.Live().Where(go => go.name == name).ToList();
		if (found.Count == 0) Console.WriteLine("no " + name);
		foreach (var go in found)
		{
			Vector3 world = go.transform.position, screen = Camera.main ? Camera.main.WorldToScreenPoint(world) : world;
			bool shown = false;
			float alpha = 0;
			var gui = go.guiTexture;
			if (gui) { Rect r = gui.pixelInset; screen = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0); shown = gui.enabled; alpha = gui.color.a; }
			else if (go.renderer) { shown = go.renderer.enabled; alpha = go.renderer.sharedMaterial.color.a; }
			var text = go.GetComponent<TextMesh>();
			Console.WriteLine(string.Format("{0} at {1} screen ({2:0}, {3:0}) shown={4} alpha={5:0.##}{6}", name, world, screen.x, screen.y, shown, alpha,
				text ? " text=\"" + text.text + "\"" : ""));
		}
	}
}
