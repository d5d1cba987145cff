/*
 * A single shared instance records which bundle names have been asked for and never touches real
 * bundle files. LoadAssets runs a coroutine on the caller's MonoBehaviour. One frame later that
 * coroutine adds every requested name to a set, then reports full progress and success. The unload
 * methods only remove names from that set. GetNeedToUnloadNecAssets intersects the set with the
 * necessary list, and ResetLoad empties the set and clears loadedAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// There is no bundle server: every asset comes from Resources, so a bundle counts as loaded as
// soon as it is asked for.
public class AssetBundleManager
{
    public delegate void ProgressCallback(float progress);
    public delegate void Callback(bool success);

    /// <summary>
    /// These are the ten names that UnloadAll keeps by default. Arena, hell, collection, devmsg and
    /// devtool are defined in Constants but are not in this list, so UnloadAll removes them even
    /// without includeNecessary.
    /// </summary>
    public static readonly List<string> necAssetBundleNames = new List<string>
    {
        Constants.NECESSARY_ASSET_SHARED,
        Constants.NECESSARY_ASSET_SHOP,
        Constants.NECESSARY_ASSET_LOBBY,
        Constants.NECESSARY_ASSET_DUNGEON_LOBBY,
        Constants.NECESSARY_ASSET_FLAT_LOBBY,
        Constants.NECESSARY_ASSET_WEAPONBUTTONS,
        Constants.NECESSARY_ASSET_UI_REFERENCE,
        Constants.NECESSARY_ASSET_GROWTH,
        Constants.NECESSARY_ASSET_ENHANCEGROWTH,
        Constants.NECESSARY_ASSET_INBOX,
    };

    /// <summary>
    /// Created once when the class initialises. get and Get both return this same instance.
    /// </summary>
    private static AssetBundleManager _singleton = new AssetBundleManager();

    /// <summary>
    /// A set, so a name requested twice is held once, and a single Unload drops it.
    /// </summary>
    private readonly HashSet<string> _loaded = new HashSet<string>();

    /// <summary>
    /// In this class only ResetLoad writes this flag; Clear leaves it as it is.
    /// </summary>
    public bool loadedAll = false;

    public static AssetBundleManager get()
    {
        return _singleton;
    }

    public static AssetBundleManager Get()
    {
        return _singleton;
    }

    public string persistentDataPath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// Returns true in every case, so any check built on it always passes.
    /// </summary>
    public bool IsPatchVersionEqualsToServer()
    {
        return true;
    }

    /// <summary>
    /// The coroutine lives on owner. If owner is disabled or destroyed before the next frame, Unity
    /// stops the coroutine and neither callback fires.
    /// </summary>
    public void LoadAssets(MonoBehaviour owner, ProgressCallback onProgress, Callback onFinish, List<string> assetNames)
    {
        owner.StartCoroutine(LoadAssetsCo(onProgress, onFinish, assetNames));
    }

    private IEnumerator LoadAssetsCo(ProgressCallback onProgress, Callback onFinish, List<string> assetNames)
    {
        // Waiting one frame means the callbacks always arrive after LoadAssets has returned, never
        // inside the call.
        yield return null;
        // A null list throws here, inside the coroutine. An empty list still reports progress 1
        // and success.
        for (int i = 0; i < assetNames.Count; i++)
            _loaded.Add(assetNames[i]);
        if (onProgress != null)
            onProgress(1f);
        if (onFinish != null)
            onFinish(true);
    }

    public void Unload(string assetName, bool unloadAllLoadedObjects)
    {
        // unloadAllLoadedObjects is accepted but plays no part. Removing a name that was never
        // added does nothing.
        _loaded.Remove(assetName);
    }

    public void UnloadAssets(List<string> assetNames, bool unloadAllLoadedObjects)
    {
        for (int i = 0; i < assetNames.Count; i++)
            Unload(assetNames[i], unloadAllLoadedObjects);
    }

    // The necessary bundles stay unless includeNecessary is set.
    public void UnloadAll(List<string> assetNames, bool unloadAllLoadedObjects, bool includeNecessary)
    {
        for (int i = 0; i < assetNames.Count; i++)
        {
            if (includeNecessary || !necAssetBundleNames.Contains(assetNames[i]))
                Unload(assetNames[i], unloadAllLoadedObjects);
        }
    }

    public List<string> GetNeedToUnloadNecAssets()
    {
        // The result follows the order of necAssetBundleNames. For example, if only inbox.assets
        // and shared.assets were loaded, it returns shared.assets first, then inbox.assets.
        return necAssetBundleNames.FindAll(_loaded.Contains);
    }

    public void ResetLoad(bool unloadAllLoadedObjects)
    {
        _loaded.Clear();
        loadedAll = false;
    }

    /// <summary>
    /// Unlike ResetLoad, this leaves loadedAll as it was.
    /// </summary>
    public void Clear()
    {
        _loaded.Clear();
    }
}
