// Stand-in for iTween, the tweening plug-in the game's scripts call. This is a small replacement written
// from those calls, not the plug-in: no network, no real service. Each tween is an `iTween` component on the
// tweened GameObject, advanced in its Update on the engine's clock (scaled time, or the unscaled clock with
// "ignoretimescale"). Supported: Hash, FloatUpdate, ValueTo (float from/to), MoveTo, MoveBy, ScaleTo, Stop.
// Keys: from, to, time (default 1), delay (same clock as the tween), x, y, z, islocal, easetype (an EaseType
// or its name; default easeOutExpo), ignoretimescale, onupdate, oncomplete (SendMessage to the tweened object).
// Start values are taken when the tween begins (after its delay). A new MoveTo/MoveBy or ScaleTo on an object
// cancels the unfinished tweens of the same kind there. time 0 with no delay applies at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack }

	enum Kind { Value, Move, Scale }

	static readonly List<iTween> live = new List<iTween>();

	Kind kind;
	bool relative, isLocal, ignoreTimeScale, started, finished;
	float time, delayLeft, elapsed, valueFrom, valueTo;
	EaseType ease = EaseType.easeOutExpo;
	Hashtable args;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		if (args.Length % 2 != 0)
			Debug.LogError("iTween.Hash: odd number of arguments");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			object key = args[i] is string ? ((string)args[i]).ToLowerInvariant() : args[i];
			h[key] = args[i + 1];
		}
		return h;
	}

	/// <summary>Eases current toward target: current + (target - current) * speed * Time.deltaTime.</summary>
	public static float FloatUpdate(float current, float target, float speed)
	{
		return current + (target - current) * speed * Time.deltaTime;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }

	/// <summary>Cancels every tween on target; their onupdate/oncomplete never fire again.</summary>
	public static void Stop(GameObject target)
	{
		Cancel(target, null);
	}

	static void Cancel(GameObject target, Kind? onlyKind)
	{
		for (int i = live.Count - 1; i >= 0; i--)
		{
			iTween t = live[i];
			if (t == null)
			{
				live.RemoveAt(i);
				continue;
			}
			if (t.gameObject != target || (onlyKind.HasValue && t.kind != onlyKind.Value))
				continue;
			t.finished = true;
			live.RemoveAt(i);
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool relative)
	{
		if (target == null)
			return;
		if (args == null)
			args = new Hashtable();
		if (kind != Kind.Value)
			Cancel(target, kind);
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.relative = relative;
		t.args = args;
		t.time = Mathf.Max(0, Num(args, "time", 1));
		t.delayLeft = Num(args, "delay", 0);
		t.isLocal = Flag(args, "islocal");
		t.ignoreTimeScale = Flag(args, "ignoretimescale");
		t.valueFrom = Num(args, "from", 0);
		t.valueTo = Num(args, "to", 0);
		object e = args["easetype"];
		if (e is EaseType)
			t.ease = (EaseType)e;
		else if (e is string)
			t.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)e, true);
		if (!live.Contains(t))
			live.Add(t);
		if (t.time <= 0 && t.delayLeft <= 0)
			t.Advance(0);
	}

	static float Num(Hashtable a, string key, float def)
	{
		object v = a[key];
		return v == null ? def : Convert.ToSingle(v);
	}

	static bool Flag(Hashtable a, string key)
	{
		object v = a[key];
		return v is bool && (bool)v;
	}

	void OnEnable()
	{
		if (!live.Contains(this))
			live.Add(this);
	}

	void OnDestroy()
	{
		live.Remove(this);
	}

	void Update()
	{
		Advance(ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
	}

	void Advance(float dt)
	{
		if (finished)
			return;
		if (!started)
		{
			delayLeft -= dt;
			if (delayLeft > 0)
				return;
			dt = -delayLeft;
			Begin();
		}
		elapsed += dt;
		float p = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		Apply(Ease(ease, p));
		if (p >= 1)
			Finish();
	}

	void Begin()
	{
		started = true;
		if (kind == Kind.Value)
			return;
		from = kind == Kind.Scale ? transform.localScale : (isLocal ? transform.localPosition : transform.position);
		Vector3 baseValue = relative ? Vector3.zero : from;
		Vector3 end = new Vector3(
			args["x"] != null ? Num(args, "x", 0) : baseValue.x,
			args["y"] != null ? Num(args, "y", 0) : baseValue.y,
			args["z"] != null ? Num(args, "z", 0) : baseValue.z);
		to = relative ? from + end : end;
	}

	void Apply(float k)
	{
		string onupdate = args["onupdate"] as string;
		if (kind == Kind.Value)
		{
			float v = valueFrom + (valueTo - valueFrom) * k;
			if (!string.IsNullOrEmpty(onupdate))
				gameObject.SendMessage(onupdate, v);
			return;
		}
		Vector3 v3 = from + (to - from) * k;
		if (kind == Kind.Scale)
			transform.localScale = v3;
		else if (isLocal)
			transform.localPosition = v3;
		else
			transform.position = v3;
		if (!string.IsNullOrEmpty(onupdate))
			gameObject.SendMessage(onupdate);
	}

	void Finish()
	{
		finished = true;
		live.Remove(this);
		Destroy(this);
		string oncomplete = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(oncomplete))
			gameObject.SendMessage(oncomplete);
	}

	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f;
		switch (e)
		{
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: { float u = t - 1; return 1 + u * u * ((s + 1) * u + s); }
			default: return t;
		}
	}
}
