// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenRotation): run by the frame loop, they set their value and fire onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDirection = 1f;
	float mFactor;


	protected void Update ()
	{
		// Only scaled game time drives the tween, and NGUI's ignoreTimeScale option has no
		// counterpart here.
		float time = Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;

		// The factor moves linearly and reaches OnUpdate unshaped, unlike NGUI, whose tweens pass
		// it through their animation curve.
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)Math.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)Math.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor, false);
	}

	public void PlayForward () { Play(true); }

	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

// Alpha of the UIRect on the object (widget or panel), else of its SpriteRenderer.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) return rect.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) { rect.alpha = value; return; }
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; }
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}
