/*
 * Wraps one Tapjoy video placement. Initialize creates it, hooks the static show and failure
 * events and preloads content, then ShowAd either plays loaded content or fails at once. ShowAd's
 * callbacks are stored so the later show event can call the success one.
 */
using TapjoyUnity;
using UnityEngine;

public class TapjoyVideoAdManager : Singleton<TapjoyVideoAdManager>
{
    private System.Action _successCallback;
    private System.Action _failCallback;
    private bool _initialized = false;
    private bool _isReady = false;
    private TJPlacement _tapjoyVideoAdPlacement = null;

    public void Initialize()
    {
        // Guard keeps repeat calls from adding the event handlers again, which would run the
        // success callback twice per show.
        if (_initialized) return;

        _initialized = true;
        _tapjoyVideoAdPlacement = TJPlacement.CreatePlacement(Util.remoteVideoAdPlacementName);
        TJPlacement.OnContentShow += OnContentShow;
        TJPlacement.OnRequestFailure += OnRequestFail;
        RequestContent();
    }

    void RequestContent()
    {
        _tapjoyVideoAdPlacement.RequestContent();
    }

    void OnContentShow(TJPlacement placement)
    {
        if (_successCallback != null)
            _successCallback();
    }

    /// <summary>
    /// A failed request is only logged: ShowAd itself tells its caller when no content is ready.
    /// </summary>
    void OnRequestFail(TJPlacement placement, string error)
    {
        Utility.LogError(error);
    }

    public void ShowAd(System.Action successCallback, System.Action failCallback)
    {
        Utility.Log("ShowAd()");
        _successCallback = successCallback;
        _failCallback = failCallback;
        if (_tapjoyVideoAdPlacement.IsContentReady())
        {
            // Tags the view with the current player's id before it is shown.
            long userId = GameManager.Get().myPlayer.id;
            TapjoyUnity.Tapjoy.SetUserID(userId.ToString());
            _tapjoyVideoAdPlacement.ShowContent();
            _isReady = false;
            // Starts loading the next ad straight away so a later ShowAd call can find content
            // ready.
            RequestContent();
        }
        else
        {
            Utility.Log("playAd Tapjoy content not ready yet!");
            if (_failCallback != null)
                _failCallback();
        }
    }
}
