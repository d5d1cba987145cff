// Localization keys, sprite and sound names the code refers to by constant. A key is its own name.
public static class Multilingual
{
    /// <summary>
    /// The members have no explicit values, so PLAYER_NICKNAME is 0 and each member after it is one
    /// higher. Inserting a member shifts every value after it.
    /// </summary>
    public enum TYPE
    {
        PLAYER_NICKNAME,
        LOBBYROOM_PEOPLE_WAITING,
        LOAD_DATA_BEST,
        BR_IN_BATTLE,
        BR_CONQUEST_GAUGE,
        BR_RED,
        BR_BLUE,
        BR_TOSYMBOL,
    }
}

public static class Language
{
    /// <summary>
    /// Looks the key up through LocalizerUtility.Localized. GameStringForPopup.get does the same
    /// lookup.
    /// </summary>
    public static string Get(string key)
    {
        return LocalizerUtility.Localized(key);
    }
}

public static class STRING_CONTROL
{
    /// <summary>
    /// Renaming one of these constants must leave its string unchanged, because the string is the
    /// key that gets looked up.
    /// </summary>
    public const string PLUS_X_STRING = "PLUS_X_STRING";
    public const string HAVE_STRING = "HAVE_STRING";
    public const string ONLY_ONE_DELIVERY_STRING = "ONLY_ONE_DELIVERY_STRING";
    public const string POSSIBLE_REQUEST_GIFT_STRING = "POSSIBLE_REQUEST_GIFT_STRING";
    public const string REQUEST_CASH_STRING = "REQUEST_CASH_STRING";
    public const string CANNOT_REQ_BUY = "CANNOT_REQ_BUY";
    public const string CANT_GIFT_ITEM = "CANT_GIFT_ITEM";
    public const string TIER_NORMAL_DESCRIPTION_STRING = "TIER_NORMAL_DESCRIPTION_STRING";
    public const string TIER_RARE_DESCRIPTION_STRING = "TIER_RARE_DESCRIPTION_STRING";
    public const string TIER_ONLY_CUBE_DESCRIPTION_STRING = "TIER_ONLY_CUBE_DESCRIPTION_STRING";
}

public static class TextKey
{
    public const string CANCEL = "CANCEL";
    public const string OBSERVE = "OBSERVE";
    public const string ON_COOLDOWN = "ON_COOLDOWN";
    public const string PEOPLE = "PEOPLE";
}

// Alert prefab names and keys of the plaza messages.
public static class Party_Constant
{
    /// <summary>
    /// Unlike the uppercase text keys elsewhere, these values are lowercase, and each one equals
    /// its constant's name.
    /// </summary>
    public const string apply = "apply";
    public const string couple_type_confesstion = "couple_type_confesstion";
    public const string emoticon_mute = "emoticon_mute";
    public const string fail_field_name = "fail_field_name";
    public const string horse_available_message = "horse_available_message";
    public const string horse_available_subject = "horse_available_subject";
    public const string input_please = "input_please";
    public const string pet_name = "pet_name";
}

public static class GameConstant
{
    /// <summary>
    /// The down idle action puts a down_ prefix in front of the plain idle name.
    /// </summary>
    public const string IDLE_ACTION = "idle";
    public const string IDLE_DOWN_ACTION = "down_idle";

    public static class Text
    {
        /// <summary>
        /// Keys for the basic popup's title and its OK and Cancel buttons.
        /// </summary>
        public const string POPUP_BASIC_TITLE = "POPUP_BASIC_TITLE";
        public const string POPUP_BASIC_OK = "POPUP_BASIC_OK";
        public const string POPUP_BASIC_CANCEL = "POPUP_BASIC_CANCEL";
    }
}

public static class StringFile
{
    public const string Popup_GameShopBuyBtnText = "Popup_GameShopBuyBtnText";
    public const string Popup_GameShopView_gachaListBtnText = "Popup_GameShopView_gachaListBtnText";
    public const string Popup_GameShopReceiveBtnText = "Popup_GameShopReceiveBtnText";
    public const string Popup_GameShopUseBtnText = "Popup_GameShopUseBtnText";
    public const string Popup_GameShopCannotRideText = "Popup_GameShopCannotRideText";
    public const string Form_ClosetChoiceBtnText = "Form_ClosetChoiceBtnText";
}

// PlayerPrefs keys of the controller layout, by id.
public static class ConstString
{
    /// <summary>
    /// Each id is the index of its key in _strings. There are three values (x, y, scale) for the
    /// controller, then the same three for Skill0 and for Skill1. Example: Get(4) returns
    /// "Setting_Skill0_PosY".
    /// </summary>
    public const int Setting_Controller_PosX = 0;
    public const int Setting_Controller_PosY = 1;
    public const int Setting_Controller_Scale = 2;
    public const int Setting_Skill0_PosX = 3;
    public const int Setting_Skill0_PosY = 4;
    public const int Setting_Skill0_Scale = 5;
    public const int Setting_Skill1_PosX = 6;
    public const int Setting_Skill1_PosY = 7;
    public const int Setting_Skill1_Scale = 8;

    /// <summary>
    /// Has to stay in step with the ids above: nine entries, where an entry's index equals its id.
    /// </summary>
    private static readonly string[] _strings =
    {
        "Setting_Controller_PosX", "Setting_Controller_PosY", "Setting_Controller_Scale",
        "Setting_Skill0_PosX", "Setting_Skill0_PosY", "Setting_Skill0_Scale",
        "Setting_Skill1_PosX", "Setting_Skill1_PosY", "Setting_Skill1_Scale",
    };

    public static string Get(int id)
    {
        // Plain array indexing, so an id outside 0 to 8 throws IndexOutOfRangeException.
        return _strings[id];
    }
}

public static class AtlasNames
{
    /// <summary>
    /// One sprite name per pad direction, with the suffixes u, d, l and r.
    /// </summary>
    public const string UI_TOUCH_HIT_EVENT_DPAD_U = "ui_touch_hit_event_dpad_u";
    public const string UI_TOUCH_HIT_EVENT_DPAD_D = "ui_touch_hit_event_dpad_d";
    public const string UI_TOUCH_HIT_EVENT_DPAD_L = "ui_touch_hit_event_dpad_l";
    public const string UI_TOUCH_HIT_EVENT_DPAD_R = "ui_touch_hit_event_dpad_r";
    public const string SE_FIND_END = "se_find_end";
}

public static class SoundPath
{
    /// <summary>
    /// Sound names passed by constant. Unlike most constants here, the values do not repeat the
    /// constant names.
    /// </summary>
    public const string BGM_LOBBY = "bgm_lobby";
    public const string SFX_CLICK_KR_NORMAL = "sfx_click_kr_normal";
    public const string SFX_GO_LABBATTLE = "sfx_go_labbattle";
}

public static class Constant38
{
    /// <summary>
    /// Holds a music name in mixed case, unlike the lowercase names in SoundPath.
    /// </summary>
    public const string MUSIC38 = "Game_Main_HS_master";
}
