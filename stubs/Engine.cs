// Stand-in for the game engine's object model: objects and their null rule, game objects, components,
// the transform tree, messages and coroutines. It is not the engine: it runs the scripts' own code the way
// the engine calls it, and draws nothing. The host's side of it is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] private string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (o) Host._toDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { if (o) Host.DestroyNow(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			if (IsNull(o)) throw new ArgumentNullException("target"); // as in the engine: there is nothing to keep
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go) go._keep = true;
		}

		public static Object Instantiate(Object original) { return Host.Copy(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Copy(original, position); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Host.Live().SelectMany(go => go._components).Where(type.IsInstanceOfType).ToList();
			var array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public Renderer renderer { get { return _go.renderer; } }
		public Collider collider { get { return _go.collider; } }
		public Camera camera { get { return _go.camera; } }
		public AudioSource audio { get { return _go.audio; } }
		public Animation animation { get { return _go.animation; } }
		public GUITexture guiTexture { get { return _go.guiTexture; } }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public Component GetComponent(string type) { return _go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _go.GetComponent<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.SendMessageUpwards(method, value, options); }
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.BroadcastMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { _go.SendMessage(method, null, options); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { _go.SendMessageUpwards(method, null, options); }
		public void BroadcastMessage(string method, SendMessageOptions options) { _go.BroadcastMessage(method, null, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool _enabled = true;
		[NonSerialized] internal bool _awake, _started, _live;
		public bool enabled { get { return _enabled; } set { _enabled = value; Host.UpdateLive(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Host.Print(message == null ? "Null" : message.ToString()); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Host.FindMethods(GetType(), methodName).First(m => m.GetParameters().Length == 0);
			return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, new object[0]), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in Host._coroutines.Where(c => c.owner == this && c.name == methodName)) c.done = true;
		}
		public void StopAllCoroutines() { foreach (var c in Host._coroutines.Where(c => c.owner == this)) c.done = true; }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object waitFor;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _asset, _keep, _activeSelf = true;
		private Transform _transform;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_asset = Host._assetDepth > 0;
			_transform = (Transform)AddComponent(typeof(Transform));
			if (!_asset) Host._objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return _activeSelf; } set { _activeSelf = value; Host.Activated(this); } }

		public void SetActiveRecursively(bool state)
		{
			_activeSelf = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
			Host.Activated(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type) { return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return GetComponent(Host.TypeNamed(type)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(Host.TypeNamed(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!GetComponent(need.type)) AddComponent(need.type);
			var c = Host.Attach(this, type);
			var sphere = c as SphereCollider;
			var filter = GetComponent<MeshFilter>();
			if (sphere && filter && filter.sharedMesh) sphere.Fit(filter.sharedMesh);
			Host.Wake(this);
			return c;
		}

		public static GameObject Find(string name)
		{
			var roots = Host.Live().Where(go => go.transform.parent == null);
			var parts = name.TrimStart('/').Split('/');
			var candidates = name.StartsWith("/") ? roots : Host.Live();
			foreach (var go in candidates.Where(g => g.name == parts[0]))
			{
				Transform t = go.transform;
				for (int i = 1; t && i < parts.Length; i++)
					t = t._children.FirstOrDefault(ch => ch.name == parts[i] && ch.gameObject._activeSelf);
				if (t) return t.gameObject;
			}
			return null;
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(new[] { this }, method, value, options);
		}
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t; t = t.parent) chain.Add(t.gameObject);
			Host.Send(chain, method, value, options);
		}
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(Host.Tree(this), method, value, options);
		}
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent) _parent._children.Remove(this);
				_parent = value;
				if (value) value._children.Add(this);
				position = world;
				Host.Activated(gameObject);
			}
		}

		public Vector3 lossyScale { get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; } }
		public Vector3 position
		{
			get { return _parent ? _parent.position + Vector3.Scale(_parent.lossyScale, localPosition) : localPosition; }
			set
			{
				if (!_parent) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale, d = value - _parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = lossyScale, p = position;
				var inv = new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
				return new Matrix4x4 { scale = inv, offset = -Vector3.Scale(p, inv) };
			}
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
