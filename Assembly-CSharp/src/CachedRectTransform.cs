/*
 * Adds a RectTransform to CachedTransform that is fetched on first access and reused on later
 * reads.
 */
using UnityEngine;

public class CachedRectTransform : CachedTransform
{
	private RectTransform _rectTransform;

	public RectTransform rectTransform
	{
		get
		{
			if (_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
