// Stand-in for iTween, the tweening library: MoveTo, ScaleTo and ValueTo with the arguments the game
// passes, run as a component on the target; linear over scaled time, callbacks sent by method name.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// One running tween on its GameObject. Arguments read: position or path (moves along the points
/// in world space, path from its first point), x/y/z (scale), from/to (value), time or speed,
/// delay, looptype, onupdate (ValueTo hands it the value) and oncomplete (when a tween that does
/// not loop ends; the component then removes itself). Every tween is linear.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Value }

	Kind kind;
	Hashtable args;
	Vector3[] points;
	float time, delay, begin;
	bool running, backwards;

	/// <summary>A table of the arguments given as name, value, name, value...</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable();
		foreach (DictionaryEntry entry in args)
			tween.args[((string)entry.Key).ToLowerInvariant()] = entry.Value;
		tween.delay = Number("delay", tween.args, 0f);
		tween.begin = Time.time;
	}

	static float Number(string key, Hashtable args, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	/// <summary>Takes the start and end values when the delay is over.</summary>
	void Begin()
	{
		if (kind == Kind.Move)
		{
			var path = args["path"] as Transform[];
			points = path != null ? path.Select(p => p.position).ToArray()
				: new[] { transform.position, (Vector3)args["position"] };
		}
		else if (kind == Kind.Scale)
		{
			var from = transform.localScale;
			points = new[] { from, new Vector3(Number("x", args, from.x), Number("y", args, from.y), Number("z", args, from.z)) };
		}
		else
			points = new[] { new Vector3(Number("from", args, 0f), 0, 0), new Vector3(Number("to", args, 0f), 0, 0) };
		time = args.ContainsKey("speed") ? Length() / Number("speed", args, 1f) : Number("time", args, 1f);
		running = true;
	}

	void Update()
	{
		if (args == null || Time.time - begin < delay) return;
		if (!running) Begin();
		float done = time > 0 ? Mathf.Clamp01((Time.time - begin - delay) / time) : 1f;
		var value = At(backwards ? 1f - done : done);
		if (kind == Kind.Move) transform.position = value;
		else if (kind == Kind.Scale) transform.localScale = value;
		if (kind == Kind.Value) Send("onupdate", value.x);
		else Send("onupdate");
		if (done < 1f) return;

		var loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		if (loop == LoopType.none)
		{
			Send("oncomplete");
			Destroy(this);
			return;
		}
		begin += delay + time;
		delay = 0f;
		if (loop == LoopType.pingPong) backwards = !backwards;
	}

	float Length()
	{
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
			length += Vector3.Distance(points[i - 1], points[i]);
		return length;
	}

	/// <summary>The point at a fraction of the way along the points.</summary>
	Vector3 At(float fraction)
	{
		float left = fraction * Length();
		for (int i = 1; i < points.Length; i++)
		{
			float step = Vector3.Distance(points[i - 1], points[i]);
			if (left <= step || i == points.Length - 1)
				return step > 0f ? Vector3.Lerp(points[i - 1], points[i], left / step) : points[i];
			left -= step;
		}
		return points[0];
	}

	/// <summary>Calls the method named under key on every script of the object that has it.</summary>
	void Send(string key, params object[] values)
	{
		var name = args == null ? null : args[key] as string;
		if (name == null) return;
		foreach (var script in GetComponents<MonoBehaviour>())
		{
			MethodInfo method = null;
			for (var type = script.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == values.Length);
			if (method == null) continue;
			try { method.Invoke(script, values); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
