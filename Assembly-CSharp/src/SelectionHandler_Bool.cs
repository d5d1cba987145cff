/*
 * Fills a child combo box with True and False and, on each selection, writes the matching boolean
 * into one keyboard option chosen by this GameObject's name. Index 0 is True and index 1 is False,
 * so each option receives value == 0. Names missing from the table are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionHandler_Bool : MonoBehaviour
{
    Kender.uGUI.ComboBox comboBox;

    public bool startValue = false;


	void Start ()
    {
        comboBox = GetComponentInChildren<Kender.uGUI.ComboBox>();

        comboBox.ClearItems();

        comboBox.OnSelectionChanged = OnSelectionChanged;

        Kender.uGUI.ComboBoxItem i1 = new Kender.uGUI.ComboBoxItem("True");
        Kender.uGUI.ComboBoxItem i2 = new Kender.uGUI.ComboBoxItem("False");

        comboBox.AddItems(i1, i2);

        // startValue picks the initial index: true selects 0 ("True") and false selects 1
        // ("False").
        if(startValue)
        {
            comboBox.SelectedIndex = 0;
        }
        else
        {
            comboBox.SelectedIndex = 1;
        }
    }

    /// <summary>
    /// Name-to-case table shared by all instances, built on the first selection change and never
    /// rebuilt afterwards.
    /// </summary>
    private static Dictionary<string, int> _str_to_value;
    void OnSelectionChanged(int value)
    {
        string name = gameObject.name;

        if (name == null)
        {
            return;
        }

        if (_str_to_value == null)
        {
            Dictionary<string, int> _keyboard_type = new Dictionary<string, int>(8);
            _keyboard_type.Add("IME автодополнение", 2);
            _keyboard_type.Add("AutoCorrection", 5);
            _keyboard_type.Add("Multi Line", 4);
            _keyboard_type.Add("FullScreen", 0);
            _keyboard_type.Add("keepKeyboardOn", 3);
            _keyboard_type.Add("hideInput", 1);
            _keyboard_type.Add("password", 6);
            _keyboard_type.Add("PlaceHolder", 7);

            _str_to_value = _keyboard_type;
        }

        int index;
        // Example: for an object named hideInput with "False" picked, value is 1, so
        // TouchScreenKeyboard.hideInput becomes false.
        if(_str_to_value.TryGetValue(name, out index))
        {
            switch (index)
            {
                case 0:
                    AndroidKeyboard.AdditionalOptions.fullScreen = value == 0;

                    break;

                case 1:
                    AndroidKeyboard.TouchScreenKeyboard.hideInput = value == 0;

                    break;

                case 2:
                    AndroidKeyboard.AdditionalOptions.noSuggestions = value == 0;

                    break;

                case 3:
                    AndroidKeyboard.AdditionalOptions.keepKeyboardOn = value == 0;

                    break;
                case 4:
                    TestKeyboard.multiline = value == 0;

                    break;
                case 5:
                    TestKeyboard.autocorrection = value == 0;

                    break;
                case 6:
                    TestKeyboard.secure = value == 0;
                    break;

                // The PlaceHolder name maps to this case and sets TestKeyboard.alert.
                case 7:
                    TestKeyboard.alert = value == 0;
                    break;
            }
        }
    }
}
