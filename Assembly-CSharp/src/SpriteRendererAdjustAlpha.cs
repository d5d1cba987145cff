/*
 * On each LateUpdate, sets child SpriteRenderers (inactive ones too) whose alpha is exactly the
 * from alpha to the to alpha. Clear reverses this for renderers at the to alpha, then removes the
 * component. Initialize must run before the first LateUpdate.
 */
using UnityEngine;

public class SpriteRendererAdjustAlpha : MonoBehaviour
{
	private float 			_fromAlpha;
	private float			_toAlpha;
	private SpriteRenderer[] _sr;

	public void Initialize(float fromAlpha, float toAlpha)
	{
		_sr = GetComponentsInChildren<SpriteRenderer>(true);
		_fromAlpha = fromAlpha;
		_toAlpha = toAlpha;
	}

	public void Clear()
	{
		for (int i = 0; i < _sr.Length; ++i)
		{
			SpriteRenderer spriteRenderer = _sr[i];

			var color = spriteRenderer.color;
			if (0 == _toAlpha.CompareTo(color.a))
			{
				color.a = _fromAlpha;
				spriteRenderer.color = color; 
			}
		}

		Destroy(this);
	}

	private void LateUpdate()
	{
		for (int i = 0; i < _sr.Length; ++i)
		{
			SpriteRenderer spriteRenderer = _sr[i];

			var color = spriteRenderer.color;
			// Exact equality is required, so an alpha changed elsewhere to any other value is left
			// alone.
			if (0 == _fromAlpha.CompareTo(color.a))
			{
				color.a = _toAlpha;
				spriteRenderer.color = color; 
			}
		}
	}
}
