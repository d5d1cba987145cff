/*
 * Single-button message popup. The static Show opens the prefab through PopupManager and fills its
 * texts. A click runs the optional callback at most once per Initialize, then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_OneBtn : PopupBase
{
	private const string DEFAULT_BUTTON_TEXT = "OK";

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _message;

	[SerializeField]
	private Text _buttonText;

	private System.Action _callback;

	private bool _buttonClicked;

	public static Popup_OneBtn Show(string message, System.Action callback = null, string title = null, string buttonText = null)
	{
		// When PopupManager yields no instance, Initialize is skipped and null is returned to the
		// caller.
		Popup_OneBtn popup_OneBtn = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_OneBtn>(PopupManager.Type.Popup_OneBtn, true, true);
		if (popup_OneBtn != null)
		{
			popup_OneBtn.Initialize(message, callback, title, buttonText);
		}
		return popup_OneBtn;
	}

	public void Initialize(string message, System.Action callback = null, string title = null, string buttonText = null)
	{
		_message.text = message;
		_callback = callback;
		// Resetting the click guard lets a reused instance fire its new callback.
		_buttonClicked = false;
		// A null or empty title or button text falls back to a localized default.
		if (Utility.IsNullOrEmpty(title))
		{
			title = LocalizerUtility.Localized("4le7xjmQm");
		}
		_title.text = title;
		if (Utility.IsNullOrEmpty(buttonText))
		{
			buttonText = LocalizerUtility.Localized("OK");
		}
		_buttonText.text = buttonText;
	}

	public void SetCallback(System.Action callback)
	{
		_callback = callback;
	}

	/// <summary>
	/// Close runs on every click, even when no callback is set or it has already run.
	/// </summary>
	public void OnClickButton()
	{
		if (!_buttonClicked && _callback != null)
		{
			_buttonClicked = true;
			_callback();
		}
		Close();
	}
}
