/*
 * This defines string constants for the Global namespace: a two-placeholder asset path pattern,
 * localization keys for language names, and bundle base names.
 */
namespace Global
{
    public static class GlobalConstants
    {
        /// <summary>
        /// string.Format fills {0} and {1}.
        /// </summary>
        public const string ASSET_GLOBAL_NATION = "Global/{0}/{1}";
        public const string TEXT_CLIENT_LANG_KOREAN = "TEXT_CLIENT_LANG_KOREAN";
        public const string TEXT_CLIENT_LANG_ENGLISH = "TEXT_CLIENT_LANG_ENGLISH";
        public const string TEXT_CLIENT_LANG_TAIWANESE = "TEXT_CLIENT_LANG_TAIWANESE";
    }

    public static class GlobalGameConstants
    {
        /// <summary>
        /// Unlike Constants' necessary bundles, these names have no ".assets" suffix.
        /// </summary>
        public const string UIReferenceAssetBundleName = "uireference";
        public const string ShopReferenceAssetBundleName = "shopreference";
        public const string ClanReferenceAssetBundleName = "clanreference";
        public const string LobbyEffectAssetBundleName = "lobbyeffect";
        public const string GlobalUnitArtAssetBundleName = "globalunitart";
    }
}
