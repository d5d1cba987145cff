/*
 * Exposes this object's Button, looked up on first access and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReusableComponent : CachedRectTransform
{
	private Button		_button;

	public Button button
	{
		get
		{
			if (_button == null)
				_button = GetComponent<Button>();
			return _button;
		}
	}
}
