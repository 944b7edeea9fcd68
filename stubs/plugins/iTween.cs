// Stand-in for the iTween plug-in: MoveTo, ScaleTo and RotateTo bring the object to the target over
// "time" seconds after "delay"; Stop ends the object's tweens. The camera fades are a renderer effect
// and draw nothing here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, easeInOutCubic, spring }

	enum tween_kind { move, scale, rotate }

	tween_kind kind;
	Hashtable args;
	bool local, begun;
	float time = 1, delay, elapsed;
	/// <summary>
	/// With no easetype given this stub eases with easeOutCubic, unlike iTween, whose default ease
	/// is easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.easeOutCubic;
	Vector3 from, to;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		// An unpaired last argument is dropped here, unlike iTween's Hash, which logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, tween_kind.move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, tween_kind.scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { launch(target, tween_kind.rotate, args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.enabled = false;
			Destroy(t);
		}
	}

	public static void CameraFadeAdd() { }
	public static void CameraFadeFrom(float amount, float time) { }
	public static void CameraFadeTo(float amount, float time) { }
	public static void CameraFadeDestroy() { }

	static void launch(GameObject target, tween_kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
		// Only an EaseType value is read for easetype here, where iTween also accepts the ease's
		// name as a string.
		if (args.Contains("easetype")) t.ease = (EaseType)args["easetype"];
		if (args.Contains("islocal")) t.local = (bool)args["islocal"];
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = current();
			to = target();
		}
		float p = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		apply(from + (to - from) * eased(p));
		if (p >= 1)
		{
			apply(to);
			enabled = false;
			Destroy(this);
		}
	}

	Vector3 current()
	{
		if (kind == tween_kind.scale) return transform.localScale;
		if (kind == tween_kind.move) return local ? transform.localPosition : transform.position;
		return local ? transform.localEulerAngles : transform.eulerAngles;
	}

	Vector3 target()
	{
		string key = kind == tween_kind.move ? "position" : kind == tween_kind.scale ? "scale" : "rotation";
		Vector3 v = args.Contains(key) ? (Vector3)args[key] : from;
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		// Angles take the short way round.
		if (kind == tween_kind.rotate) v = from + new Vector3(shortest(v.x - from.x), shortest(v.y - from.y), shortest(v.z - from.z));
		return v;
	}

	static float shortest(float d)
	{
		d %= 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	void apply(Vector3 v)
	{
		if (kind == tween_kind.scale) transform.localScale = v;
		else if (kind == tween_kind.move && local) transform.localPosition = v;
		else if (kind == tween_kind.move) transform.position = v;
		else if (local) transform.localEulerAngles = v;
		else transform.eulerAngles = v;
	}

	float eased(float p)
	{
		if (ease == EaseType.easeInOutCubic) return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(2 - 2 * p, 3) / 2;
		if (ease == EaseType.spring) return 1 - (float)Math.Cos(p * Math.PI * 2.5) * (1 - p) * (1 - p);
		return 1 - (1 - p) * (1 - p) * (1 - p);
	}
}
