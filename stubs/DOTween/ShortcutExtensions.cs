// Stand-in for DOTween's shortcut extension methods on Transform, SpriteRenderer and Image.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
		}

		static Tweener Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
		{
			return DOTween.To(t, get, v => set(Snap(v, snapping)), end, duration, Vector3.Lerp);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = snapping ? Mathf.Round(x) : x; t.localPosition = p; }, endValue, duration, Mathf.Lerp);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = snapping ? Mathf.Round(y) : y; t.localPosition = p; }, endValue, duration, Mathf.Lerp);
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(t, () => t.position, v => t.position = v, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.Lerp);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return DOTween.To(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration, Mathf.Lerp);
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.To(t, () => t.localRotation, q => t.localRotation = q, Quaternion.Euler(endValue), duration, Rotate);
		}

		public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
		{
			return DOTween.To(t, () => t.rotation, q => t.rotation = q, endValue, duration, Rotate);
		}

		// Shortest-path blend of two rotations (normalized lerp).
		static Quaternion Rotate(Quaternion a, Quaternion b, float f)
		{
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
			var q = new Quaternion(a.x + (s * b.x - a.x) * f, a.y + (s * b.y - a.y) * f, a.z + (s * b.z - a.z) * f, a.w + (s * b.w - a.w) * f);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : b;
		}

		// Shakes around the start position with a decaying swing and ends where it began.
		public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
		{
			// The elasticity argument is ignored in this stub, unlike DOTween, where it sets how
			// far the swing goes past the start position on its way back.
			Tweener tw = DOTween.To(t, () => t.localPosition, v => t.localPosition = Snap(v, snapping), Vector3.zero, duration,
				(start, end, f) => start + punch * ((1f - f) * Mathf.Sin(f * vibrato * Mathf.PI)));
			tw.ease = Ease.Linear;
			return tw;
		}

		public static int DOPause(this Transform t)
		{
			return DOTween.Pause(t);
		}

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			return DOTween.To(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration, Mathf.Lerp);
		}

		public static Tweener DOFade(this Image image, float endValue, float duration)
		{
			return DOTween.To(image, () => image.color.a, a => { Color c = image.color; c.a = a; image.color = c; }, endValue, duration, Mathf.Lerp);
		}
	}
}
