/*
 * Wraps the Nas plugin's offer wall: Awake keeps the object across scene loads and initializes the
 * plugin with the handler name, and OpenOfferWall opens the wall for the current player.
 */
using UnityEngine;

public class AppangOfferWallManager : MonoBehaviour
{
    static AppangOfferWallManager _singleton = null;
    bool _initialized = false;
    static string HANDLER_NAME = Module1.ps<string>(2829038726u);
    long _userID = -1;
    public static AppangOfferWallManager Get()
    {
        return _singleton;
    }
    public bool initialized
    {
        get
        {
            return _initialized;
        }
    }

    private void Awake()
    {
        // Only the first instance is stored; a later one still initializes the plugin.
        if (_singleton == null)
            _singleton = this;

        DontDestroyOnLoad(gameObject);
        Initialize();
    }

    private void Initialize()
    {
        bool _log = false;

        Nas.Plugin.Instance.init(_log, HANDLER_NAME);
        _initialized = true;

        Utility.Log("init APPANG OWClient");
    }

    public void OpenOfferWall()
    {
        _userID = GameManager.Get().myPlayer.tplayer.id;

        string userId;
        int age;
        int sex;

        userId = _userID.ToString();
        age = 14;
        sex = 0;

        // The warning does not stop the call below, so open runs even when uninitialized.
        if (_initialized == false)
        {
            Utility.LogWarning("APPANG OWClient not initialized. check your network status.");
        }

        Nas.Plugin.Instance.open(userId, age, sex);

        Utility.Log("[AppangOWClient] open()");
    }
}
