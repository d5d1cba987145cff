/*
 * Initialises the AdPopcorn and Tnk SDKs when the popup object wakes, and tags each with the local
 * player's id. For a non-zero nation it also initialises Tapjoy. Four FreeGas button handlers open
 * the Appang, AdPopcorn, Tnk or Tapjoy offerwall. Tapjoy loads its content asynchronously.
 * _offerwallReady links the OnContentReady callback to the show path, and
 * _isWaitingForTapjoyOfferwall defers Awake's first show until the placement has loaded.
 */
using PrirelinUnityAOS;
using TapjoyUnity;
using UnityEngine;

public class Popup_OfferWall : PopupBase
{
	private const string TAPJOY_KOREA_PLACEMENT = "Scene_Shop";

	private const string TAPJOY_GLOBAL_PLACEMENT_FORMAT = "Scene_Shop_{0}";

	private const string SHOP_ERROR = "ShopError";

	private const string FREE_GAS = "FreeGas";

	private const string APPANG = "Appang";

	private const string ADPOPCORN = "AdPopcorn";

	private const string TAPJOY = "Tapjoy";

	/// <summary>
	/// Set only in Awake. It means a show was attempted before content loaded, so OnContentReady
	/// should repeat the show once.
	/// </summary>
	private bool _isWaitingForTapjoyOfferwall;

	private TJPlacement _placement;

	private bool _offerwallReady;

	private TJPlacement _directPlayPlacement;

	private bool _directPlayReady;

	/// <summary>
	/// Placement name used for non-zero nations, built from the nation's short name. OnContentReady
	/// compares against this same string, so the two must stay in step.
	/// </summary>
	public string globalPlacement => string.Format("Scene_Shop_{0}", Global.GlobalUtility.ShortName(Global.GlobalManager.Get().nation));

	private void Awake()
	{
		InitAdpopcorn();
		InitTnk();
		// Awake's own show attempt normally finds _offerwallReady false and shows the one-button
		// message. Setting the waiting flag first makes OnContentReady repeat the attempt once the
		// placement loads.
		if (Global.GlobalManager.Get().nation != 0)
		{
			_isWaitingForTapjoyOfferwall = true;
			InitTapjoy();
			OnTapjoyOfferwall();
		}
	}

	public override void OnPopupOpen()
	{
		// For non-zero nations the popup closes as soon as it opens, after Awake has already
		// started the Tapjoy request.
		if (Global.GlobalManager.Get().nation != 0)
		{
			Close();
		}
	}

	/// <summary>
	/// Unity focus callback that mirrors app focus into AdPopcorn plugin sessions: it starts a
	/// session on gain and ends it on loss.
	/// </summary>
	public void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			PrirelinUnityPluginAOS.Common.startSession();
		}
		else
		{
			PrirelinUnityPluginAOS.Common.endSession();
		}
	}

	private void InitAdpopcorn()
	{
		PrirelinUnityPluginAOS.InitPlugin();
		PrirelinUnityPluginAOS.Common.startApplication();
		// The player's numeric id, as a string, is the user key for AdPopcorn, Tnk and Tapjoy
		// alike.
		long id = GameManager.Get().myPlayer.id;
		PrirelinUnityPluginAOS.Common.setUserId(id.ToString());
		PrirelinUnityPluginAOS.Common.startSession();
	}

	private void InitTnk()
	{
		TnkAd.Plugin.Instance.initInstance();
		TnkAd.Plugin.Instance.setUserName(GameManager.Get().myPlayer.id.ToString());
	}

	private void InitTapjoy()
	{
		// Both handlers go on static events. The connection check decides whether the user id is
		// set now or after OnConnectSuccess fires.
		TJPlacement.OnContentReady += OnContentReady;
		Tapjoy.OnConnectSuccess += OnTapjoyConnectSuccess;
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();
		}
		else
		{
			SetTapjoyID();
		}
		// From Awake this runs only for non-zero nations, so in practice the global placement name
		// is the one requested.
		if (Global.GlobalManager.Get().nation == 0)
		{
			_placement = TJPlacement.CreatePlacement("Scene_Shop");
		}
		else
		{
			_placement = TJPlacement.CreatePlacement(globalPlacement);
		}
		_placement.RequestContent();
	}

	private void OnTapjoyConnectSuccess()
	{
		SetTapjoyID();
	}

	private void SetTapjoyID()
	{
		Tapjoy.SetUserID(GameManager.Get().myPlayer.id.ToString());
	}

	public void OnContentReady(TJPlacement placement)
	{
		// The static event fires for any placement. Only this popup's two names set the ready
		// flag; any other name returns without touching state.
		if (placement.GetName().Equals("Scene_Shop"))
		{
			_offerwallReady = true;
		}
		else if (placement.GetName().Equals(globalPlacement))
		{
			_offerwallReady = true;
		}
		else
		{
			return;
		}
		// Clearing the flag before the call makes the deferred show happen only once. Later loads
		// after re-requests only set _offerwallReady.
		if (_isWaitingForTapjoyOfferwall)
		{
			_isWaitingForTapjoyOfferwall = false;
			Singleton<PopupManager>.Get().HideLoadingAlert();
			OnTapjoyOfferwall();
		}
	}

	public void OnAppangOfferwall()
	{
		// With no manager a message is shown, and an existing but uninitialised manager opens
		// nothing. The analytics event is logged in every case.
		if (!(AppangOfferWallManager.Get() != null))
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("Q9OqxjmQm"));
		}
		else if (AppangOfferWallManager.Get().initialized)
		{
			AppangOfferWallManager.Get().OpenOfferWall();
		}
		if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.instance.LogEvent("FreeGas", "Appang");
		}
	}

	public void OnAdPopcornOfferwall()
	{
		PrirelinUnityPluginAOS.Adpopcorn.openOfferwall();
		if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.instance.LogEvent("FreeGas", "AdPopcorn");
		}
	}

	public void OnTapjoyOfferwall()
	{
		if (!_offerwallReady)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("Q9OqxjmQm"));
			return;
		}
		// After showing, the flag is cleared and a new request is issued, so a second tap before
		// the next load gets the message instead of showing again.
		_placement.ShowContent();
		_offerwallReady = false;
		_placement.RequestContent();
		if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.instance.LogEvent("FreeGas", "Tapjoy");
		}
	}

	public void OnTnkOfferwall()
	{
		TnkAd.Plugin.Instance.showAdList();
	}

	/// <summary>
	/// FreeGas buttons 1 to 4 map to Appang, AdPopcorn, Tnk and Tapjoy. Only the Tnk path logs no
	/// analytics event.
	/// </summary>
	public void OnClickFreeGas1()
	{
		OnAppangOfferwall();
	}

	public void OnClickFreeGas2()
	{
		OnAdPopcornOfferwall();
	}

	public void OnClickFreeGas3()
	{
		OnTnkOfferwall();
	}

	public void OnClickFreeGas4()
	{
		OnTapjoyOfferwall();
	}
}
