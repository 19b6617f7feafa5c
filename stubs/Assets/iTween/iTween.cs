// Stand-in for iTween: each call adds an iTween component that eases the target's position, rotation or scale over time on the frame loop and then sends its callbacks.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo }
	enum Kind { Move, MoveAdd, Rotate, RotateAdd, Scale }

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo;
	float time = 1f, elapsed, lastEased;
	bool begun, local, pingPong, loop;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is silently dropped here, whereas iTween's Hash logs an error
		// and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.MoveAdd, args); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.MoveAdd, Hash("amount", amount, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.Rotate, Hash("rotation", rotation, "time", time)); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time)); }

	// One step toward "position" per call, smoothed over "time", turning toward "looktarget" over "looktime".
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		float t = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tr.position = Vector3.Lerp(tr.position, Vec(args, "position", tr.position), t > 0 ? Time.deltaTime / t : 1f);
		Look(tr, args, t);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tw.elapsed = -Convert.ToSingle(args["delay"]);
		if (args["easetype"] is EaseType e) tw.ease = e;
		tw.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		string lt = args["looptype"] as string;
		tw.pingPong = string.Equals(lt, "pingPong", StringComparison.OrdinalIgnoreCase);
		tw.loop = string.Equals(lt, "loop", StringComparison.OrdinalIgnoreCase);
	}

	static Vector3 Vec(Hashtable args, string key, Vector3 v)
	{
		object o = args[key];
		if (o is Vector3 p) v = p;
		else if (o is Transform t) v = key == "rotation" ? t.eulerAngles : key == "scale" ? t.localScale : t.position;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static void Look(Transform tr, Hashtable args, float defaultTime)
	{
		object o = args["looktarget"];
		if (o == null) return;
		Vector3 dir = (o is Transform t ? t.position : (Vector3)o) - tr.position;
		if (dir == Vector3.zero) return;
		float lt = args.ContainsKey("looktime") ? Convert.ToSingle(args["looktime"]) : defaultTime;
		tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(dir), lt > 0 ? Time.deltaTime / lt : 1f);
	}

	static float Ease(EaseType e, float t)
	{
		if (e == EaseType.linear) return t;
		if (e == EaseType.easeOutExpo) return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		float p = e <= EaseType.easeInOutQuad ? 2f : 3f;
		switch ((int)e % 3)
		{
			case 1: return Mathf.Pow(t, p);
			case 2: return 1f - Mathf.Pow(1f - t, p);
			default: return t < 0.5f ? Mathf.Pow(2f * t, p) / 2f : 1f - Mathf.Pow(2f * (1f - t), p) / 2f;
		}
	}

	void Begin()
	{
		begun = true;
		bool additive = kind == Kind.MoveAdd || kind == Kind.RotateAdd;
		if (!additive)
			foreach (var other in GetComponents<iTween>())
				if (other != this && other.begun && other.kind == kind) Destroy(other);
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				from = local ? tr.localPosition : tr.position;
				to = Vec(args, "position", from);
				break;
			case Kind.Rotate:
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				Vector3 r = Vec(args, "rotation", from);
				to = from + new Vector3(Mathf.DeltaAngle(from.x, r.x), Mathf.DeltaAngle(from.y, r.y), Mathf.DeltaAngle(from.z, r.z));
				break;
			case Kind.Scale:
				from = tr.localScale;
				to = Vec(args, "scale", from);
				break;
			default:
				to = Vec(args, "amount", Vector3.zero);
				break;
		}
		if (args.ContainsKey("speed"))
		{
			float speed = Convert.ToSingle(args["speed"]);
			time = speed > 0 ? (additive ? to.magnitude : (to - from).magnitude) / speed : 0f;
		}
		Send("onstart", "onstarttarget", "onstartparams");
	}

	void Apply(float e)
	{
		Transform tr = transform;
		Vector3 v = Vector3.LerpUnclamped(from, to, e);
		switch (kind)
		{
			case Kind.Move:
				if (local) tr.localPosition = v; else tr.position = v;
				Look(tr, args, time);
				break;
			case Kind.Rotate:
				if (local) tr.localEulerAngles = v; else tr.eulerAngles = v;
				break;
			case Kind.Scale:
				tr.localScale = v;
				break;
			case Kind.MoveAdd:
				tr.Translate(to * (e - lastEased), Space.Self);
				break;
			case Kind.RotateAdd:
				tr.Rotate(to * (e - lastEased), Space.Self);
				break;
		}
		lastEased = e;
	}

	void Send(string name, string target, string param)
	{
		if (!(args[name] is string method)) return;
		GameObject go = args[target] as GameObject ?? gameObject;
		if (args.ContainsKey(param)) go.SendMessage(method, args[param], SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only onstart and oncomplete are ever sent here, and time always runs on Time.deltaTime.
	/// iTween also sends onupdate every frame and honours ignoretimescale, and this code reads
	/// neither.
	/// </summary>
	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < 0f) return;
		if (!begun) Begin();
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(ease, t));
		if (t < 1f) return;
		if (pingPong || loop)
		{
			elapsed = 0f;
			lastEased = 0f;
			if (kind == Kind.MoveAdd || kind == Kind.RotateAdd) { if (pingPong) to = -to; }
			else if (pingPong) { Vector3 f = from; from = to; to = f; }
			else Apply(0f);
			return;
		}
		Send("oncomplete", "oncompletetarget", "oncompleteparams");
		Destroy(this);
	}
}
