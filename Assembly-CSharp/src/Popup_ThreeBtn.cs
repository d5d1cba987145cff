/*
 * General popup with a message, a title and three buttons, each button running an optional
 * callback and then closing the popup. Show opens the popup through the PopupManager and fills it
 * via Initialize; the setters let a caller replace a callback afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ThreeBtn : PopupBase
{
    private const String LEFT_BUTTON_DEFAULT_TEXT = "Buy7Day";
    private const String MIDDLE_BUTTON_DEFAULT_TEXT = "Buy30Day";
    private const String RIGHT_BUTTON_DEFAULT_TEXT = "Cancel";

    [SerializeField] private Text _title;
    [SerializeField] private Text _message;
    [SerializeField] private Text _leftButtonText;
    [SerializeField] private Text _middleButtonText;
    [SerializeField] private Text _rightButtonText;

    private Action _leftButtonCallback;
    private Action _middleButtonCallback;
    private Action _rightButtonCallback;

    public static Popup_ThreeBtn Show(string message, Action callbackLeft = null, Action callbackMiddle = null, Action callbackRight = null, String title = null, String leftButtonText = null, String middleButtonText = null, String rightButtonText = null)
    {
        // If the manager returns no popup, nothing is initialized and null is returned to the
        // caller.
        Popup_ThreeBtn popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_ThreeBtn>(PopupManager.Type.Popup_ThreeBtn, true, true);
        if (popup != null)
        {
            popup.Initialize(message, callbackLeft, callbackMiddle, callbackRight, title, leftButtonText, middleButtonText, rightButtonText);
        }
        return popup;
    }

    public void Initialize(string message, Action callbackLeft = null, Action callbackMiddle = null, Action callbackRight = null, String title = null, String leftButtonText = null, String middleButtonText = null, String rightButtonText = null)
    {
        _message.text = message;

        // Null or empty texts fall back to localized defaults: the basic title, the
        // Popup_Button_Left key for the left button, OK for the middle and Cancel for the right.
        if (Utility.IsNullOrEmpty(title))
            title = LocalizerUtility.Localized(GameConstant.Text.POPUP_BASIC_TITLE);

        if (Utility.IsNullOrEmpty(leftButtonText))
            leftButtonText = LocalizerUtility.Localized("Popup_Button_Left");

        if (Utility.IsNullOrEmpty(middleButtonText))
            middleButtonText = LocalizerUtility.Localized(GameConstant.Text.POPUP_BASIC_OK);

        if (Utility.IsNullOrEmpty(rightButtonText))
            rightButtonText = LocalizerUtility.Localized(GameConstant.Text.POPUP_BASIC_CANCEL);

        _title.text = title;
        _leftButtonText.text = leftButtonText;
        _middleButtonText.text = middleButtonText;
        _rightButtonText.text = rightButtonText;

        // Null callbacks are allowed; a button with none just closes the popup.
        _leftButtonCallback = callbackLeft;
        _middleButtonCallback = callbackMiddle;
        _rightButtonCallback = callbackRight;
    }

    /// <summary>
    /// Replaces the left callback set by Show or Initialize, for callers that need the popup
    /// instance before choosing the action.
    /// </summary>
    public void SetLeftButtonCallback(Action callback)
    {
        _leftButtonCallback = callback;
    }

    public void SetMiddleButtonCallback(Action callback)
    {
        _middleButtonCallback = callback;
    }

    public void SetRightButtonCallback(Action callback)
    {
        _rightButtonCallback = callback;
    }

    public void OnClickLeftButton()
    {
        // The callback runs before Close, so it runs while the popup is still open; the same order
        // holds for the other two buttons.
        if (_leftButtonCallback != null)
        {
            _leftButtonCallback();
        }
        Close();
    }

    public void OnClickMiddleButton()
    {
        if (_middleButtonCallback != null)
        {
            _middleButtonCallback();
        }
        Close();
    }

    public void OnClickRightButton()
    {
        if (_rightButtonCallback != null)
        {
            _rightButtonCallback();
        }
        Close();
    }
}
