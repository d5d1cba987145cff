/*
 * This holds game-wide constants and small lookup helpers: scene and resource paths, bundle names,
 * NGUI colour tags, id ranges, and per-mode rule checks. The first ten bundle names feed
 * AssetBundleManager.necAssetBundleNames. Most helpers are pure comparisons on integer ids.
 * IsMineral, IsBuyableIfHaveOne and IsPartyMode read game data through ResourceManager, and the
 * last step of IsBuyableIfHaveOne reads the current player through GameManager, so those need that
 * data loaded first. The ranking URL properties ask ServerManager for its webRoot on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using lesiam;

public static class Constants
{
    /// <summary>
    /// These two are static fields, not const, so they can be changed at runtime. The const flags
    /// below are fixed when the code is built.
    /// </summary>
    public static bool DEVELOPMENT_MODE = false;
    public static bool USE_AKAMAI = true;
    /// <summary>
    /// Code that tests a const bool has its unused branch compiled away, so changing one of these
    /// needs a rebuild.
    /// </summary>
    public const bool ONESTORE = false;
    public const bool ONESTORE_RESTORE = false;
    public const bool USE_XIGNCODE = false;

    /// <summary>
    /// These are full asset paths, including the .unity extension.
    /// </summary>
    public const string SceneLogin = "Assets/LoadingScene/LoginScene.unity";
    public const string LOBBY_SCENE = "Assets/LoadingScene/LobbyScene.unity";
    public const string ResourceChecker = "ResourceChecker";
    public const string PageClanRoom = "CLAN_PAGE";
    public const string KEY_EMAIL = "KEY_EMAIL";

    /// <summary>
    /// The folder prefixes end in a slash, so a resource name can be appended directly.
    /// </summary>
    public const string PATH_PREFAB = "Prefabs/";
    public const string PathUIWindow = "UI/Window/";
    public const string LADDER_INFO = "UI/Ladder/LadderInfo";
    public const string LAB_TIER_PREFIX = "LAB_TIER_";
    public const string ClanMarkPrefix = "ClanMark_";
    public const string ClanMarkBackgroundPrefix = "ClanMarkBG_";
    public const string ClanEmblemPrefix = "ClanEmblem_";
    public const string ACTION_NAME_ATTACK_COMMAND = "attack_command";
    public const string DF2_WAIT_STAGE_SOUND_NAME_3 = "df2_wait_stage_3";
    public const string DF2_WAIT_STAGE_SOUND_WAIT_STORY = "df2_wait_story";

    // NGUI colour tags
    public const string BLACK = "[000000]";
    /// <summary>
    /// END is NGUI's tag that restores the previous colour, so coloured text is written as BLUE +
    /// text + END.
    /// </summary>
    public const string BLUE = "[0000FF]";
    public const string END = "[-]";

    /// <summary>
    /// Only the first ten of these appear in AssetBundleManager.necAssetBundleNames.
    /// </summary>
    public const string NECESSARY_ASSET_SHARED = "shared.assets";
    public const string NECESSARY_ASSET_SHOP = "shop.assets";
    public const string NECESSARY_ASSET_LOBBY = "lobby.assets";
    public const string NECESSARY_ASSET_DUNGEON_LOBBY = "dungeonlobby.assets";
    public const string NECESSARY_ASSET_FLAT_LOBBY = "flatlobby.assets";
    public const string NECESSARY_ASSET_WEAPONBUTTONS = "weaponbuttons.assets";
    public const string NECESSARY_ASSET_UI_REFERENCE = "uireference.assets";
    public const string NECESSARY_ASSET_GROWTH = "growth.assets";
    public const string NECESSARY_ASSET_ENHANCEGROWTH = "enhancegrowth.assets";
    public const string NECESSARY_ASSET_INBOX = "inbox.assets";
    public const string NECESSARY_ASSET_ARENA = "arena.assets";
    public const string NECESSARY_ASSET_HELL = "hell.assets";
    public const string NECESSARY_ASSET_COLLECTION = "collection.assets";
    public const string NECESSARY_ASSET_DEV_MSG = "devmsg.assets";
    public const string NECESSARY_ASSET_DEV_TOOL = "devtool.assets";
    public const string ADDITIONAL_HELL_SUFFIX = "_hell";

    // The ranking pages are served next to the game server named by the server list setting; a page's own
    // suffix ("month_winner", "player{id}") is added after the last slash.
    public static string COUNTRY_PLAYERS_WEBSITE_JSON
    {
        // string.Format fills {0}, {1} and {2}. The result ends in a slash, so the page suffix
        // goes straight after it.
        get { return ServerManager.Get().webRoot + "ranking/{0}/players_{1}_{2}/"; }
    }

    public static string COUNTRY_CLANS_WEBSITE_JSON
    {
        get { return ServerManager.Get().webRoot + "ranking/{0}/clans_{1}_{2}/"; }
    }

    /// <summary>
    /// There are twelve opaque colours, so a colour index must be 0 to 11; any other index throws.
    /// </summary>
    public static readonly Color32[] ClanMarkColors = new Color32[]
    {
        new Color32(255, 255, 255, 255),
        new Color32(0, 0, 0, 255),
        new Color32(229, 57, 53, 255),
        new Color32(251, 140, 0, 255),
        new Color32(253, 216, 53, 255),
        new Color32(67, 160, 71, 255),
        new Color32(0, 172, 193, 255),
        new Color32(30, 136, 229, 255),
        new Color32(94, 53, 177, 255),
        new Color32(216, 27, 96, 255),
        new Color32(109, 76, 65, 255),
        new Color32(117, 117, 117, 255),
    };

    public enum ResultAdType
    {
        Banner,
        ADMOB_ONLY,
        TnK_ONLY,
        ADMOB_TNK,
    }

    public enum BestFriendState
    {
        NotRegistered,
        WaitForAccept,
        Registered,
    }

    public enum ClientGameEvent
    {
        ANIMATION_END,
        SET_WARNING,
    }

    // FireCustomEvent types the client asks the server to fire.
    public enum Common
    {
        /// <summary>
        /// These numbers are explicit because they are the values sent; renumbering them changes
        /// what is asked for. GameConstants' CustomEventType continues at 73.
        /// </summary>
        LOCAL_EVENT_HERO_SELECT_INFO = 71,
        LOCAL_EVENT_PLAYTIME_SKIP = 72,
    }

    public enum Command_DataID
    {
        /// <summary>
        /// 4101 to 4105 are also the units that HR_Role_Select_DataID maps to roles 1 to 5.
        /// </summary>
        SKILL_ID_COMMAND_ATTACK = 4100,
        SKILL_ID_HR_SKILL_1 = 4101,
        SKILL_ID_HR_SKILL_2 = 4102,
        SKILL_ID_HR_SKILL_3 = 4103,
        SKILL_ID_HR_SKILL_4 = 4104,
        SKILL_ID_HR_SKILL_5 = 4105,
    }

    public static class Pay
    {
        public const int SEND_PRICE_TYPE_VALUE = 1;
    }

    public static class PrefsKey
    {
        public const string updateVersion = "updateVersion";
    }

    public static class SortingLayerName
    {
        public const string TRANSPARENT = "Transparent";
    }

    public static class BuffEffector
    {
        public const int TRANSFORM = 7;
    }

    public static class ResourceType
    {
        /// <summary>
        /// A const can only take another constant, so ResourceItem.Type.CASH must itself be a const
        /// int.
        /// </summary>
        public const int Charge_A_Type = ResourceItem.Type.CASH;
    }

    // Names of the pooled unit effects.
    public static class Effect
    {
        public const string HIT = "Effect_Hit";
        public const string HIT_CRITICAL = "Effect_HitCritical";
        public const string INFECTED = "Effect_Infected";
    }

    // Names of the map objects the units react to.
    public sealed class tag
    {
        /// <summary>
        /// The constructor is private, so only these eight instances ever exist. They can be
        /// compared by reference, or by value for the raw string.
        /// </summary>
        public static readonly tag mapObjTent = new tag("Tent");
        public static readonly tag mapObjTentArea = new tag("TentArea");
        public static readonly tag mapObjBarrel = new tag("Barrel");
        public static readonly tag guardTower = new tag("GuardTower");
        public static readonly tag pivotUp = new tag("Up");
        public static readonly tag pivotDown = new tag("Down");
        public static readonly tag pivotLeft = new tag("Left");
        public static readonly tag pivotRight = new tag("Right");

        public readonly string value;

        private tag(string value)
        {
            this.value = value;
        }
    }

    public static class Scene
    {
        public static bool IsUGUIScene(Scene_Base scene)
        {
            // The is tests also accept subclasses of these five scenes. A null scene returns
            // false.
            return scene is Scene_Login || scene is Scene_Shop || scene is Scene_Lab || scene is Scene_Ranking || scene is Scene_Setting;
        }
    }

    public static class Theme
    {
        public static string GetThemeMusic(int theme)
        {
            // For example, theme 3 gives "theme_3". No range check is made, so -1 gives
            // "theme_-1".
            return "theme_" + theme;
        }

        public static string GetAooniMusic(int theme)
        {
            return "aooni_" + theme;
        }
    }

    public static class EnemyTag
    {
        public const int MONSTER = 1;

        public static bool IsHuman(int enemyTag)
        {
            // Every tag other than 1 counts as human, including 0 and any value not defined here.
            return enemyTag != MONSTER;
        }

        public static bool IsHuman(TUnit unit)
        {
            return IsHuman(unit.enemyTag);
        }
    }

    public static class SpawnUnit
    {
        public static bool IsSpawnUnit(int unitID)
        {
            // The range is 8000 to 8099 inclusive, which is 100 ids.
            return unitID >= 8000 && unitID < 8100;
        }
    }

    // Role pick units in the waiting room of the co-op story: unit 1101 is role 1 and so on.
    public static class DF2_Role_Select_DataID
    {
        private const int FIRST_UNIT = 1101;
        private const int ROLE_COUNT = 10;

        public static bool IsDF2RoleUnit(int unitID)
        {
            return unitID >= FIRST_UNIT && unitID < FIRST_UNIT + ROLE_COUNT;
        }

        public static int UnitIDToRole(int unitID)
        {
            // Unit 1101 gives role 1 and 1110 gives role 10. Any other unit, such as 1111, gives
            // 0, so 0 means "not a role unit".
            return IsDF2RoleUnit(unitID) ? unitID - FIRST_UNIT + 1 : 0;
        }
    }

    public static class HR_Role_Select_DataID
    {
        public const int ROLE1 = 1;
        public const int ROLE2 = 2;
        public const int ROLE3 = 3;
        public const int ROLE4 = 4;
        public const int ROLE5 = 5;
        public const int ROLE_MAX_COUNT = 6;

        private const int FIRST_UNIT = 4101;

        public static bool IsHRRoleUnit(int unitID)
        {
            // The upper bound is 4101 + 6 - 1 = 4106, exclusive, so only 4101 to 4105 pass.
            // ROLE_MAX_COUNT is one more than the number of roles.
            return unitID >= FIRST_UNIT && unitID < FIRST_UNIT + ROLE_MAX_COUNT - 1;
        }

        public static int UnitIDToRole(int unitID)
        {
            // For example, 4103 - 4101 + 1 gives role 3.
            return IsHRRoleUnit(unitID) ? unitID - FIRST_UNIT + ROLE1 : 0;
        }
    }

    public static class ItemID
    {
        /// <summary>
        /// These ids must stay contiguous from 2001 to 2007, because HasMaxLevel tests the range
        /// rather than each id.
        /// </summary>
        public const int OEXP = 2001;
        // As Scene_Shop.Buy routes them (2005 is the closet slot the shop's closet tab sells).
        public const int OGOLD = 2002;
        public const int OLCRITICAL = 2003;
        public const int OCMACRO = 2004;
        public const int OCLOSET = 2005;
        public const int OCUSTOMROOM = 2006;
        public const int OCUSTOMROOM_SIZE = 2007;

        public static readonly List<int> GAS_ITEMS = new List<int> { 3201, 3202, 3203 };

        // The skins every player has from the start.
        private static readonly int[] DEFAULT_ITEMS = { 1, 2 };

        public static bool IsDefaultItem(int id)
        {
            // Only ids 1 and 2 are default items.
            return System.Array.IndexOf(DEFAULT_ITEMS, id) >= 0;
        }

        public static bool IsGas(int id)
        {
            return GAS_ITEMS.Contains(id);
        }

        public static bool IsMineral(int id)
        {
            ResourceItem item = ResourceManager.Get().getItemByID(id);
            // An id unknown to the game data gives false. A gas item of the cash type is still not
            // a mineral.
            return item != null && (int)item.type == ResourceItem.Type.CASH && !IsGas(id);
        }

        public static bool HasMaxLevel(int id)
        {
            // Both ends are inclusive: 2001 and 2007 pass, 2008 does not.
            return id >= OEXP && id <= OCUSTOMROOM_SIZE;
        }

        // Packs whose contents are listed before buying.
        public static bool ShowGachaListItem(int id)
        {
            return id == 1005 || id == 1407 || id == 1068 || id == 1436;
        }

        // Items that can be had again while one is held: money, upgrades, packs, countable items, an item held for a
        // while (bought again, it lasts longer), and what is worn (a skin, an arrow or an accessory held for good is put
        // on again: the shop's usable cells).
        public static bool IsBuyableIfHaveOne(int id)
        {
            // The id checks run first; IsMineral already does one item lookup of its own.
            if (IsGas(id) || IsMineral(id) || HasMaxLevel(id) || ShowGachaListItem(id))
                return true;
            ResourceItem item = ResourceManager.Get().getItemByID(id);
            // Countable items, skins, arrow skins and accessories are always buyable again. Any
            // other item is buyable only while the player does not hold it for good. Because of
            // short-circuiting, myPlayer is read only when every earlier test fails. An unknown id
            // gives false.
            return item != null && (item.countable || ResourceItem.Type.IsSkin(item.type) || item.type == ResourceItem.Type.ARROW_SKIN
                || item.type == ResourceItem.Type.ACCESSORY || !GameManager.Get().myPlayer.hasInfiniteItem(id));
        }
    }

    public static class GameMode
    {
        /// <summary>
        /// The numbering has gaps. These are the mode ids used by the rule checks in Mode, and
        /// IsPartyMode passes them to GetGameModeById.
        /// </summary>
        public const int League = 3;
        public const int TheKing = 6;
        public const int Survival = 10;
        public const int Zombie = 11;
        public const int Custom = 12;
        public const int CustomTeam = 13;
        public const int MiniTeam = 18;
        public const int Night = 19;
        public const int Infection = 20;
        public const int Village = 21;
        public const int TreasureBox = 22;
        public const int Gunfight = 23;
        public const int KingTeam = 25;
        public const int Military = 26;
        public const int InfectionTeam = 27;
        public const int VillageNight = 30;
        public const int LeagueTeam = 33;
        public const int BodyPart = 34;
        public const int Mugham_KingCapture = 36;
        public const int Desciple = 37;
        public const int Master = 38;
        public const int Defense4 = 39;
        public const int Kindergarten_Class = 41;
        public const int Tutorial_Infection = 100;
        public const int Tutorial_Game_1 = 101;
    }

    public static class Mode
    {
        public const int STANDARD = 50;
        public const int DEATHMATCH = 51;
        public const int WIZARD = 52;
        public const int LIVE_SURVIVAROVE = 53;
        public const int ZOMBIEBOMB = 55;

        public static bool IsOfflineMode(int mode)
        {
            // IsTutorialMode just calls this, so adding any mode here also makes it count as a
            // tutorial.
            return mode == GameMode.Tutorial_Infection || mode == GameMode.Tutorial_Game_1;
        }

        public static bool IsTutorialMode(int mode)
        {
            return IsOfflineMode(mode);
        }

        public static bool IsLadderMode(int mode)
        {
            return mode == GameMode.League || mode == GameMode.LeagueTeam;
        }

        public static bool IsTeamMode(int mode)
        {
            // There are five team modes. League (3) is a ladder mode but not a team mode, while
            // LeagueTeam (33) is both.
            return mode == GameMode.CustomTeam || mode == GameMode.Gunfight || mode == GameMode.KingTeam
                || mode == GameMode.InfectionTeam || mode == GameMode.LeagueTeam;
        }

        public static bool IsPVEMode(int mode)
        {
            // IsAIActionDelayMode, IsUseAttackDelay and IsSelfAttackMode all follow this list.
            return mode == GameMode.TreasureBox || mode == GameMode.Defense4 || mode == GameMode.Kindergarten_Class;
        }

        public static bool IsPlazaContentsMode(int mode)
        {
            return mode == GameMode.MiniTeam;
        }

        // Party rooms are the ones the game data gives rounds for.
        public static bool IsPartyMode(int mode)
        {
            ResourceGameMode gameMode = ResourceManager.Get().GetGameModeById(mode);
            // A mode missing from the game data gives false.
            return gameMode != null && gameMode.partyModeRound > 0;
        }

        public static int[] GetPlayerLimits(int mode)
        {
            // Every mode gets the same limits, and a new array is returned on each call.
            return new int[] { 4, 8 };
        }

        public static bool IsMedicRespawnMode(int mode)
        {
            return mode == GameMode.TreasureBox;
        }

        public static bool IsAllPlayerRespawnMode(int mode)
        {
            return mode == GameMode.Kindergarten_Class;
        }

        public static bool IsBoxSkillMode(int mode)
        {
            return mode == GameMode.Survival;
        }

        public static bool IsCanZombieDash(int mode)
        {
            return mode == GameMode.Zombie || mode == GameMode.Infection || mode == GameMode.InfectionTeam;
        }

        public static bool IsDF2SkillMode(int mode)
        {
            return mode == GameMode.TreasureBox;
        }

        public static bool IsTimerIncreaseMode(int mode)
        {
            return mode == GameMode.TreasureBox || mode == GameMode.Defense4;
        }

        public static bool IsAIActionDelayMode(int mode)
        {
            return IsPVEMode(mode);
        }

        public static bool IsUseAttackDelay(int mode)
        {
            return IsPVEMode(mode);
        }

        public static bool IsSelfAttackMode(int mode)
        {
            // For example, Survival (10) gives true, while TreasureBox (22) and MiniTeam (18) give
            // false.
            return !IsPVEMode(mode) && !IsPlazaContentsMode(mode);
        }

        public static bool ArrowSkinForce(int mode)
        {
            // This returns false for every mode.
            return false;
        }

        // Only room chat: no team to talk to.
        public static bool RoomChattingMode(int mode)
        {
            // InfectionTeam is caught by IsTeamMode, so both infection variants have room chat
            // turned off. Survival (10), for example, keeps it.
            return !(IsTeamMode(mode) || IsPVEMode(mode) || mode == GameMode.Infection);
        }

        public static bool ClanChattingMode(int mode)
        {
            return IsPlazaContentsMode(mode);
        }
    }
}
