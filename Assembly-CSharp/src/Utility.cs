/*
 * Static helpers that the game client calls from many places: toggling GameObjects and components,
 * loading resources with an optional cache keyed by path, reading typed values from XML, packet
 * serialization through one shared LesiaMSerializer, NGUI and Unity rich-text colour markup, time
 * formatting, map coordinate conversion and ladder tier lookup. Most methods are stateless
 * wrappers. The shared state is the serializer, the resource cache (filled only by LoadResource
 * with cache set and emptied by ClearCached) and the epoch behind the time helpers. The coroutine,
 * coordinate, colour and ladder helpers go through GameManager.Get(), Scene_Game.Get() or
 * ResourceManager.Get(), so they work only once those are available. Ladder lookups run
 * LadderTiers first and then FindLadderLevel or LadderName on the flattened list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using lesiam;
using ProtoBuf;
using PathologicalGames;

/// <summary>
/// Methods whose first parameter has this are extension methods, called as
/// component.SetActive(true) or text.ToUguiFormat(); the rest are called as Utility.Name(...).
/// </summary>
public static class Utility
{
    public const char specialChracterForUnityText = '\u200B';

    /// <summary>
    /// Day count that the item helpers treat as endless: IsInfiniteInDays compares against all of
    /// it, IsInfiniteInSeconds against half.
    /// </summary>
    private const int INFINITE_DAYS = 3650;
    /// <summary>
    /// Unity layers run from 0 to 31, so this is the highest layer index; SetFrontLayer writes it
    /// straight into GameObject.layer.
    /// </summary>
    private const int FRONT_LAYER = 31;

    /// <summary>
    /// One serializer instance serves every SerializePacket and DeserializePacket call.
    /// </summary>
    private static readonly LesiaMSerializer _model = new LesiaMSerializer();
    /// <summary>
    /// Cache keyed by path alone, not by type; only LoadResource with cache set reads or writes it,
    /// and ClearCached empties it.
    /// </summary>
    private static readonly Dictionary<string, object> _cached = new Dictionary<string, object>();
    /// <summary>
    /// Unix epoch in UTC; the time helpers count seconds or milliseconds from it and convert to
    /// local time only afterwards.
    /// </summary>
    private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region Log
    /// <summary>
    /// The four log helpers pass their argument unchanged to the matching UnityEngine.Debug method.
    /// </summary>
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogException(Exception e)
    {
        Debug.LogException(e);
    }
    #endregion

    #region GameObject
    /// <summary>
    /// A null object is ignored, and GameObject.SetActive is not called when activeSelf already
    /// matches, so repeating a call with the same value does no work.
    /// </summary>
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
            go.SetActive(active);
    }

    /// <summary>
    /// Acts on the component's GameObject through the overload above, so a null component is also a
    /// no-op.
    /// </summary>
    public static void SetActive(this Component c, bool value)
    {
        if (c != null)
            SetActive(c.gameObject, value);
    }

    public static Vector3 Position(this Transform t)
    {
        return t.position;
    }

    public static void SetValue(this UnityEngine.UI.Image image, float value)
    {
        image.fillAmount = value;
    }

    /// <summary>
    /// Creates a new sprite over the whole texture with its pivot at the centre on every call; a
    /// null texture gives null instead of throwing.
    /// </summary>
    public static Sprite ToSprite(this Texture2D texture)
    {
        return texture == null ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Reads activeSelf, so an object switched on under an inactive parent still counts as active;
    /// null counts as inactive.
    /// </summary>
    public static bool IsActive(GameObject go)
    {
        return go != null && go.activeSelf;
    }

    public static bool IsActive(this Component c)
    {
        return c != null && c.gameObject.activeSelf;
    }

    public static void SetActiveNGUI(this Component c, bool active)
    {
        if (c != null)
            NGUITools.SetActive(c.gameObject, active);
    }

    /// <summary>
    /// Applies the state one frame later: the routine runs on the current scene through
    /// StartCoroutine below, yields once, then calls SetActive, whose null check also covers an
    /// object destroyed in between, because Unity compares destroyed objects equal to null.
    /// </summary>
    public static void SetActiveAfterFrame(GameObject go, bool active)
    {
        StartCoroutine(SetActiveAfterFrameCo(go, active));
    }

    private static IEnumerator SetActiveAfterFrameCo(GameObject go, bool active)
    {
        yield return null;
        SetActive(go, active);
    }

    public static void Enable(Behaviour b, bool enable)
    {
        if (b != null)
            b.enabled = enable;
    }

    /// <summary>
    /// Changes only this object's layer; children keep theirs.
    /// </summary>
    public static void SetFrontLayer(GameObject go)
    {
        go.layer = FRONT_LAYER;
    }

    /// <summary>
    /// Depth-first: the object first, then each child's subtree in child order, so the whole
    /// hierarchy ends up on FRONT_LAYER; the recursion is as deep as the hierarchy.
    /// </summary>
    public static void SetFrontLayerRecursively(GameObject go)
    {
        SetFrontLayer(go);
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            SetFrontLayerRecursively(t.GetChild(i).gameObject);
    }

    /// <summary>
    /// Depth-first search below root, with root itself never matched. Each child's name is checked,
    /// then that child's whole subtree is searched before the next sibling, and the first match in
    /// that order wins. Example: if root has a child A, which holds X, and also a second child X,
    /// searching "X" returns A's child. Gives null when nothing matches.
    /// </summary>
    public static Transform Search(this GameObject root, string name)
    {
        Transform t = root.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.name == name)
                return child;
            Transform found = Search(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Returns quietly on a null pool or transform; with onlySpawned set, a transform the pool does
    /// not report as spawned is left alone.
    /// </summary>
    public static void Despawn(SpawnPool pool, Transform t, bool onlySpawned)
    {
        if (pool == null || t == null)
            return;
        if (onlySpawned && !pool.IsSpawned(t))
            return;
        pool.Despawn(t);
    }

    // Coroutines of objects that are no behaviour run on the current scene.
    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        // GameManager.Get().currentScene must be set when this is called, because the routine is
        // started on that scene object.
        return GameManager.Get().currentScene.StartCoroutine(routine);
    }

    public static void StopCoroutine(Coroutine routine)
    {
        // Goes through whichever scene is current at the time of the call; pass the Coroutine
        // value that StartCoroutine returned.
        GameManager.Get().currentScene.StopCoroutine(routine);
    }

    /// <summary>
    /// string and byte[] are read from a TextAsset's text or bytes; any other type, or none, goes
    /// straight to Resources.Load. With cache set, a stored entry is returned only if no type is
    /// asked for or the entry is an instance of that type; otherwise the asset is loaded again.
    /// Example: "cfg" is cached as a string and later asked for as byte[]. The string fails the
    /// type check, so the bytes are loaded and replace the entry.
    /// </summary>
    public static object LoadResource(string path, Type type = null, bool cache = false)
    {
        object result;
        if (cache && _cached.TryGetValue(path, out result) && (type == null || (result != null && type.IsInstanceOfType(result))))
            return result;

        if (type == typeof(string) || type == typeof(byte[]))
        {
            TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            if (asset == null)
                result = null;
            else if (type == typeof(string))
                result = asset.text;
            else
                result = asset.bytes;
        }
        else
        {
            result = type == null ? Resources.Load(path) : Resources.Load(path, type);
        }

        // Null results are never stored, so a missing asset is looked up again on the next call.
        if (cache && result != null)
            _cached[path] = result;
        return result;
    }

    /// <summary>
    /// Later cached loads go back to Resources for every path.
    /// </summary>
    public static void ClearCached()
    {
        _cached.Clear();
    }
    #endregion

    #region Xml
    /// <summary>
    /// name is an XPath expression relative to n, so "a/b" reaches a grandchild; only a missing
    /// node gives defaultValue, while an empty element gives "".
    /// </summary>
    public static string GetChildText(this XmlNode n, string name, string defaultValue = null)
    {
        XmlNode child = n.SelectSingleNode(name);
        return child == null ? defaultValue : child.InnerText;
    }

    /// <summary>
    /// A missing child reaches TryParse as null and fails, giving defaultValue. With the invariant
    /// culture, a sign and spaces around the number are allowed, so " -12 " gives -12, while
    /// "1,000" or "abc" gives defaultValue.
    /// </summary>
    public static int GetChildInt(this XmlNode n, string name, int defaultValue)
    {
        int value;
        return int.TryParse(GetChildText(n, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse on any device locale, while "1,5" fails and gives
    /// defaultValue; exponents such as "2e3" are accepted.
    /// </summary>
    public static float GetChildFloat(this XmlNode n, string name, float defaultValue = 0f)
    {
        float value;
        return float.TryParse(GetChildText(n, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static bool GetChildBoolean(this XmlNode n, string name, bool defaultValue = false)
    {
        return ToBool(GetChildText(n, name), defaultValue);
    }

    /// <summary>
    /// n should be an element node, because Attributes is null for most other node kinds; a missing
    /// attribute gives null, which the typed getters turn into their defaults.
    /// </summary>
    public static string GetAttributeText(XmlNode n, string name)
    {
        XmlAttribute attribute = n.Attributes[name];
        return attribute == null ? null : attribute.Value;
    }

    public static int GetAttributeInt(XmlNode n, string name, int defaultValue)
    {
        int value;
        return int.TryParse(GetAttributeText(n, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static float GetAttributeFloat(XmlNode n, string name, float defaultValue)
    {
        float value;
        return float.TryParse(GetAttributeText(n, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static bool GetAttributeBool(XmlNode n, string name, bool defaultValue)
    {
        return ToBool(GetAttributeText(n, name), defaultValue);
    }

    /// <summary>
    /// Null means absent and gives defaultValue. Any text that is present gives true only for "1"
    /// or "true" in any case after trimming, and false otherwise whatever the default. Example: an
    /// empty attribute with defaultValue true gives false, and so does "yes".
    /// </summary>
    private static bool ToBool(string text, bool defaultValue)
    {
        if (text == null)
            return defaultValue;
        text = text.Trim();
        return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
    }
    #endregion

    #region Packet
    /// <summary>
    /// ToArray copies the written bytes, so the returned array stays valid after the stream is
    /// disposed.
    /// </summary>
    public static byte[] SerializePacket(Packet p)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            _model.Serialize(stream, p);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// bytes must hold exactly one serialized Packet, because the reader consumes the stream to its
    /// end.
    /// </summary>
    public static Packet DeserializePacket(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return (Packet)_model.Deserialize(stream, null, typeof(Packet));
        }
    }

    // The payload travels as an extension field of the packet, tagged with the packet type.
    public static Packet AppendValue(Packet p, object value)
    {
        // Changes p itself and returns the same instance, so calls can be chained.
        p.AppendValue(value);
        return p;
    }

    public static T GetExtensible<T>(Packet p)
    {
        return p.GetExtensible<T>();
    }

    public static Packet GetPacket()
    {
        return new Packet();
    }

    /// <summary>
    /// Copies each argument into the matching field of a new TMove; id goes into unitID.
    /// </summary>
    public static TMove makeMovePacket(long id, float positionX, float positionY, float directionX, float directionY, int fieldID, int state, float moveSpeed)
    {
        TMove move = new TMove();
        move.unitID = id;
        move.positionX = positionX;
        move.positionY = positionY;
        move.directionX = directionX;
        move.directionY = directionY;
        move.fieldID = fieldID;
        move.state = state;
        move.moveSpeed = moveSpeed;
        return move;
    }

    /// <summary>
    /// Returns the given instance unchanged.
    /// </summary>
    public static TMove parseMovePacket(TMove move)
    {
        return move;
    }

    /// <summary>
    /// Converts host order to big-endian network order. On a little-endian host the bytes are
    /// reversed, so 1 becomes 0x01000000, which is 16777216; on a big-endian host the value is
    /// unchanged.
    /// </summary>
    public static int convertEndian(int value)
    {
        return System.Net.IPAddress.HostToNetworkOrder(value);
    }

    // AES-CBC with the session key from SECURE_CONNECTED; the IV is the key's first 16 bytes.
    public static string AESEncryptWithServer(string text, byte[] key)
    {
        // key must be 16, 24 or 32 bytes, or setting Key throws. Null text is encrypted as the
        // empty string, which PKCS7 still pads to one 16-byte block, giving a 24-character Base64
        // result.
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = SubBytes(key, 16);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }

    /// <summary>
    /// Copies at most length bytes from the start into a new array and leaves the rest zero; a
    /// 10-byte input gives 16 bytes whose last 6 are zero.
    /// </summary>
    private static byte[] SubBytes(byte[] bytes, int length)
    {
        byte[] result = new byte[length];
        Array.Copy(bytes, result, Math.Min(length, bytes.Length));
        return result;
    }

    /// <summary>
    /// With duplicate keys the last value wins, because each entry overwrites the one before; a
    /// null key makes the dictionary throw.
    /// </summary>
    public static Dictionary<string, string> ToMap(List<TKeyValue> keyValues)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        for (int i = 0; i < keyValues.Count; i++)
            map[keyValues[i].key] = keyValues[i].value;
        return map;
    }

    /// <summary>
    /// Reads like ToBool with a default of false, so null, "" and "0" all give false.
    /// </summary>
    public static bool BoolValue(string value)
    {
        return ToBool(value, false);
    }

    /// <summary>
    /// Uses current-culture parsing; on any failure, overflow such as "99999999999" included,
    /// TryParse leaves result at 0.
    /// </summary>
    public static int IntValue(string value)
    {
        int result;
        int.TryParse(value, out result);
        return result;
    }
    #endregion

    #region String
    public static bool IsNullOrEmpty(string s)
    {
        return string.IsNullOrEmpty(s);
    }

    public static string EncodeBase64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string DecodeBase64(string text)
    {
        // Reverses EncodeBase64; text that is not valid Base64 throws FormatException.
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    public static string GlobalAssetFullName(this string assetName)
    {
        return Global.GlobalUtility.GlobalAssetFullName(assetName);
    }

    public static string Get(Multilingual.TYPE type)
    {
        return LocalizerUtility.Localized(type.ToString());
    }

    /// <summary>
    /// Each part is worth 100 times the next: "1.2.3" gives (1*100+2)*100+3 = 10203. Versions
    /// compare in order only while every part is below 100 and both have the same number of parts.
    /// A part that is not a number makes int.Parse throw.
    /// </summary>
    public static int GetVersionInt(string version)
    {
        int result = 0;
        string[] parts = version.Split('.');
        for (int i = 0; i < parts.Length; i++)
            result = result * 100 + int.Parse(parts[i]);
        return result;
    }

    public static string ToMoneyNum(this int value)
    {
        return ToMoneyNum((long)value);
    }

    /// <summary>
    /// Invariant grouping with no decimals: 1234567 gives "1,234,567", 0 gives "0" and -1500 gives
    /// "-1,500".
    /// </summary>
    public static string ToMoneyNum(this long value)
    {
        return value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Counts UTF-16 code units, so a character outside the Basic Multilingual Plane counts as two.
    /// </summary>
    public static bool IsTooLongNickname(string nickname)
    {
        return nickname.Length > 10;
    }

    // Cuts to a width where full-width letters count two.
    public static string ZHSubstring(string text, int width, bool ellipsis)
    {
        // Characters above 0x2E80 count 2 and others 1, and the text is cut before the first
        // character that would exceed width. Example: for width 5 and "ab" followed by two such
        // characters, the running count is 1, 2, 4, 6, so the result is "ab" and the first wide
        // character, plus "..." when ellipsis is set. The ellipsis is not counted, and text that
        // fits comes back whole without it.
        int used = 0;
        for (int i = 0; i < text.Length; i++)
        {
            used += text[i] > 0x2E80 ? 2 : 1;
            if (used > width)
                return text.Substring(0, i) + (ellipsis ? "..." : string.Empty);
        }
        return text;
    }

    /// <summary>
    /// Formats as "[level] name", for example "[12] " followed by the name.
    /// </summary>
    public static string UserLevelAndNick(TPlayerPublic p)
    {
        return string.Format("[{0}] {1}", p.level, p.name);
    }

    /// <summary>
    /// The first member entry whose id matches decides alone, and it gives true only when that
    /// entry's clan data exists with permission 1; a non-member or a null clan gives false.
    /// </summary>
    public static bool IsSubOwner(long playerID, TClan clan)
    {
        if (clan == null)
            return false;
        for (int i = 0; i < clan.players.Count; i++)
        {
            TPlayer player = clan.players[i];
            if (player.id == playerID)
                return player.clan != null && player.clan.permission == 1;
        }
        return false;
    }
    #endregion

    #region Colour
    /// <summary>
    /// Wraps name in NGUI colour tags with the leading '#' of each colour removed. One colour wraps
    /// the whole name; several are cycled per character, so colours A and B on "abc" give
    /// "[A]a[-][B]b[-][A]c[-]". A null name, an unknown colorID or an empty colour list returns
    /// name untouched.
    /// </summary>
    public static string NickColor(string name, int colorID)
    {
        ResourceNickColor nickColor;
        if (name == null || !ResourceManager.Get().nickColors.TryGetValue(colorID, out nickColor) || nickColor.colors.Count == 0)
            return name;

        if (nickColor.colors.Count == 1)
            return string.Format("[{0}]{1}[-]", nickColor.colors[0].TrimStart('#'), name);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < name.Length; i++)
            sb.AppendFormat("[{0}]{1}[-]", nickColor.colors[i % nickColor.colors.Count].TrimStart('#'), name[i]);
        return sb.ToString();
    }

    public static string NickColorUGUI(string name, int colorID)
    {
        return ToUguiFormat(NickColor(name, colorID));
    }

    public static string add1Bracket(this string text)
    {
        return "[" + text + "]";
    }

    /// <summary>
    /// Only hex tags of 6 or 8 digits are converted, so "[FF0000]Hi[-]" becomes
    /// "&lt;color=#FF0000&gt;Hi&lt;/color&gt;"; other bracket tags such as "[b]" stay as they are.
    /// </summary>
    public static string ToUguiFormat(this string text)
    {
        if (text == null)
            return null;
        text = Regex.Replace(text, @"\[([0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?)\]", "<color=#$1>");
        return text.Replace("[-]", "</color>");
    }

    public static string RemoveColor(string text)
    {
        if (text == null)
            return null;
        // One pass removes rich-text color tags, NGUI hex tags and "[-]" together.
        return Regex.Replace(text, @"</?color(=[^>]*)?>|\[[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?\]|\[-\]", string.Empty);
    }

    /// <summary>
    /// Each "[" becomes "[[]", so "[FF0000]" turns into "[[]FF0000]" and no longer matches the hex
    /// tag patterns above.
    /// </summary>
    public static string escapeNGUISymbols(string text)
    {
        return text == null ? null : text.Replace("[", "[[]");
    }

    public static string RemoveNGUISymbols(string text)
    {
        return NGUIText.StripSymbols(text);
    }

    // Closes whatever player text leaves open, so it cannot change the markup around it.
    public static string CloseNGUISymbols(string text)
    {
        // The closing tags are appended whether or not anything is open.
        return text + "[/b][/i][/u][/s][/sub][/sup][/c][/url][-]";
    }

    /// <summary>
    /// Reads two hex digits each for red, green and blue, plus alpha when 8 or more digits remain,
    /// else 255: "#FF8000" gives (1, 128/255, 0, 1). Fewer than 6 digits make Substring throw.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// Alpha is dropped, so feeding the result to HexToColor always gives alpha 1.
    /// </summary>
    public static string ColorToHex(Color c)
    {
        return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
    }

    private static int ToByte(float f)
    {
        // Clamping first means 1.2 gives 255 and -0.1 gives 0; 0.5 scales to 127.5, which
        // RoundToInt rounds to the even 128.
        return Mathf.RoundToInt(Mathf.Clamp(f, 0f, 1f) * 255f);
    }

    // Clan mark colours travel packed as RGBA in one number.
    public static int ToColor(Color32 c)
    {
        // Red lands in the top byte, so a red of 128 or more sets the sign bit: (255, 0, 0, 255)
        // becomes 0xFF0000FF, which is -16776961.
        return (c.r << 24) | (c.g << 16) | (c.b << 8) | c.a;
    }

    public static Color32 ColorFrom(long value)
    {
        // The byte casts keep only the low 32 bits, so a negative ToColor result widened to long
        // still round-trips: -16776961 gives (255, 0, 0, 255).
        return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
    }

    public static Color32 ColorFrom(string value)
    {
        // long.Parse uses the current culture and throws on anything but a whole number.
        return ColorFrom(long.Parse(value));
    }
    #endregion

    #region Time
    public static long getTime()
    {
        // Whole seconds since the epoch; the fraction is dropped.
        return (long)(DateTime.UtcNow - _epoch).TotalSeconds;
    }

    public static long GetNowTimeInServer()
    {
        // The same device clock as getTime, in truncated milliseconds.
        return (long)(DateTime.UtcNow - _epoch).TotalMilliseconds;
    }

    public static DateTime FromUnixTime(long seconds)
    {
        return _epoch.AddSeconds(seconds).ToLocalTime();
    }

    public static string ToDateFromJava(long milliseconds)
    {
        // Takes milliseconds as Java's System.currentTimeMillis counts them and prints the local
        // date with zero-padded fields, without the time of day.
        return _epoch.AddMilliseconds(milliseconds).ToLocalTime().ToString("yyyy.MM.dd");
    }

    public static string beautyTime(int seconds)
    {
        // Minutes are not folded into hours: 125 gives "02:05" and 3725 gives "62:05".
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public static string beautyTime2(float seconds)
    {
        // The cast truncates toward zero, so 59.9 shows "00:59".
        return beautyTime((int)seconds);
    }

    public static bool IsInfiniteInDays(int days)
    {
        // Inclusive, so exactly 3650 days already counts as infinite.
        return days >= INFINITE_DAYS;
    }

    // An infinite item is given 3650 days; anything past half of that is no timed item.
    public static bool IsInfiniteInSeconds(long seconds)
    {
        // Integer division keeps whole days, so the cut is 1825 days: 157680000 seconds counts,
        // and one second less gives 1824 days and does not.
        return seconds / 86400 >= INFINITE_DAYS / 2;
    }

    public static string ItemBeautyTime(long seconds, bool checkInfinite = false)
    {
        if (checkInfinite && IsInfiniteInSeconds(seconds))
            return LocalizerUtility.Localized("Infinite");
        // Negative durations are clamped to zero, so an expired item shows 0 minutes.
        return SpanText(TimeSpan.FromSeconds(Math.Max(0, seconds)));
    }

    public static string ToPrettyFormat(TimeSpan span)
    {
        return SpanText(span.Ticks < 0 ? TimeSpan.Zero : span);
    }

    private static string SpanText(TimeSpan span)
    {
        // Shows only the largest non-zero unit, truncated, with the number placed right before the
        // localized unit: 90000 seconds gives 1 day, 5400 seconds gives 1 hour, and under a minute
        // gives 0 minutes.
        if (span.Days > 0)
            return span.Days + LocalizerUtility.Localized("Day");
        if (span.Hours > 0)
            return span.Hours + LocalizerUtility.Localized("Hour");
        return span.Minutes + LocalizerUtility.Localized("Minute");
    }
    #endregion

    #region Game
    public static Vector2 ToVector2(this List<float> values)
    {
        // Needs at least two entries; any after the second are ignored.
        return new Vector2(values[0], values[1]);
    }

    private static float mapHeight
    {
        // Read again on each conversion, so the coordinate helpers need a Scene_Game with its
        // terrain.
        get { return Scene_Game.Get().terrain.mapHeight; }
    }

    // Game positions count from the top left of the map in 32-pixel tiles, client ones from the
    // bottom; see UnitBase.gamePosition.
    public static Vector2 ToGamePos(Vector3 clientPos)
    {
        // Shifts by half a tile and flips y against the map height, ignoring z. Example with
        // mapHeight 640: client (48, 600) gives game (32, 24).
        return new Vector2(clientPos.x - 16f, mapHeight - clientPos.y - 16f);
    }

    public static Vector3 ToClientPos(Vector3 gamePos)
    {
        // Inverse of ToGamePos; gamePos.z is ignored and z comes from the new client y, so game
        // (32, 24) on a 640-high map gives (48, 600, -206.25).
        float y = mapHeight - gamePos.y - 16f;
        return new Vector3(gamePos.x + 16f, y, GetZPos(y));
    }

    public static float GetZPos(float clientY)
    {
        // Maps client y linearly onto z, from -300 at y 0 to -200 at y mapHeight; for maps under
        // 32 high, float.MaxValue as height puts every y at about -300.
        float height = mapHeight < 32f ? float.MaxValue : mapHeight;
        return -200f - 100f * (height - clientY) / height;
    }

    public static int getPingQuality(float ping)
    {
        // Below 100 gives 0, from 100 to below 200 gives 1, and 200 or more gives 2.
        if (ping < 100f)
            return 0;
        if (ping < 200f)
            return 1;
        return 2;
    }

    public static bool IsNetworkReachable()
    {
        // Reports only that some network interface is up, not that any server can be reached.
        return NetworkInterface.GetIsNetworkAvailable();
    }

    public static void SaveImage(string path, byte[] bytes)
    {
        // Creates any missing folders first, then writes the bytes, replacing an existing file at
        // path.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    public static int GetIndex<T>(List<T> list, T item)
    {
        // -1 when absent and the first index when the item appears more than once, using the
        // type's default equality.
        return list.IndexOf(item);
    }

    // Walks from the end so the callback may remove the current entry; stops when it returns false.
    public static bool ReverseIterator<T>(List<T> list, Func<T, bool> callback)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            // The bounds check skips indexes that vanished when a callback removed more than its
            // own entry: in a list of 5, removing entries 3 and 4 at i = 4 leaves 3 entries, so i
            // = 3 is skipped and the walk goes on at 2.
            if (i < list.Count && !callback(list[i]))
                return false;
        }
        return true;
    }

    public static string GetNewEmblemName(int id)
    {
        ResourceEmblem emblem = ResourceManager.Get().GetEmblemByID(id);
        // An empty string when no emblem has that id.
        return emblem == null ? string.Empty : emblem.name;
    }

    public static int FindPersonalLadderLevel(int season, int rank, int score)
    {
        // Both finders flatten the given season's tiers and return an index into that list, or -1
        // when no tier fits.
        return FindLadderLevel(LadderTiers(season, true), rank, score);
    }

    public static int FindClanLadderLevel(int season, int rank, int score)
    {
        return FindLadderLevel(LadderTiers(season, false), rank, score);
    }

    public static string GetPersonalLadderRankingName(int ladderLevel)
    {
        // Always uses the current ladder season, so the level must come from that season's list to
        // name the right tier.
        return LadderName(LadderTiers(GameManager.Get().CurrentLadderSeason, true), ladderLevel);
    }

    public static string GetClanLadderRankingName(int ladderLevel)
    {
        return LadderName(LadderTiers(GameManager.Get().CurrentLadderSeason, false), ladderLevel);
    }

    // A ladder level is the index of a tier among the season's tiers, a tier with semi-tiers
    // standing for its semi-tiers.
    private static List<ResourceLadderTier.Tier> LadderTiers(int season, bool personal)
    {
        List<ResourceLadderTier.Tier> result = new List<ResourceLadderTier.Tier>();
        ResourceLadderTier ladder;
        // An unknown season gives an empty list, so FindLadderLevel returns -1 and LadderName
        // returns "". Example: tier A with semi-tiers a1 and a2, followed by B, flattens to a1,
        // a2, B, so level 2 is B.
        if (!ResourceManager.Get().ladderTiers.TryGetValue(season, out ladder))
            return result;

        List<ResourceLadderTier.Tier> tiers = personal ? ladder.personal : ladder.clan;
        for (int i = 0; i < tiers.Count; i++)
        {
            if (tiers[i].semiTiers != null && tiers[i].semiTiers.Count > 0)
                result.AddRange(tiers[i].semiTiers);
            else
                result.Add(tiers[i]);
        }
        return result;
    }

    private static int FindLadderLevel(List<ResourceLadderTier.Tier> tiers, int rank, int score)
    {
        // The first tier in list order wins when the score reaches its border and, for a tier with
        // a rank limit above 0, the rank lies from 1 to that limit, so list order matters. Example
        // with tiers (2000, rank up to 10), (2000, no limit), (1000): score 2500 at rank 15 gives
        // 1, at rank 5 gives 0, and score 900 gives -1.
        for (int i = 0; i < tiers.Count; i++)
        {
            ResourceLadderTier.Tier tier = tiers[i];
            if (score < tier.border)
                continue;
            if (tier.rank > 0 && (rank <= 0 || rank > tier.rank))
                continue;
            return i;
        }
        return -1;
    }

    private static string LadderName(List<ResourceLadderTier.Tier> tiers, int ladderLevel)
    {
        // Out-of-range levels, -1 included, give an empty string instead of throwing.
        if (ladderLevel < 0 || ladderLevel >= tiers.Count)
            return string.Empty;
        return LocalizerUtility.Localized(tiers[ladderLevel].name);
    }
    #endregion
}
