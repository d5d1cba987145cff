/*
 * This maps game-side names onto lesiam's Room states and channel types, and defines PlayerPrefs
 * key names, the street map name, sprite action names and a byte colour wrapper.
 */
using UnityEngine;
using lesiam;

public enum FollowRoomType
{
    ID,
    TYPE,
    SERVER,
}

public static class RoomState
{
    /// <summary>
    /// These alias Room.State constants, so a raw room state can be compared with them directly.
    /// </summary>
    public const int WAIT = Room.State.WAITING;
    public const int READY = Room.State.FINAL_READY;
}

// Room states as the single story mode names them.
public enum GameState
{
    /// <summary>
    /// Enum members need constant values, so these Room.State members must be const.
    /// </summary>
    READY = Room.State.FINAL_READY,
    START = Room.State.SELECT_BASE,
    INPLAY = Room.State.START,
}

public enum LobbyState
{
    _Rainbow,
    _Story,
}

public enum ServerType
{
    Default_Demo = 2,
}

// A channel is told by its type.
public sealed class Channel
{
    /// <summary>
    /// TOY takes its type from ServerType.Default_Demo, which is 2.
    /// </summary>
    public static readonly Channel TOY = new Channel((int)ServerType.Default_Demo);
    public static readonly Channel ONESTORE = new Channel(3);

    private readonly int _type;

    private Channel(int type)
    {
        _type = type;
    }

    public static bool operator ==(TChannel channel, Channel c)
    {
        // Only the form TChannel == Channel is defined, so the TChannel must be written on the
        // left. A null TChannel never matches.
        return !ReferenceEquals(channel, null) && channel.type == c._type;
    }

    public static bool operator !=(TChannel channel, Channel c)
    {
        return !(channel == c);
    }
}

public enum CustomEventType
{
    /// <summary>
    /// 73 follows the 71 and 72 of Constants.Common.
    /// </summary>
    lastTutorialDialogOpened = 73,
}

public enum Result
{
    YES = 1,
}

// The index of the difficulty toggle in the ranking: normal, then hard.
public enum DifficultyMode
{
    HARD = 1,
}

public static class PrefsKey
{
    public const string TARGET_DATE = "TARGET_DATE";
    public const string NOTICE_IMAGE_SEQ = "NOTICE_IMAGE_SEQ";
}

public static class PlayerPrefsKeys
{
    /// <summary>
    /// A prefix: the full key is built by appending something to it.
    /// </summary>
    public const string DIRECTION_STATUS_KEYS = "DIRECTION_STATUS_";
}

public static class Mode_Street
{
    private const string STREET_MAP = "map_street";

    public static string StreetMapName()
    {
        return STREET_MAP;
    }
}

public static class GameResource
{
    public static class Sprite
    {
        private const int IDLE = 12;

        // Actions are numbered the way the server names them.
        public static string getAction(ResourceSprite sprite, int action)
        {
            // Action 12 gives "idle", and any other number gives its digits, so 3 gives "3".
            return action == IDLE ? "idle" : action.ToString();
        }
    }
}

public struct MonoColor
{
    private readonly Color32 _color;

    public MonoColor(int r, int g, int b, int a)
    {
        // Each int is cast to byte, so values outside 0 to 255 wrap around; 256 becomes 0.
        _color = new Color32((byte)r, (byte)g, (byte)b, (byte)a);
    }

    public static implicit operator Color(MonoColor c)
    {
        // Converting Color32 to Color divides each channel by 255, so 255 becomes 1.0.
        return c._color;
    }
}
