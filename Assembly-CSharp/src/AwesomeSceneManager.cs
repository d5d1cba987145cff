/*
 * Drives scene changes for the game. Each Load method picks a scene and a set of asset bundle
 * names, then LoadScene either finishes at once or records the target, filters the bundle list and
 * opens "LoadingScene" additively with input turned off. OnLoadAssetsComplete then rebuilds the
 * ResourceManager data, switches to the recorded scene and may unload the recorded bundles.
 * _isLoading, _sceneToLoad and listAssetBundles carry state between these two calls, so
 * OnLoadAssetsComplete must follow a LoadScene. IsSkipLoad decides whether the loading scene is
 * bypassed; it is true on high-end devices unless needToRestart is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class AwesomeSceneManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake only; Get returns null until an instance has woken.
    /// </summary>
    private static AwesomeSceneManager _singelton;

    private bool _isLoading = false;
    /// <summary>
    /// Scene path that OnLoadAssetsComplete loads; both paths of LoadScene set it.
    /// </summary>
    private string _sceneToLoad = null;

    /// <summary>
    /// Bundle names from the last non-skip LoadScene, minus those in
    /// AssetBundleManager.necAssetBundleNames. OnLoadAssetsComplete unloads them after switching
    /// scenes when asset loading was requested.
    /// </summary>
    public List<string> listAssetBundles = new List<string>();

    public bool needToRestart = false;

    /// <summary>
    /// Channel type of the previous lobby load; starting at -1 makes the first lobby load count as
    /// a channel change.
    /// </summary>
    int _lastChannelType = -1;

    public static AwesomeSceneManager Get()
    {
        return _singelton;
    }

    public bool isLoading { get { return _isLoading; } }

    void Awake()
    {
        // Only the first instance becomes the shared one, yet every instance is kept across scene
        // loads.
        if (_singelton == null)
        {
            _singelton = this;
        }
        
        GameObject.DontDestroyOnLoad(gameObject);
    }

    private void LoadScene(string sceneName, string[] assetBundles = null, bool skipLoad = false)
    {
        AndroidManager.HideAndroidKeyboard();

        // The skip path ignores the isLoading guard and finishes the change synchronously, without
        // opening the loading scene.
        if (skipLoad)
        {
            Global.GlobalManager.Get().loadGlobalAssetOnly = false;
            _sceneToLoad = sceneName;
            OnLoadAssetsComplete();

            return;
        }

        // A second request during a load is dropped, not queued.
        if (isLoading) return;


        // Turns off mouse and touch on the GameManager UI camera so the player cannot act while
        // the loading scene is up.
        GameObject loadingPopupObj = GameObject.Find("GameManager");

        if (loadingPopupObj != null)
        {
            UICamera loadingCam = loadingPopupObj.GetComponent<UICamera>();
            if (loadingCam != null)
            {
                loadingCam.useMouse = false;
                loadingCam.useTouch = false;
            }
        }

        Utility.ClearCached();

        listAssetBundles.Clear();

        // A null assetBundles leaves the list empty. Example: ["a","b"] where "b" is in
        // necAssetBundleNames yields ["a"].
        for (int i = 0; assetBundles != null && i < assetBundles.Length; i++)
        {
            string assetBundle = assetBundles[i];

            if(AssetBundleManager.necAssetBundleNames.Contains(assetBundle))
                continue;

            listAssetBundles.Add(assetBundle);
        }

        _isLoading = true;

        _sceneToLoad = sceneName;

        // The load stays pending, with isLoading true, until OnLoadAssetsComplete runs.
        Application.LoadLevelAdditive("LoadingScene");
    }

    public void OnLoadAssetsComplete()
    {
        // Clears and then reinitialises ResourceManager data before the new scene opens.
        InitDataAll();

        // Cleared before the scene switch so that a LoadScene call from the new scene is accepted.
        _isLoading = false;

        SceneManager.LoadScene(_sceneToLoad);

        // Bundles are released only on the full-load path and only when ChangeChannelManager asked
        // for asset loading; the flag is reset either way.
        if (!IsSkipLoad() && ChangeChannelManager.Get().needAssetLoad)
        {
            AssetBundleManager.@get().UnloadAll(listAssetBundles, false, false);
            listAssetBundles.Clear();
        }

        ChangeChannelManager.Get().needAssetLoad = false;

        // Sets again the flag that LoadCollection clears on high-end devices.
        if (GameManager.Get().HighEnd && needToRestart == false)
            AssetBundleManager.@get().loadedAll = true;
    }

    /// <summary>
    /// False clears maps, item tiles, skills and patterns; true initialises them and then calls
    /// InitLate.
    /// </summary>
    public void InitData(bool loadGameData)
    {
        if (loadGameData == false)
        {
            ResourceManager.Get().ClearMaps();
            ResourceManager.Get().ClearItemTiles();
            ResourceManager.Get().ClearSkills();
            ResourceManager.Get().ClearPatterns();
        }
        else
        {
            ResourceManager.Get().InitMaps();
            ResourceManager.Get().InitItemTiles();
            ResourceManager.Get().InitSkills();
            ResourceManager.Get().InitPatterns();
            ResourceManager.Get().InitLate();
        }
    }

    public void InitDataAll()
    {
        InitData(false);
        InitData(true);
    }

    public void LoadLogin(bool hasLogined = true)
    {
        // If the patch version differs from the server's, asset bundle loading is reset before the
        // login scene opens.
        if (!AssetBundleManager.@get().IsPatchVersionEqualsToServer())
        {
            AssetBundleManager.@get().ResetLoad(true);
        }

        GameManager.Get().hasLogined = hasLogined;

        SceneManager.LoadScene("Assets/LoadingScene/LoginScene.unity");
    }

    public void LoadShop(int menuIdx = -1, int tapIdx = -1)
    {
        // The shop position is stored only when both indices are given; the default -1 keeps any
        // position saved earlier.
        if (menuIdx != -1 && tapIdx != -1)
        {
            GameManager.Get().savedShopPos = new int[] { menuIdx, tapIdx };
        }

        LoadScene("Assets/LoadingScene/ShopScene.unity", new string[] { Constants.NECESSARY_ASSET_SHARED, Constants.NECESSARY_ASSET_SHOP, Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.ShopReferenceAssetBundleName), Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.LobbyEffectAssetBundleName) }, IsSkipLoad());
    }


    public void LoadClan()
    {
        LoadScene("Assets/LoadingScene/ClanScene.unity", new string[] { Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.ClanReferenceAssetBundleName) }, IsSkipLoad());
    }
    public void LoadLobby(bool skipLoad = false)
    {
        int channelType = GameManager.Get().channel.type;

        List<string> resources = GetLobbyAssets(channelType);

        // When maps are kept across scene switches and loading is not skipped, a channel change
        // since the last lobby load calls UnloadAll with the new channel's list. Example: a lobby
        // in channel 0, then one in channel 2, calls it with the arena list.
        if (!GameData.Get().unloadMapsAtSceneSwtich && !IsSkipLoad())
        {
            if (_lastChannelType != channelType)
            {
                AssetBundleManager.@get().UnloadAll(resources, false, true);
            }

            _lastChannelType = channelType;
        }

        // Loading is skipped if either the caller or IsSkipLoad asks for it.
        bool _skipLoad = skipLoad || IsSkipLoad();

        LoadScene(Constants.LOBBY_SCENE, resources.ToArray(), _skipLoad);
    }

    public List<string> GetLobbyAssets(int channelType)
    {
        List<string> resources = new List<string>();

        // Types 2, 1 and 0 each get their own list; any other type returns an empty list.
        if (channelType == 2)
        {
            resources.Add(Constants.NECESSARY_ASSET_ARENA);
            resources.Add(Constants.NECESSARY_ASSET_DEV_MSG);
            resources.Add(Constants.NECESSARY_ASSET_SHARED);
            resources.Add(Constants.NECESSARY_ASSET_SHOP);
        }
        else if (channelType == 1)
        {
            resources.Add(Constants.NECESSARY_ASSET_HELL);
            resources.Add(Constants.NECESSARY_ASSET_SHOP);
            resources.Add(Constants.NECESSARY_ASSET_UI_REFERENCE);
            resources.Add(Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.UIReferenceAssetBundleName + Constants.ADDITIONAL_HELL_SUFFIX));
        }
        else if (channelType == 0)
        {
            // Development builds add the tool and message bundles ahead of the normal lobby set.
            if (Constants.DEVELOPMENT_MODE)
            {
                resources.Add(Constants.NECESSARY_ASSET_DEV_TOOL);
                resources.Add(Constants.NECESSARY_ASSET_DEV_MSG);
            }

            resources.Add(Constants.NECESSARY_ASSET_LOBBY);
            resources.Add(Constants.NECESSARY_ASSET_DUNGEON_LOBBY);
            resources.Add(Constants.NECESSARY_ASSET_FLAT_LOBBY);
            resources.Add(Constants.NECESSARY_ASSET_WEAPONBUTTONS);
            resources.Add(Constants.NECESSARY_ASSET_UI_REFERENCE);
            resources.Add(Constants.NECESSARY_ASSET_GROWTH);
            resources.Add(Constants.NECESSARY_ASSET_ENHANCEGROWTH);
            resources.Add(Constants.NECESSARY_ASSET_INBOX);
            resources.Add(Constants.NECESSARY_ASSET_SHARED);

            resources.Add(Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.GlobalUnitArtAssetBundleName));
            resources.Add(Global.GlobalUtility.GlobalAssetFullName(Global.GlobalGameConstants.ClanReferenceAssetBundleName));
        }

        return resources;
    }

    public void LoadCollection()
    {
        // Always goes through the loading scene. On high-end devices loadedAll is cleared here and
        // set again by OnLoadAssetsComplete.
        if (GameManager.Get().HighEnd)
            AssetBundleManager.@get().loadedAll = false;

        LoadScene("Assets/LoadingScene/CollectionScene.unity", new string[] { Constants.NECESSARY_ASSET_COLLECTION }, false);
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("IntroScene");
    }

    public void Load(string sceneName)
    {
        // Scenes without a level gate pass; a blocked scene shows an alert instead of loading.
        if (!CheckSceneLevelLimit(sceneName))
            return;

        if (sceneName.Equals("CollectionScene"))
        {
            LoadCollection();
        }
        else if (sceneName.Equals("LobbyScene"))
        {
            LoadLobby();
        }
        else if (sceneName.Equals("IntroScene"))
        {
            LoadGame();
        }
        else if (sceneName.Equals("ShopScene"))
        {
            LoadShop();
        }
        else
        {
            // Any other name loads directly with no asset handling, including ClanScene and
            // LaboratoryScene once past the level check.
            SceneManager.LoadScene(sceneName);
        }
    }

    bool CheckSceneLevelLimit(string sceneName)
    {
        // Scenes not in the switch keep 0 as their limit.
        int levelLimit = 0;

        switch (sceneName)
        {
            case "CollectionScene":
                levelLimit = ResourceManager.Get().levelLimitInfo.collectionLevelLimit;
                break;
            case "LaboratoryScene":
                levelLimit = ResourceManager.Get().levelLimitInfo.labLevelLimit;
                break;
            case "ClanScene":
                levelLimit = ResourceManager.Get().levelLimitInfo.clanLevelLimit;
                break;
        }

        // With no player yet the check is skipped and the scene is allowed. Example: level 5
        // against a limit of 10 shows the alert with 10 filled in and returns false.
        if (GameManager.Get().myPlayer != null)
            if (GameManager.Get().myPlayer.tplayer.@public.level < levelLimit)
            {
                Singleton<PopupManager>.Get().ShowOneBtnAlert(string.Format(LocalizerUtility.Localized("5001563"), levelLimit), null);
                return false;
            }

        return true;
    }

    public bool IsSkipLoad()
    {
        if (GameManager.Get().HighEnd && needToRestart == false)
            return true;
        return false;
    }
}
