/*
 * Shows a modal dialog with a message, a title and two labelled buttons, each tied to an optional
 * callback. Show opens the prefab through PopupManager and hands its arguments to Initialize,
 * which puts in localized defaults for missing texts and arms the popup. Both click handlers share
 * one flag, so at most one callback runs per Initialize, and every click closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Popup_TwoBtn : PopupBase
{
    private const string LEFT_BUTTON_DEFAULT_TEXT = "OK";
    private const string RIGHT_BUTTON_DEFAULT_TEXT = "Cancel";

    [SerializeField]
    private Text _title;

    [SerializeField]
    Text _message;

    [SerializeField]
    Text _leftButtonText;

    [SerializeField]
    Text _rightButtonText;

    private System.Action _leftButtonCallback;
    private System.Action _rightButtonCallback;

    /// <summary>
    /// Starts true, so clicks before Initialize run no callback; Initialize clears it and the first
    /// click that runs a callback sets it again.
    /// </summary>
    private bool _buttonClicked = true;

    public static Popup_TwoBtn Show(string message, System.Action callbackLeft = null, 
                                         System.Action callbackRight = null, string title = null, string leftButtonText = null, string rightButtonText = null)
    {
        // Show returns null when PopupManager gives no popup, and Initialize is skipped, so
        // callers must check the result.
        Popup_TwoBtn popup = PopupManager.Get().OpenFromPrefab<Popup_TwoBtn>(PopupManager.Type.Popup_TwoBtn, true, true);
        if (popup != null)
        {
            popup.Initialize(message, callbackLeft, callbackRight, title, leftButtonText, rightButtonText);
        }

        return popup;
    }

    public void Initialize(string message, System.Action callbackLeft = null, 
                                         System.Action callbackRight = null, string title = null, string leftButtonText = null, string rightButtonText = null)
    {
        _message.text = message;

        _buttonClicked = false;
        // Null and empty titles both fall back to the localized default, and so do both button
        // labels below.
        if (string.IsNullOrEmpty(title))
        {
            title = LocalizerUtility.Localized("POPUP2BUTTON_DEFAULT_TITLE");
        }
        _title.text = title;

        if (string.IsNullOrEmpty(leftButtonText))
        {
            leftButtonText = LocalizerUtility.Localized("POPUP2BUTTON_DEFAULT_BTN_OK");
        }
        _leftButtonText.text = leftButtonText;

        if (string.IsNullOrEmpty(rightButtonText))
        {
            rightButtonText = LocalizerUtility.Localized("POPUP2BUTTON_DEFAULT_BTN_CANCEL");
        }
        _rightButtonText.text = rightButtonText;

        _rightButtonCallback = callbackRight;
        _leftButtonCallback = callbackLeft;
    }

    public void SetLeftButtonCallback(System.Action callback)
    {
        _leftButtonCallback = callback;
    }

    public void SetRightButtonCallback(System.Action callback)
    {
        _rightButtonCallback = callback;
    }
    public virtual void OnClickLeftButton()
    {
        // If the callback is null the flag stays clear, but the popup still closes below.
        if (!_buttonClicked && _leftButtonCallback != null)
        {
            _buttonClicked = true;
            _leftButtonCallback.Invoke();
        }

        // Runs whether or not a callback fired, so a later click only calls Close again.
        Close();
    }
    
    public void OnClickRightButton()
    {
        if (!_buttonClicked && _rightButtonCallback != null)
        {
            _buttonClicked = true;
            _rightButtonCallback.Invoke();
        }

        Close();
    }
}
