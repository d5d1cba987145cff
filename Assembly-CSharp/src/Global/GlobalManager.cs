/*
 * A single shared instance keeps the chosen nation and language in PlayerPrefs and turns them into
 * short codes. It also lists the languages each nation may use. Each read goes back to
 * PlayerPrefs, falling back to Korea and Korean when nothing is saved. Each write stores the value
 * and saves at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Global
{
    public class GlobalManager
    {
        public static class Nation
        {
            /// <summary>
            /// These are short aliases for the default nation and language.
            /// </summary>
            public const Nations KR = Nations.KOREA;
        }

        public static class Language
        {
            public const Global.Language KO = Global.Language.KOREAN;
        }

        private const string KEY_NATION = "g_Nation";
        private const string KEY_LANGUAGE = "g_Language";

        private static GlobalManager _singleton = new GlobalManager();

        public bool loadGlobalAssetOnly = false;

        public static GlobalManager Get()
        {
            return _singleton;
        }

        // Both survive a restart through PlayerPrefs.
        public Nations nation
        {
            // The value is stored as an int. A stored number that matches no member still casts to
            // Nations without error.
            get { return (Nations)PlayerPrefs.GetInt(KEY_NATION, (int)Nations.KOREA); }
            set
            {
                PlayerPrefs.SetInt(KEY_NATION, (int)value);
                // Save writes to disk immediately, instead of waiting for Unity to save at a
                // normal quit.
                PlayerPrefs.Save();
            }
        }

        public Global.Language language
        {
            get { return (Global.Language)PlayerPrefs.GetInt(KEY_LANGUAGE, (int)Global.Language.KOREAN); }
            set
            {
                PlayerPrefs.SetInt(KEY_LANGUAGE, (int)value);
                PlayerPrefs.Save();
            }
        }

        public string NationShortName()
        {
            return nation.ShortName();
        }

        // Names the localization table of the language.
        public string LanguageShortName()
        {
            // Korean, and any language not listed here, falls through to "ko".
            switch (language)
            {
                case Global.Language.ENGLISH:
                    return "en";
                case Global.Language.TAIWANESE:
                    return "tw";
                case Global.Language.JAPANESE:
                    return "ja";
                case Global.Language.GERMAN:
                    return "de";
                case Global.Language.SPANISH:
                    return "es";
            }
            return "ko";
        }

        public List<Global.Language> GetUsableLanguage(Nations nation)
        {
            List<Global.Language> result = new List<Global.Language>();
            // This uses the nation argument, not the saved property of the same name. A new list
            // is built on each call. A nation other than these four gets three languages: Korean,
            // English and Taiwanese.
            switch (nation)
            {
                case Nations.KOREA:
                    result.Add(Global.Language.KOREAN);
                    break;
                case Nations.TAIWAN:
                    result.Add(Global.Language.TAIWANESE);
                    break;
                case Nations.USA:
                    result.Add(Global.Language.ENGLISH);
                    break;
                case Nations.JAPAN:
                    result.Add(Global.Language.JAPANESE);
                    break;
                default:
                    result.Add(Global.Language.KOREAN);
                    result.Add(Global.Language.ENGLISH);
                    result.Add(Global.Language.TAIWANESE);
                    break;
            }
            return result;
        }
    }
}
