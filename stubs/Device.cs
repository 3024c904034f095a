// Stand-in for the game engine's services and devices: time, input, screen, scenes and resources, cameras and
// raycasts, audio, rendering (it draws nothing), preferences, logging, the movie player. Each does what the
// scripts rely on: the renderer and the devices only keep state, and what would be seen or heard is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }
	public enum iPhoneMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Time
	{
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>A fixed step: one frame at the target frame rate, 30 when none is set.</summary>
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool _held, _down, _downNext;
		internal static Touch? _touchNext;
		static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; }
		public static Touch[] touches { get { return _touches; } }
		public static int touchCount { get { return _touches.Length; } }
		/// <summary>
		/// The button index is ignored in this stub, so every button reads the one held state;
		/// Unity keeps each button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return _held; }
		/// <summary>
		/// Only Fire1 is known in this stub, and any other name reads false; Unity takes names from
		/// its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && _down; }

		internal static void BeginFrame()
		{
			_down = _downNext;
			_downNext = false;
			_touches = _touchNext.HasValue ? new[] { _touchNext.Value } : new Touch[0];
			_touchNext = null;
		}

		internal static void Clear()
		{
			_held = _down = _downNext = false;
			_touchNext = null;
			_touches = new Touch[0];
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public static class Screen
	{
		static ScreenOrientation _orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// Width and height are fixed at 1024 by 768 in this stub; in Unity they report the real
		/// screen size.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation
		{
			get { return _orientation; }
			set { if (value != _orientation) Host.Print("[screen] turned to " + value); _orientation = value; }
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>The folder that holds Resources/: the build output, unless the host points it elsewhere.</summary>
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>
		/// Always true in this stub; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; }
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name); }
		/// <summary>The browser is a host program: the address is printed.</summary>
		public static void OpenURL(string url) { Host.Print("[url] " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab = Host.LoadPrefab(path);
			if (prefab) return prefab;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string ext in new[] { ".xml", ".txt" })
				if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
			// A .mat file gives a blank material with its name; its contents are not read, unlike
			// Unity, which loads the saved properties.
			if (File.Exists(file + ".mat")) return new Material { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values stay in memory only in this stub; Unity keeps them on disk across runs.
		/// </summary>
		internal static readonly Dictionary<string, float> _values = new Dictionary<string, float>();
		public static float GetFloat(string key, float defaultValue = 0) { return _values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message + ""); }
		public static void LogWarning(object message) { Host.Print("[warning] " + message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the ray in the scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>The device's movie player: the movie is printed, not shown.</summary>
	public static class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
			Host.Print("[movie] " + path);
		}
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	// ---- cameras and physics ----

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Host.Live().Where(go => go.tag == "MainCamera").Select(go => go.camera).FirstOrDefault(c => c && c.enabled); }
		}

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// This stub treats every camera as orthographic and unrotated; Unity applies the camera's
		/// real projection and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		/// <summary>
		/// The ray always points along +z in this stub, whatever the camera's rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		/// <summary>Fits the sphere to a mesh's bounds, as when it is added to an object with a mesh.</summary>
		internal void Fit(Mesh mesh)
		{
			if (mesh.vertices.Length == 0) return;
			Vector3 min = mesh.vertices[0], max = min;
			foreach (var v in mesh.vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			center = (min + max) / 2;
			Vector3 e = (max - min) / 2;
			radius = Math.Max(e.x, Math.Max(e.y, e.z));
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled sphere collider of an active object along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var sphere in Host.Live().SelectMany(go => go._components).OfType<SphereCollider>().Where(s => s.enabled))
			{
				Vector3 s = sphere.transform.lossyScale;
				float r = sphere.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				Vector3 oc = ray.origin - (sphere.transform.position + Vector3.Scale(s, sphere.center));
				float b = Vector3.Dot(oc, ray.direction), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0) t = -b + (float)Math.Sqrt(disc);
				if (t >= 0 && t <= distance && t < hit.distance) hit = new RaycastHit { collider = sphere, distance = t };
			}
			return hit.collider;
		}
	}

	// ---- rendering: state only ----

	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		[NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		public int renderQueue = 2000;

		public Material() { name = "Material"; }
		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>An unset colour reads white, as the shaders' defaults do.</summary>
		public Color GetColor(string property) { return _colors.TryGetValue(property, out var c) ? c : Color.white; }
		public void SetColor(string property, Color value) { _colors[property] = value; }
		public float GetFloat(string property) { return _floats.TryGetValue(property, out var f) ? f : 0; }
		public void SetFloat(string property, float value) { _floats[property] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material _material;
		[NonSerialized] bool _own;

		/// <summary>A renderer with none gets a blank material of its own: missing art is a blank placeholder.</summary>
		public Material sharedMaterial
		{
			get { if (!_material) _material = new Material(); return _material; }
			set { _material = value; _own = false; }
		}

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get { if (!_own) { _material = new Material(sharedMaterial); _own = true; } return _material; }
			set { _material = value; _own = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public Mesh() { name = "Mesh"; }
		public void Clear() { vertices = normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (!sharedMesh) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture2D : Object { }

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>True in the frame the pointer goes down inside the rect; GUI y runs from the top.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Input._down && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public int particleCount;
		/// <summary>
		/// Only the count grows in this stub; no particles are made, moved or drawn, unlike Unity.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] readonly List<AnimationState> _states = new List<AnimationState>();
		public bool isPlaying { get; private set; }
		public IEnumerator GetEnumerator() { return _states.GetEnumerator(); }
	}

	// ---- audio: a silent device whose play position moves with frame time ----

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		/// <summary>A silent clip of the given length.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public float panLevel = 1, pitch = 1;
		[NonSerialized] double _position;
		public bool isPlaying { get; private set; }
		public int timeSamples { get { return (int)_position; } set { _position = value; } }

		public void Play()
		{
			isPlaying = clip;
			if (clip) Host.Print("[audio] " + clip.name);
		}
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; _position = 0; }

		/// <summary>Moves the play position by one frame; a clip that ends stops at its last sample.</summary>
		internal void Advance()
		{
			if (!isPlaying || !clip) return;
			_position += Time.deltaTime * clip.frequency * pitch;
			if (_position >= clip.samples) { _position = clip.samples; isPlaying = false; }
		}
	}
}
