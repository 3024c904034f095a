// Stand-in for iTween, a tweening plug-in that no package registry serves: a small working replacement with
// the calls the scripts make. A tween runs on its target over "time" (or at "speed") after "delay", eased
// ("linear", else a default ease-out curve); it calls "onupdate" with each value and "oncomplete" at the end
// through SendMessage on the target. Keys ignore case.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	string _kind;
	Hashtable _args;
	float _elapsed, _delay, _time, _from, _to;
	bool _begun;
	Vector3 _fromVector, _toVector;
	Material[] _materials;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "position"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	/// <summary>Fades the alpha of "_Color" on the target's materials and its children's to "amount" (or "alpha").</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		var tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = new Hashtable();
		foreach (DictionaryEntry e in args) tween._args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		tween._delay = tween.Number("delay", 0);
		tween._time = tween.Number("time", 1);
	}

	float Number(string key, float fallback) { return _args.Contains(key) ? Convert.ToSingle(_args[key]) : fallback; }

	void Begin()
	{
		if (_kind == "position") { _fromVector = transform.position; _toVector = (Vector3)_args["position"]; }
		if (_kind == "scale") { _fromVector = transform.localScale; _toVector = (Vector3)_args["scale"]; }
		if (_args.Contains("speed") && !_args.Contains("time")) _time = Vector3.Distance(_fromVector, _toVector) / Number("speed", 1);
		if (_kind == "value") { _from = Number("from", 0); _to = Number("to", 1); }
		if (_kind == "fade")
		{
			_to = Number("amount", Number("alpha", 0));
			_materials = Host.Tree(gameObject).Select(go => go.renderer).Where(r => r).Select(r => r.material).ToArray();
			_from = _materials.Length > 0 ? _materials[0].GetColor("_Color").a : 0;
		}
		_begun = true;
	}

	public void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay) return;
		if (!_begun) Begin();
		float t = _time <= 0 ? 1 : Mathf.Clamp01((_elapsed - _delay) / _time);
		float eased = "linear".Equals(_args["easetype"] + "") ? t : 1 - (1 - t) * (1 - t);
		if (_kind == "position") transform.position = Vector3.Lerp(_fromVector, _toVector, eased);
		if (_kind == "scale") transform.localScale = Vector3.Lerp(_fromVector, _toVector, eased);
		float value = _from + (_to - _from) * eased;
		if (_kind == "fade")
			foreach (var m in _materials) { Color c = m.GetColor("_Color"); c.a = value; m.SetColor("_Color", c); }
		if (_kind == "value" && _args.Contains("onupdate")) gameObject.SendMessage((string)_args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
		if (t < 1) return;
		Destroy(this);
		if (_args.Contains("oncomplete")) gameObject.SendMessage((string)_args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}
}
