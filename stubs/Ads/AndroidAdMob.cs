// Stand-in for the Android native plug-in's AdMob part (AndroidAdMob, GoogleMobileAdBanner, GADBannerSize): initializes, but no ad ever fills; a rewarded video's load reports a failure.
using System;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
	public bool ShowOnLoad { get; set; } = true;
	public void Show() { }
	public void Hide() { }
}

public class AndroidAdMob
{
	public static readonly AndroidAdMob Client = new AndroidAdMob();

	public event Action<string, int> OnRewarded { add { } remove { } }
	public event Action<int> OnRewardedVideoAdFailedToLoad;
	public event Action OnRewardedVideoLoaded { add { } remove { } }

	public bool IsInited { get; private set; }

	public void Init(string bannerAdUnitId, string interstitialAdUnitId) { IsInited = true; }

	public void SetRewardedVideoAdUnitID(string adUnitId) { }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner(); }

	public void StartInterstitialAd() { }

	public void LoadRewardedVideo()
	{
		if (OnRewardedVideoAdFailedToLoad != null) OnRewardedVideoAdFailedToLoad(3); // no fill
	}

	public void ShowRewardedVideo() { }
}
