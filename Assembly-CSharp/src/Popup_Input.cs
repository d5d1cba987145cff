/*
 * A two-button popup with a text field whose left button, or submitting the field, passes the
 * trimmed text to a string callback rather than closing. A static helper checks pet names and
 * shows a message popup when one is too long.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Global;
using lesiam;

public class Popup_Input : Popup_TwoBtn
{
	private const string NICKNAME_TOO_LONG = "Nickname_TooLong";

	private const string NICKNAME_TOO_LONG_GLOBAL = "Nickname_TooLong_Global";

	[SerializeField]
	private InputField _inputField;

	private Action<string> _leftButtonCallback;

	public static Popup_Input Show(string message, Action<string> callbackLeft = null, Action callbackRight = null, string title = null, string leftButtonText = null, string rightButtonText = null)
	{
		Popup_Input popup_Input = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Input>(PopupManager.Type.Popup_Input);
		if (popup_Input != null)
		{
			popup_Input.Initialize(message, callbackLeft, callbackRight, title, leftButtonText, rightButtonText);
		}
		return popup_Input;
	}

	public void Initialize(string message, Action<string> callbackLeft = null, Action callbackRight = null, string title = null, string leftButtonText = null, string rightButtonText = null)
	{
		// The base gets null for its left callback because the left button is handled by the
		// override below with the typed text.
		base.Initialize(message, null, callbackRight, title, leftButtonText, rightButtonText);
		_leftButtonCallback = callbackLeft;
	}

	public void OnInputField()
	{
		OnClickLeftButton();
	}

	/// <summary>
	/// When a callback is set the popup stays open, so closing is left to the caller; without one
	/// the button only closes.
	/// </summary>
	public override void OnClickLeftButton()
	{
		if (_leftButtonCallback != null)
		{
			_leftButtonCallback(_inputField.text.Trim());
		}
		else
		{
			Close();
		}
	}

	public static bool IsValidPetName(string nickname)
	{
		if (Utility.IsNullOrEmpty(nickname))
		{
			return false;
		}
		if (Utility.IsTooLongNickname(nickname))
		{
			// Korea uses its own message key; every other nation shares the global one.
			string message = (GlobalManager.Get().nation != Nation.Korea) ? "Nickname_TooLong_Global" : "Nickname_TooLong";
			Popup_OneBtn.Show(LocalizerUtility.Localized(message));
			return false;
		}
		return true;
	}
}
