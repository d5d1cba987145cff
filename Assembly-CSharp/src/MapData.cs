/*
 * Loads a named map resource and turns it into grid data. It checks the header, skips a padded
 * block, reverses and zlib-inflates the rest, and reads the result as a BSON document holding
 * size, object sources, placed objects, a movable mask and tile layers. All loading happens in the
 * constructor, so the fields are set once construction returns. While reading objects it remembers
 * the home, from, entry-A and entry-B objects, and GetStartPosition checks them in that order.
 * GetObjectByPosition and GetObjectByName search mObjects in list order and return the first match
 * or null.
 */
using UnityEngine;
using System.Collections.Generic;
using Kernys.Bson;
using System.IO;
using Ionic.Zlib;

public class MapData
{
    public int mWidth;
    public int mHeight;
    public string mName;
    public Texture2D mTileSource;
    public int mAIOTileXCount;
    public int mAIOWidth;
    public int mAIOHeight;
    public List<MapObjectSource> mObjectSources = new List<MapObjectSource>();
    public List<MapObject> mObjects = new List<MapObject>();
    /// <summary>
    /// Indexed [row, col], which is [y, x]; a cell is true where its mask byte is nonzero.
    /// </summary>
    public bool[,] mMovables;
    /// <summary>
    /// Holds one layer per BSON tile entry, in file order.
    /// </summary>
    public List<MapTileLayer> mTiles = new List<MapTileLayer>();

    /// <summary>
    /// Set while objects load in the constructor and read only by GetStartPosition.
    /// </summary>
    MapObject _homeObj = null;
    MapObject _fromObj = null;
    MapObject _entryAObj = null;
    MapObject _entryBObj = null;

    public class ObjectType
    {
        public static string GATE = "gate";
        public static string SPRITE = "sprite";
    }
    public class EventRunType
    {
        public static string BY_TOUCH = "by_touch";
        public static string AUTO = "auto";
    }

