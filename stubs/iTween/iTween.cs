// Stand-in for iTween: a component on the target that eases position, scale or a value over "time" seconds and sends onupdate/oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutSine, easeOutExpo }

	float time, elapsed;
	string ease;
	Action<float> apply;
	GameObject completeTarget;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
	}

	static float Get(Hashtable args, string key, float value) { return args.Contains(key) ? Convert.ToSingle(args[key]) : value; }

	static void Launch(GameObject target, Hashtable args, Action<float> apply)
	{
		iTween t = target.AddComponent<iTween>();
		t.time = Get(args, "time", 1f);
		t.ease = args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo";
		t.apply = apply;
		t.completeTarget = args["oncompletetarget"] as GameObject ?? target;
		t.oncomplete = args["oncomplete"] as string;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		// Only x, y and z are read. iTween's "position", "islocal" and "delay" keys are ignored
		// here.
		Vector3 from = tr.position, to = new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z));
		Launch(target, args, f => tr.position = Vector3.LerpUnclamped(from, to, f));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Vector3 from = tr.localScale, to = new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z));
		Launch(target, args, f => tr.localScale = Vector3.LerpUnclamped(from, to, f));
	}

	// Colour is rendering only: the fade just takes its time.
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, null); }

	void Update()
	{
		elapsed = Math.Min(elapsed + Time.deltaTime, time);
		float t = time <= 0f ? 1f : elapsed / time;
		// Any ease name other than linear and easeOutSine runs as easeOutExpo here, where iTween
		// has its own curve for each ease type.
		if (ease == "easeOutSine") t = (float)Math.Sin(t * Math.PI / 2);
		else if (ease != "linear") t = t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		if (apply != null) apply(t);
		if (elapsed < time) return;
		Destroy(this);
		if (oncomplete != null) completeTarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}
}
