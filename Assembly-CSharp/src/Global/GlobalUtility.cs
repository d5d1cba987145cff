/*
 * Extension helpers that map the Nations and Language enums to display strings and back. Short
 * nation codes come from Resource, while nation names and language labels come from
 * LocalizerUtility. The reverse lookups scan every enum value and compare against those same
 * strings. GlobalAssetFullName builds asset names from the current nation's short code.
 */
using UnityEngine;
using System;

namespace Global
{
    public static class GlobalUtility
    {
        /// <summary>
        /// Only the three listed nations have a code; any other value, NONE included, yields an
        /// empty string.
        /// </summary>
        public static string ShortName(this Nations nation)
        {
            switch (nation)
            {
                case Nations.KOREA:
                    return Resource.NationKO;
                case Nations.USA:
                    return Resource.NationUS;
                case Nations.TAIWAN:
                    return Resource.NationTW;
            }
            return string.Empty;
        }

        /// <summary>
        /// These labels are fixed strings, not localized text, so they do not change with the
        /// current language.
        /// </summary>
        public static string ShortName(this Language language)
        {
            switch (language)
            {
                case Language.KOREAN:
                    return "한국어";
                case Language.TAIWANESE:
                    return "中文";
                case Language.ENGLISH:
                    return "English";
            }
            return string.Empty;
        }

        public static string Name(this Nations nation)
        {
            switch (nation)
            {
                case Nations.KOREA:
                    return LocalizerUtility.Localized("next_nation_korea");
                case Nations.TAIWAN:
                    return LocalizerUtility.Localized("next_nation_taiwan");
                case Nations.USA:
                    return LocalizerUtility.Localized("next_nation_us");
            }
            return string.Empty;
        }

        /// <summary>
        /// The input is lowercased before the comparison, so a match needs the Resource string to
        /// equal that lowercased text. The first match in enum order wins, and NONE is returned
        /// when nothing matches.
        /// </summary>
        public static Nations ShortNameToNation(this string nation)
        {
            Array values = Enum.GetValues(typeof(Nations));
            for (int i = 0; i < values.Length; ++i)
            {
                if (((Nations)values.GetValue(i)).ShortName().Equals(nation.ToLower()))
                    return (Nations)values.GetValue(i);
            }
            return Nations.NONE;
        }

        public static string GlobalAssetFullName(string assetName)
        {
            // The active nation's short code is the first format argument and the asset name is
            // the second.
            return string.Format(GlobalConstants.ASSET_GLOBAL_NATION, GlobalManager.Get().NationShortName(), assetName);
        }

        /// <summary>
        /// The comparison uses localized labels and is case-sensitive, so the same text may stop
        /// matching after a language change.
        /// </summary>
        public static Language NameToLanguage(this string language)
        {
            Array values = Enum.GetValues(typeof(Language));
            for (int i = 0; i < values.Length; ++i)
            {
                if (GetLanguageName((Language)values.GetValue(i)).Equals(language))
                    return (Language)values.GetValue(i);
            }

            return Language.NONE;
        }

        public static string GetLanguageName(Language language)
        {
            // This is the fallback label for values the switch does not list, such as NONE.
            string name = LocalizerUtility.Localized(GlobalConstants.TEXT_CLIENT_LANG_KOREAN);

            switch (language)
            {
                case Language.KOREAN:
                    name = LocalizerUtility.Localized(GlobalConstants.TEXT_CLIENT_LANG_KOREAN);
                    break;
                case Language.TAIWANESE:
                    name = LocalizerUtility.Localized(GlobalConstants.TEXT_CLIENT_LANG_TAIWANESE);
                    break;
                case Language.ENGLISH:
                    name = LocalizerUtility.Localized(GlobalConstants.TEXT_CLIENT_LANG_ENGLISH);
                    break;
                // These three get the Korean label, so by label alone they cannot be told apart
                // from KOREAN.
                case Language.JAPANESE:
                case Language.GERMAN:
                case Language.SPANISH:
                    name = LocalizerUtility.Localized(GlobalConstants.TEXT_CLIENT_LANG_KOREAN);
                    break;
            }

            return name;
        }
    }

}