    public MapData(string name)
    {
        // If the resource is missing or is not a byte array, bytes is null and the MemoryStream
        // constructor below throws.
        byte[] bytes = Utility.LoadResource(string.Format(Const.PATH_MAP_FOLDER + "{0}" + Const.EXT_MAP, name), typeof(byte[]), true) as byte[];

        using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
        {
            // The first three characters must spell MAP, or loading stops with an exception.
            if ("MAP" != new string(reader.ReadChars("MAP".Length))) throw new System.Exception();
            // This read advances the reader past four bytes so the next read lands on the offset
            // field.
            int magicCode = reader.ReadInt32();
            // The stored length is XORed with a fixed constant to get the number of padding bytes
            // to skip before the payload.
            uint offset = reader.ReadUInt32() ^ 0x91923412;
            reader.ReadBytes((int)offset);

            // This asks for the whole stream length, but ReadBytes returns only the bytes that
            // remain, so it takes everything after the skipped block.
            byte[] data = reader.ReadBytes((int)reader.BaseStream.Length);
            // The payload is stored back to front and must be reversed before zlib can inflate it.
            System.Array.Reverse(data, 0, data.Length);
            data = ZlibStream.UncompressBuffer(data);
            BSONValue root = SimpleBSON.Load(data);

            mWidth = root[Const.JSON_KEY_ROOT_WIDTH].int32Value;
            mHeight = root[Const.JSON_KEY_ROOT_HEIGHT].int32Value;
            mName = root[Const.JSON_KEY_ROOT_NAME].stringValue;

            // Tilesource
            mTileSource = Utility.LoadResource(string.Format(Const.PATH_MAP_FOLDER + "{0}/{1}" + Const.EXT_MAP_TILESOURCE, Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name)), typeof(Texture2D), true) as Texture2D;
            // mTileSource comes from the map's folder and file name with the tile-source
            // extension, so the name "town/inn" loads folder + "town/inn" + that extension. A
            // missing texture makes these reads throw.
            mAIOWidth = mTileSource.width;
            mAIOHeight = mTileSource.height;
            // Tiles are 32 pixels wide, so a 256-pixel-wide texture gives 8 tiles per row, and
            // integer division drops any partial column.
            mAIOTileXCount = mTileSource.width / 32;
            Utility.Log(string.Format("mAIOWidth : {0}, mAIOHeight : {1}", mAIOWidth, mAIOHeight));

            // The value must be a BSON array; otherwise the as-cast yields null and Count throws.
            BSONArray sources = root[Const.JSON_KEY_LAYER_SOURCES] as BSONArray;
            for (int j = 0; j < sources.Count; j++)
            {
                BSONValue source = sources[j];

                mObjectSources.Add(new MapObjectSource(
                     source[Const.JSON_KEY_LAYER_SOURCES_NAME].stringValue,
                    source[Const.JSON_KEY_LAYER_SOURCES_ID].int32Value,
                    source[Const.JSON_KEY_LAYER_SOURCES_TYPE].stringValue
                    ));
            }

            // Cleared before the scan so that these fields refer only to objects of this map.
            _homeObj = _fromObj = _entryAObj = _entryBObj = null;

            BSONArray objList = root[Const.JSON_KEY_LAYER_OBJECTS] as BSONArray;
            for (int j = 0; j < objList.Count; j++)
            {
                MapObject obj = new MapObject(objList[j]);
                // Names were trimmed by MapObject, and matching ignores case. Home and the entries
                // need exact names, while from needs only a prefix. When several objects match one
                // role, the last one wins. Because of the else-if order, a name that matches home
                // is never also tested as from.
                if (obj.name.Equals(Const.EVENTROOT_ROOM_HOME, System.StringComparison.OrdinalIgnoreCase))
                {
                    _homeObj = obj;
                }
                else if (obj.name.StartsWith(Const.EVENTROOT_ROOM_FROM, System.StringComparison.OrdinalIgnoreCase))
                {
                    _fromObj = obj;
                }
                else if (obj.name.Equals(Const.EVENTROOT_ROOM_ENTRY_A, System.StringComparison.OrdinalIgnoreCase))
                {
                    _entryAObj = obj;
                }
                else if (obj.name.Equals(Const.EVENTROOT_ROOM_ENTRY_B, System.StringComparison.OrdinalIgnoreCase))
                {
                    _entryBObj = obj;
                }

                mObjects.Add(obj);
            }

            // The mask must hold at least mWidth*mHeight bytes, stored row by row.
            mMovables = new bool[mHeight, mWidth];
            byte[] maskData = root[Const.JSON_KEY_ROOT_MASKDATA].binaryValue;
            int index = 0;
            for (int row = 0; row < mHeight; row++)
            {
                for (int col = 0; col < mWidth; col++)
                {
                    // With mWidth 10, cell row 2, col 3 reads byte 2*10+3 = 23.
                    mMovables[row, col] = maskData[index] != 0;
                    index++;
                }
            }

            BSONArray tiles = root[Const.JSON_KEY_LAYER_TILES] as BSONArray;
            for (int j = 0; j < tiles.Count; j++)
            {
                BSONValue tile = tiles[j];
                // Each cell is a 12-byte record of three little-endian ints. The first two are
                // skipped and the third becomes the tile id, so the data needs at least
                // mWidth*mHeight*12 bytes.
                byte[] tileData = tile.binaryValue;

                BinaryReader tileReader = new BinaryReader(new MemoryStream(tileData));

                MapTileLayer newLayer = new MapTileLayer(mWidth, mHeight);
                for (int y = 0; y < mHeight; y++)
                {
                    for (int x = 0; x < mWidth; x++)
                    {
                        tileReader.ReadInt32();
                        tileReader.ReadInt32();
                        newLayer[y, x] = new MapTile(tileReader.ReadInt32());
                    }
                }
                mTiles.Add(newLayer);
            }
        }
    }

    /// <summary>
    /// Returns home first, then from, and only then an entry object chosen by the local player's
    /// team.
    /// </summary>
    public MapObject GetStartPosition()
    {
        if (_homeObj != null) return _homeObj;
        else if (_fromObj != null) return _fromObj;

        lesiam.TPlayer player = Scene_Game.Get().room.myTPlayer;
        // Without a player in the current room, or without game data for that player, there is no
        // team-based start, so the result is null.
        if (player == null || player.game == null) return null;

        int team = player.game.team;
        // Team 0 maps to entry A and team 1 to entry B. Any other team, or a missing entry object,
        // gives null.
        if (team == 0 && _entryAObj != null) return _entryAObj;
        else if (team == 1 && _entryBObj != null) return _entryBObj;

        return null;
    }

    /// <summary>
    /// Each object covers scaleX by scaleY cells of 32 pixels starting at (x, y). The first object
    /// with a cell whose top-left corner equals pos is returned.
    /// </summary>
    public MapObject GetObjectByPosition(Vector2 pos)
    {
        MapObject obj;

        for (int i = 0; i < mObjects.Count; i++)
        {
            for (int c = 0; ; c++)
            {
                obj = mObjects[i];
                // A fractional scale rounds up: with scaleX 1.5, c takes the values 0 and 1.
                if (c >= obj.scaleX) break;

                for (int r = 0; ; r++)
                {
                    if (r >= obj.scaleY) break;

                    // The comparison is exact, so a point inside a cell does not match. An object
                    // at (64,32) with scale 2 by 1 matches only (64,32) and (96,32).
                    if (obj.x + c * 32 == pos.x && obj.y + r * 32 == pos.y)
                    {
                        return mObjects[i];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses exact, case-sensitive comparison against the trimmed stored names, unlike the
    /// case-insensitive role matching in the constructor.
    /// </summary>
    public MapObject GetObjectByName(string name)
    {
        MapObject obj;

        for (int i = 0; i < mObjects.Count; i++)
        {
            obj = mObjects[i];
            if (obj.name == name)
            {
                return obj;
            }
        }

        return null;
    }

    public class MapObjectSource
    {
        public int id;
        public string name;
        public string type;

        public MapObjectSource(string name, int id, string type)
        {
            this.name = name;
            this.id = id;
            this.type = type;
        }
    }

    public class MapObject
    {
        public string name;

        public int sourceID;
        public string sourceType;

        public int x;
        public int y;
        public float scaleX;
        public float scaleY;

        public string eventRunType;
        public int param;
        public string selectedActionName;

        public bool visible;

        public MapObject(BSONValue v)
        {
            name = v[Const.JSON_KEY_OBJ_NAME].stringValue.Trim();

            sourceID = v[Const.JSON_KEY_OBJ_SOURCE_ID].int32Value;
            sourceType = v[Const.JSON_KEY_OBJ_SOURCE_TYPE].stringValue.Trim();

            x = v[Const.JSON_KEY_OBJ_X].int32Value;
            y = v[Const.JSON_KEY_OBJ_Y].int32Value;
            // Scales are stored as doubles and narrowed to float; they count 32-pixel cells.
            scaleX = (float)v[Const.JSON_KEY_OBJ_SCALE_X].doubleValue;
            scaleY = (float)v[Const.JSON_KEY_OBJ_SCALE_Y].doubleValue;

            eventRunType = v[Const.JSON_KEY_OBJ_EVENT_RUN_TYPE].stringValue.Trim();

            // After trimming, a non-empty string is parsed, and text that does not parse leaves
            // param at 0. Empty text stores int.MaxValue, which marks that no parameter is
            // present.
            string paramStr = v[Const.JSON_KEY_OBJ_PARAM].stringValue.Trim();
            if (!Utility.IsNullOrEmpty(paramStr))
            {
                int.TryParse(paramStr, out param);
            }
            else
            {
                param = int.MaxValue;
            }

            // An absent selected-action key gives null instead of a string.
            selectedActionName = v[Const.JSON_KEY_OBJ_SELECTED_ACTION].isNone ? null : v[Const.JSON_KEY_OBJ_SELECTED_ACTION].stringValue.Trim();

            visible = v[Const.JSON_KEY_OBJ_VISIBLE].boolValue;
        }

        public float width
        {
            get
            {
                // Width in pixels; a scaleX of 2 gives 64.
                return scaleX * 32f;
            }
        }

        public float height
        {
            get
            {
                return scaleY * 32f;
            }
        }
    }

    public class MapTile
    {
        int sourceID;

        int tileID;

        /// <summary>
        /// Taken from the third int of each cell record in a tile layer.
        /// </summary>
        public int aioTileID;

        public MapTile(int aioTileID)
        {
            this.aioTileID = aioTileID;
        }
    }

    public class MapTileLayer
    {
        public MapTile[,] tiles;

        public MapTileLayer(int width, int height)
        {
            tiles = new MapTile[height, width];
        }

        /// <summary>
        /// Takes y before x, matching the [height, width] layout of tiles.
        /// </summary>
        public virtual MapTile this[int y, int x]
        {
            get
            {
                return tiles[y, x];
            }
            set
            {
                tiles[y, x] = value;
            }
        }
    }
}
