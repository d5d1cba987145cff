using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobVideoAdManager : Singleton<AdmobVideoAdManager>
{
    private static string ADMOB_VIDEO_ID = "内容";
    private static string IOS_ADMOB_VIDEO_ID = "内容";

    private System.Action _successCallback;
    private System.Action _failCallback;
    private bool _initialized;
    private bool _isReady;
    private bool _isWaitingForLoad;

    private RewardBasedVideoAd rewardBasedVideo;

    public void Initialize()
    {
        if (_initialized == false)
        {
            Utility.Log("Initialize Admob Video ad");
            _initialized = true;
#if UNITY_ANDROID && !UNITY_EDITOR
            AndroidAdMob.Client.SetRewardedVideoAdUnitID(ADMOB_VIDEO_ID);

            AndroidAdMob.Client.OnRewarded += OnRewarded;
            AndroidAdMob.Client.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
            AndroidAdMob.Client.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
            AndroidAdMob.Client.LoadRewardedVideo();
#elif UNITY_IPHONE && !UNITY_EDITOR
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			rewardBasedVideo.OnAdRewarded += IOSOnRewarded;
			rewardBasedVideo.OnAdFailedToLoad += IOSOnRewardedVideoAdFailedToLoad;
			rewardBasedVideo.OnAdClosed += IOSOnRewardedVideoAdClosed;

			AdRequest request = new AdRequest.Builder()
                .Build();

			rewardBasedVideo.LoadAd(request, IOS_ADMOB_VIDEO_ID);
#else
			_isReady = true;
#endif
        }
        else
        {
            return;
        }
    }

    void OnRewarded(string str, int n)
    {
        Utility.Log("rewarded : " + str + " , amount : " + n);

        if (_successCallback != null)
        {
            _successCallback();
        }
    }

    void OnRewardedVideoAdFailedToLoad(int n)
    {
        Utility.Log("failed to load video ad");
        if (_isWaitingForLoad)
        {
            _isWaitingForLoad = false;
            if (_failCallback != null)
            {
                _failCallback();
            }
        }
    }

    private void IOSOnRewarded(object sneder, Reward args)
    {
        if (_successCallback != null)
        {
            _successCallback();
        }
    }

    private void IOSOnRewardedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Utility.Log("failed to load video ad");
        if (_failCallback != null)
        {
            _failCallback();
        }
    }

    private void IOSOnRewardedVideoAdClosed(object sender, EventArgs args)
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, IOS_ADMOB_VIDEO_ID);
    }

	private void OnRewardedVideoLoaded()
    {
        _isReady = true;
        Utility.Log("Ad Loaded");
        if (_isWaitingForLoad)
        {
            Utility.Log("* display waiting ads *");
            AndroidAdMob.Client.ShowRewardedVideo();
            _isReady = false;
            AndroidAdMob.Client.LoadRewardedVideo();
            _isWaitingForLoad = false;
        }
    }

    public void ShowAd(System.Action successCallback, System.Action failCallback)
    {
        _successCallback = successCallback;
        Utility.Log("* ADMOB Video call show ad *");
        _failCallback = failCallback;
#if UNITY_IPHONE && !UNITY_EDITOR
        if (rewardBasedVideo.IsLoaded())
        {
            Utility.Log("* display ads *");
            rewardBasedVideo.Show();
        }
        else if (_failCallback != null)
        {
            _failCallback();
        }
#else
        if (_isReady)
        {
            Utility.Log("* display ads *");
            AndroidAdMob.Client.ShowRewardedVideo();
            _isReady = false;
            AndroidAdMob.Client.LoadRewardedVideo();
        }
        else
        {
            Utility.Log("* ADMOB Video ad load waiting *");
            _isWaitingForLoad = true;
        }
#endif
    }
}
