/*
 * Shows text typed on the Android soft keyboard in a uGUI Text and switches a placeholder on and
 * off. Open registers Update_AndroidKeyboard with KeyboardMessageReceiver and opens the keyboard.
 * It uses actionUpdate2 when hideInput is set and actionUpdate otherwise. Each callback copies the
 * keyboard text into textValue, either through mValue and UpdateLabel or directly. textValue
 * mirrors itself into uiText_Main, and LateUpdate reads it to show the placeholder only while it
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidInputField : MonoBehaviour
{
    private AndroidKeyboard.TouchScreenKeyboard mKeyboard;

    public Text uiText_PlaceHolder;
    public Text uiText_Main;

    private string mLastIME = string.Empty;

    string mtextValue;

    /// <summary>
    /// The setter writes to uiText_Main only when the value actually differs, so repeated identical
    /// assignments leave the label untouched.
    /// </summary>
    string textValue
    {
        get
        {
            return mtextValue;
        }
        set
        {
            if (mtextValue != value)
            {
                mtextValue = value;
                uiText_Main.text = value;
            }
        }
    }

    void Start()
    {
        KeyboardMessageReceiver.instance.create();

        AndroidKeyboardManager.Install();
    }

    public void Open()
    {
        // Captured before either branch so the keyboard opens holding the text currently shown.
        string value = textValue;

        if (AndroidKeyboard.TouchScreenKeyboard.hideInput)
        {
            AndroidKeyboardManager.ClearComposition();

            KeyboardMessageReceiver.instance.actionUpdate2 = Update_AndroidKeyboard;
        }
        else
        {
            AndroidKeyboard.Input.compositionString = string.Empty;
            // Seeds mValue with the shown text so the first UpdateLabel call starts from it rather
            // than from an older value.
            mValue = textValue;

            KeyboardMessageReceiver.instance.actionUpdate = Update_AndroidKeyboard;
        }

        // The keyboard options come from TestKeyboard statics, which the combo boxes in
        // SelectionHandler_Bool set, and the placeholder label's text is passed as the last
        // argument.
        mKeyboard = AndroidKeyboard.TouchScreenKeyboard.Open(value, TestKeyboard.keyboardType,
            TestKeyboard.autocorrection,
            TestKeyboard.multiline,
            TestKeyboard.secure,
            false,
            uiText_PlaceHolder.text);
    }


    public void HideInput()
    {
        AndroidKeyboardManager.SetHideInput(true);
    }

    public void HideInputFalse()
    {
        AndroidKeyboardManager.SetHideInput(false);
    }

    private void Update_AndroidKeyboard(bool executeOnChange)
    {
        if (mKeyboard != null)
        {
            string str = AndroidKeyboard.Input.compositionString;
            // Reacts only when the IME composition changed since the last call; an inactive
            // keyboard is released, and later calls do nothing until Open runs again.
            if (mLastIME != str)
            {
                if (mKeyboard.active)
                {
                    mValue = mKeyboard.text;
                    UpdateLabel();
                }
                else
                {
                    mKeyboard = null;
                    return;
                }
            }
            mLastIME = str;


            // With hideInput the keyboard text is copied into textValue on every call, bypassing
            // UpdateLabel's composition handling.
            if (AndroidKeyboard.TouchScreenKeyboard.hideInput)
            { 
                if (!mKeyboard.active)
                {
                    mKeyboard = null;
                    return;
                }
                textValue = mKeyboard.text;

                mLastIME = str;
            }
        }
    }

    string mValue;
    public void UpdateLabel()
    {
        string value = mValue;

        // A null or empty mValue clears textValue.
        if (!string.IsNullOrEmpty(value))
        {
            string old = string.Empty;

            string compositionString = AndroidKeyboard.Input.compositionString;

            bool hasCompositionString = !string.IsNullOrEmpty(compositionString);

            string passwordChar = "*";

            int sum = 0;
            int length = value.Length;

            // Without a composition the result starts as the committed text. With one it starts
            // empty, and the loop's first pass appends the composition alone, e.g. mValue "abc"
            // and composition "d" give "d".
            if (hasCompositionString == false)
            {
                old = value;
            }

            while (sum < length)
            {
                if (hasCompositionString == true)
                {
                    old += compositionString;

                    break;
                }

                if (TestKeyboard.secure == true)
                {
                    if (uiText_Main.font.HasCharacter('*'))
                    {
                        old += passwordChar;
                    }
                }
                else
                {
                    // In plain mode the whole value is taken at once and the loop ends after one
                    // pass.
                    if (uiText_Main.font != null)
                    {
                        old = value;

                        break;
                    }
                }

                ++sum;
            }

            textValue = old;
        }
        else
        {
            textValue = string.Empty;
        }
    }

    /// <summary>
    /// Compares first so SetActive runs only when the placeholder must flip; it is shown exactly
    /// while textValue is null or empty.
    /// </summary>
    void LateUpdate()
    {
        if (uiText_PlaceHolder != null)
        {
            if (uiText_PlaceHolder.gameObject.activeInHierarchy != string.IsNullOrEmpty(textValue))
            {
                uiText_PlaceHolder.gameObject.SetActive(string.IsNullOrEmpty(textValue));
            }
        }
    }
}
