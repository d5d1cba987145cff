// Where the packed maps lie and the keys of their documents.
public static class Const
{
    /// <summary>
    /// The folder ends with a slash and the EXT values start with an underscore, so they are made
    /// to be joined directly with a map name.
    /// </summary>
    public const string PATH_MAP_FOLDER = "Maps/";
    public const string EXT_MAP = "_map";
    public const string EXT_MAP_TILESOURCE = "_tile";

    /// <summary>
    /// The same literal "name" serves as the root key, the source key and the object key. Which one
    /// is meant depends only on the level of the document being read.
    /// </summary>
    public const string JSON_KEY_ROOT_NAME = "name";
    public const string JSON_KEY_ROOT_WIDTH = "width";
    public const string JSON_KEY_ROOT_HEIGHT = "height";
    public const string JSON_KEY_ROOT_MASKDATA = "maskData";
    /// <summary>
    /// Each entry in sources has an id, and an object points back to its source through sourceId
    /// together with sourceType.
    /// </summary>
    public const string JSON_KEY_LAYER_SOURCES = "sources";
    public const string JSON_KEY_LAYER_SOURCES_ID = "id";
    public const string JSON_KEY_LAYER_SOURCES_NAME = "name";
    public const string JSON_KEY_LAYER_SOURCES_TYPE = "type";
    public const string JSON_KEY_LAYER_OBJECTS = "objects";
    public const string JSON_KEY_LAYER_TILES = "tiles";
    public const string JSON_KEY_OBJ_NAME = "name";
    public const string JSON_KEY_OBJ_SOURCE_ID = "sourceId";
    public const string JSON_KEY_OBJ_SOURCE_TYPE = "sourceType";
    public const string JSON_KEY_OBJ_X = "x";
    public const string JSON_KEY_OBJ_Y = "y";
    public const string JSON_KEY_OBJ_SCALE_X = "scaleX";
    public const string JSON_KEY_OBJ_SCALE_Y = "scaleY";
    /// <summary>
    /// eventRunType, param and selectedAction are the per-object event settings stored next to
    /// position and scale.
    /// </summary>
    public const string JSON_KEY_OBJ_EVENT_RUN_TYPE = "eventRunType";
    public const string JSON_KEY_OBJ_PARAM = "param";
    public const string JSON_KEY_OBJ_SELECTED_ACTION = "selectedAction";
    public const string JSON_KEY_OBJ_VISIBLE = "visible";

    /// <summary>
    /// These are the room names an event root may use.
    /// </summary>
    public const string EVENTROOT_ROOM_HOME = "home";
    public const string EVENTROOT_ROOM_FROM = "from";
    public const string EVENTROOT_ROOM_ENTRY_A = "entryA";
    public const string EVENTROOT_ROOM_ENTRY_B = "entryB";
}
