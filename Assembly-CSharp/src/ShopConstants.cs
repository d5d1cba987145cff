// Item types and ids the shop code names, in terms of ResourceItem.Type where they mean one.
public static class TYPE
{
    public const int BANNER = ResourceItem.Type.MOVABLE_BANNER;
    public const int EVENT_BANNER = ResourceItem.Type.PURCHASABLE_BANNER;
    public const int OTHER_SHOP = ResourceItem.Type.DESC_BANNER;
    public const int NPCSHOP = ResourceItem.Type.NPC_BANNER;
}

public static class ITEM
{
    public const int HOMEOPEN = 9001;
}

public static class ITEM_TYPE
{
    public const int AVATAR_ONI = ResourceItem.Type.ONI_SKIN;
    public const int AVATAR_HUMAN = ResourceItem.Type.HUMAN_SKIN;
    public const int SKIN = ResourceItem.Type.ARROW_SKIN;
    public const int TONIC = ResourceItem.Type.ITEM;
    public const int ACC = ResourceItem.Type.ACCESSORY;
    public const int CUBE = ResourceItem.Type.ETC;
    public const int TAMOS = ResourceItem.Type.PET;
    public const int APPEALACTION = ResourceItem.Type.ACTION;
}

public static class ItemType
{
    public const int Mount = ResourceItem.Type.RIDE;
}

public static class ResourceType
{
    public const int ANOMALY_SKIN = 118;
    public const int SkinChange = 119;
}

public enum ItemUIType
{
    FLAG = 120,
    HAT = 121,
}

// The kinds of skin the lab researches and sells for good: a skin in its own colours, or an anomaly skin (drawn
// twice as large, like ResourceType.ANOMALY_SKIN in the lab).
public static class ItemManager
{
    public static class Types
    {
        public const int UNIT_AND_COLOR = ResourceType.ANOMALY_SKIN;
        public const int INFINITE_NORMAL_COLOR = ResourceItem.Type.HUMAN_SKIN;
    }
}

// ClosetRequest.type; 1 saves the current outfit under a name.
public enum ClosetContentType
{
    UpdateName = 2,
    Clean = 3,
    Use = 4,
}

public enum ItemRideExceptionType
{
    RIDE_EXCEPTION_SKIN = 1,
}

// Actions an item plays when its data names none.
public static class Server
{
    public const string SERVER_KEY_ATTACK4 = "attack4";
    public const string SERVER_KEY_MOTION4 = "motion4";
}

public static class ResourcePath
{
    public const string ICON = "Icon/{0}";
}

public static class Prefabs
{
    public const string Popup_CLAN_MASTER = "Prefabs/Popup/Popup_CLAN_MASTER";
}
