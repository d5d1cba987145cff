// Stand-in for DOTween's Tween, Tweener, Sequence and DOTween: tweens advanced each frame by a hidden runner behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, OutQuad, OutExpo }

	public enum RotateMode { Fast }

	public class Tween
	{
		internal float duration, position;
		internal bool active = true, paused;
		internal Ease ease = Ease.OutQuad;
		internal object target;
		internal Action<float> setter;
		internal TweenCallback onComplete;

		internal virtual void Goto(float time)
		{
			position = Math.Min(time, duration);
			if (setter != null) setter(duration <= 0f ? 1f : Eval(position / duration));
		}

		// Moves on by dt; true once finished (the callback has then run).
		internal bool Advance(float dt)
		{
			if (!active) return true;
			if (paused) return false;
			Goto(position + dt);
			if (position < duration) return false;
			active = false;
			if (onComplete != null) onComplete();
			return true;
		}

		float Eval(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				default: return t * (2f - t);
			}
		}

		public void Kill(bool complete = false)
		{
			if (!active) return;
			paused = false;
			if (complete) Advance(duration);
			active = false;
		}

		public bool IsPlaying() { return active && !paused; }
	}

	public class Tweener : Tween { }

	public class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		readonly List<float> starts = new List<float>();

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Append(Tween t)
		{
			DOTween.running.Remove(t);
			starts.Add(duration);
			items.Add(t);
			duration += t.duration;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return Append(new Tween { onComplete = callback });
		}

		internal override void Goto(float time)
		{
			position = Math.Min(time, duration);
			for (int i = 0; i < items.Count; i++)
				if (items[i].active && position >= starts[i]) items[i].Advance(position - starts[i] - items[i].position);
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();
		static Runner runner;

		public static Sequence Sequence() { return Play(new Sequence()); }

		internal static T Play<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			running.Add(t);
			return t;
		}

		internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			bool started = false;
			T start = default(T);
			var t = new Tweener { target = target, duration = duration };
			t.setter = f =>
			{
				if (!started) { started = true; start = get(); }
				set(lerp(start, end, f));
			};
			return Play(t);
		}

		internal static int Pause(object target)
		{
			int n = 0;
			foreach (Tween t in running)
				if (t.target == target && t.IsPlaying()) { t.paused = true; n++; }
			return n;
		}

		internal class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in running.ToArray())
					if (t.Advance(Time.deltaTime)) running.Remove(t);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
