// Stand-in for the iTween tweening kit: a tween waits its delay, runs its time with its ease, then
// sends oncomplete to oncompletetarget (default: the tweened object). Unknown keys are ignored.
// iTweenExtensions holds the shortcut calls and PutOnPath.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, linear, easeInOutQuint, easeInQuint }

	string kind;
	Hashtable args;
	float delay, time, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	Vector3 from, to;
	bool began;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd trailing key is dropped here without a value, unlike iTween, which logs an error
		// and returns null when Hash gets an odd number of arguments.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotateby", args); }
	// An editor gizmo: draws nothing.
	public static void DrawPath(Transform[] path) { }

	internal static void Launch(GameObject target, string kind, Hashtable args)
	{
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = t.Get("time", 1f);
		t.delay = t.Get("delay", 0f);
		// The easetype value is cast straight to the enum, so an ease given by name as a string
		// throws here, while iTween also accepts string names.
		if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
	}

	float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!began)
		{
			began = true;
			from = kind == "fade" ? new Vector3(Alpha(), 0, 0) : kind.StartsWith("rotate") ? transform.eulerAngles : kind == "scale" ? transform.localScale : transform.position;
			var by = new Vector3(Get("x", 0), Get("y", 0), Get("z", 0));
			to = kind == "moveby" ? from + by : kind == "rotateby" ? from + by * 360f : kind == "shake" ? by
				: kind == "fade" ? new Vector3(Get("alpha", 0), 0, 0) : new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
		}
		float t = time <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Apply(t);
		if (t < 1f) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
	}

	void Apply(float t)
	{
		var v = Vector3.Lerp(from, to, Ease(t));
		var p = transform.position;
		switch (kind)
		{
		case "move":
		case "moveby":
			// Only the axes given are moved, so physics keeps the others.
			transform.position = new Vector3(args.ContainsKey("x") ? v.x : p.x, args.ContainsKey("y") ? v.y : p.y, args.ContainsKey("z") ? v.z : p.z);
			break;
		case "rotate":
		case "rotateby":
			transform.eulerAngles = v;
			break;
		case "scale":
			transform.localScale = v;
			break;
		case "shake":
			float k = t < 1f ? 1f - t : 0f;
			// The z amount is ignored and the shake stays in x and y, unlike iTween's
			// ShakePosition, which also shakes along z.
			transform.position = from + new Vector3(to.x * (UnityEngine.Random.value * 2 - 1), to.y * (UnityEngine.Random.value * 2 - 1), 0) * k;
			break;
		case "fade":
			foreach (var r in GetComponentsInChildren<SpriteRenderer>()) r.color = new Color(r.color.r, r.color.g, r.color.b, v.x);
			break;
		}
	}

	float Alpha()
	{
		var r = GetComponentsInChildren<SpriteRenderer>().FirstOrDefault();
		return r ? r.color.a : 1f;
	}

	float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.linear: return t;
		case EaseType.easeInQuint: return t * t * t * t * t;
		case EaseType.easeInOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - Mathf.Pow(2 - 2 * t, 5) / 2;
		default: return t >= 1f ? 1f : 1 - Mathf.Pow(2, -10 * t);
		}
	}
}

public static class iTweenExtensions
{
	public static void MoveTo(this GameObject target, Vector3 position, float time, float delay = 0f)
	{
		iTween.Launch(target, "move", iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", time, "delay", delay));
	}
	public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay = 0f)
	{
		iTween.Launch(target, "scale", iTween.Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time, "delay", delay));
	}
	public static void FadeTo(this GameObject target, float alpha, float time, float delay = 0f)
	{
		iTween.Launch(target, "fade", iTween.Hash("alpha", alpha, "time", time, "delay", delay));
	}
	public static void ShakePosition(this GameObject target, Vector3 amount, float time, float delay = 0f)
	{
		iTween.Launch(target, "shake", iTween.Hash("x", amount.x, "y", amount.y, "z", amount.z, "time", time, "delay", delay));
	}

	public static void PutOnPath(this GameObject target, Transform[] path, float percent)
	{
		PutOnPath(target, path.Select(t => t.position).ToArray(), percent);
	}

	// Places the object at that percent of the path's length.
	public static void PutOnPath(this GameObject target, Vector3[] path, float percent)
	{
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float d = Mathf.Clamp01(percent) * total;
		for (int i = 1; i < path.Length; i++)
		{
			float seg = Vector3.Distance(path[i - 1], path[i]);
			if (d <= seg || i == path.Length - 1)
			{
				target.transform.position = Vector3.Lerp(path[i - 1], path[i], seg > 0 ? d / seg : 1f);
				return;
			}
			d -= seg;
		}
	}
}
