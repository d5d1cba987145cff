/*
 * Stores chat macros in PlayerPrefs. Each slot has a name and MACRO_COUNT lines, and every value
 * is Base64-encoded under keys built from the slot key. Each read supplies a default, encoded in
 * the same way, that is built from localized text. Because of this, decoding yields either the
 * saved text or the default.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MacroManager : MonoBehaviour
{
    private static MacroManager _singleton = new MacroManager();
    public static MacroManager get()
    {
        return _singleton;
    }

    /// <summary>
    /// Both the save and load loops use this count, so the list passed to SaveMacro needs at least
    /// three entries.
    /// </summary>
    public const int MACRO_COUNT = 3;

    public void SaveMacro(int macroSlotNum, string slotName, List<string> macros)
    {
        PlayerPrefs.SetString(GetMacroSlotKey(macroSlotNum), Utility.EncodeBase64(slotName));
        for (int i = 0; i < MACRO_COUNT; i++)
            PlayerPrefs.SetString(string.Format(KEY_MACRO_STRING, GetMacroSlotKey(macroSlotNum), i), Utility.EncodeBase64(macros[i]));
    }

    public string GetMacroName(int macroSlotNum)
    {
        // The default name shows the slot number 1-based, so slot 0 appears as 1.
        return Utility.DecodeBase64(PlayerPrefs.GetString(GetMacroSlotKey(macroSlotNum), Utility.EncodeBase64(string.Format(KEY_LABEL_MACRO_SLOT, (macroSlotNum + 1), LocalizerUtility.Localized(KEY_LABEL_MACRO_SLOT_POSTFIX)))));
    }

    public List<string> GetMacroStrings(int macroSlotNum)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < MACRO_COUNT; i++)
            result.Add(Utility.DecodeBase64(PlayerPrefs.GetString(string.Format(KEY_MACRO_STRING, GetMacroSlotKey(macroSlotNum), i), Utility.EncodeBase64(LocalizerUtility.Localized(string.Format(KEY_LABEL_MACRO_STRING_DEFAULT, (i+1)))))));

        return result;
    }
    
    private string GetMacroSlotKey(int slotNum)
    {
        return string.Format(KEY_MACRO_SLOT, KEYS_MACRO_SLOT_PREFIX, slotNum);
    }
}
