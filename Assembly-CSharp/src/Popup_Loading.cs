/*
 * A loading popup that allows only one instance and fills empty text with localized defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Loading : PopupBase
{
	private const string DEFAULT_MESSAGE = "Loading";

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _message;

	public static Popup_Loading Show(string message = null, string title = null)
	{
		Popup_Loading result;
		// Show returns null when a loading popup is already open, so callers must handle null.
		if (Singleton<PopupManager>.Get().Contains(PopupManager.Type.Popup_Loading))
		{
			result = null;
		}
		else
		{
			result = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Loading>(PopupManager.Type.Popup_Loading);
			if (result != null)
			{
				result.Initialize(message, title);
			}
		}
		return result;
	}

	private void Initialize(string message, string title)
	{
		// An empty message becomes localized "Loading" and an empty title localized "Alert".
		if (Utility.IsNullOrEmpty(message))
		{
			message = LocalizerUtility.Localized("Loading");
		}
		_message.text = message;
		if (Utility.IsNullOrEmpty(title))
		{
			title = LocalizerUtility.Localized("Alert");
		}
		_title.text = title;
	}
}
