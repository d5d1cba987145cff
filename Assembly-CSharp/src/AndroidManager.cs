/*
 * Connects Unity game code to the Android activity and native plugins for ads, in-app purchases,
 * runtime permissions, anti-cheat hooks and a hashed device id. Static wrappers call Init first,
 * which caches the current activity, and then call Java methods on it by name. Public instance
 * methods that take one string feed native results back into the game. The purchase handlers store
 * the receipt in signedData and the transaction id in signature before PurchaseComplete or
 * nativePurchaseCompleted send them out in a GameEvent through GameManager. RequestPermission
 * stores one pair of callbacks, and the first permission result clears both.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Text;
using IapResponseClass;
using Global;

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// PermissionToString adds a prefix to each enum name before passing it to Java, so CAMERA is
    /// sent as PERMISSION_CAMERA.
    /// </summary>
    public enum AndroidPermission
    {
        ACCESS_COARSE_LOCATION,
        ACCESS_FINE_LOCATION,
        ADD_VOICEMAIL,
        BODY_SENSORS,
        CALL_PHONE,
        CAMERA,
        GET_ACCOUNTS,
        PROCESS_OUTGOING_CALLS,
        READ_CALENDAR,
        READ_CALL_LOG,
        READ_CONTACTS,
        READ_EXTERNAL_STORAGE,
        READ_PHONE_STATE,
        READ_SMS,
        RECEIVE_MMS,
        RECEIVE_SMS,
        RECEIVE_WAP_PUSH,
        RECORD_AUDIO,
        SEND_SMS,
        USE_SIP,
        WRITE_CALENDAR,
        WRITE_CALL_LOG,
        WRITE_CONTACTS,
        WRITE_EXTERNAL_STORAGE
    }

	/// <summary>
	/// Null until Init runs. The permission methods use it without calling Init, so Init must
	/// already have run, as Awake does.
	/// </summary>
	private static AndroidJavaObject activity = null;
	/// <summary>
	/// Built only by InitOnestore, and only when the store flag is on and activity exists.
	/// requestPurchase and PaymentResponse call it without a null check.
	/// </summary>
	private static AndroidJavaObject iapRequestAdapter = null;

	private static string ONESTORE_APPID = "ONESTORE_APP_ID_PLACEHOLDER";

	private static string ADMOB_BANNER_ID = "ADMOB_BANNER_ID_PLACEHOLDER";
	private static string ADMOB_INTERSTITIAL_ID = "ADMOB_INTERSTITIAL_ID_PLACEHOLDER";

	private static string ADMOB_IOS_BANNER_ID = "ADMOB_IOS_BANNER_ID_PLACEHOLDER";
	private static string ADMOB_IOS_INTERSTITIAL_ID = "ADMOB_IOS_INTERSTITIAL_ID_PLACEHOLDER";

	/// <summary>
	/// Stays false when activity was null, so a later InitOnestore call tries again.
	/// </summary>
	private static bool isOnestoreInited = false;

	private static string PERMISSION_PREFIX = "PERMISSION_";
	/// <summary>
	/// Only one request can be pending. A new RequestPermission call overwrites callbacks that have
	/// not fired yet.
	/// </summary>
	private static System.Action OnRequestPermissionSuccessCallBack = null;
	private static System.Action OnRequestPermissionFailCallBack = null;

	private static bool showAdmobAdAfterLoaded = false;

	/// <summary>
	/// Set by Inmobi_OnInterstitialLoadedEvent and cleared by each ShowInmobi call that shows an
	/// ad.
	/// </summary>
	private static bool _inmobiReady = false;
	private static GoogleMobileAdBanner _admobBanner;

	private static GoogleMobileAds.Api.BannerView _iosAdmobBanner;
	private static GoogleMobileAds.Api.InterstitialAd _iosInterstitial;

	public void Awake()
	{
		// Keeps this object alive across scene loads, so the instance callbacks still have a
		// target after a scene change.
		DontDestroyOnLoad (gameObject);
		Init ();
	}

	public static void Init()
	{
		// The activity is looked up once. InitOnestore and InitAdmob still run on every call but
		// return early through their own guards.
		if (activity == null)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        InitOnestore(Constants.DEVELOPMENT_MODE);
        InitAdmob();
	}

	public static void InitOnestore(bool isDebug)
	{
		if (Constants.ONESTORE == false)
			return;

		if (isOnestoreInited == true)
			return;

		if (activity != null)
		{
			iapRequestAdapter = new AndroidJavaObject ("com.gamevilusa.onestore.iap.IapRequestAdapter", ONESTORE_APPID, activity, isDebug);
			isOnestoreInited = true;
        }
	}

	public static void ShowResultAD(bool visible)
	{
		// Players who own the remove-ad item get no result ad at all.
		if (GameManager.Get ().hasRemoveADItem)
			return;
		
		Utility.Log (GameData.Get ().resultAdType);

        // Any nation value other than 0 goes straight to ShowAdmob, whatever resultAdType says.
        if (GlobalManager.Get().nation != 0)
        {
            ShowAdmob(visible);
            return;
        }

        switch (GameData.Get().resultAdType)
        {
            case Constants.ResultAdType.ADMOB_ONLY:
                ShowAdmob (visible);
                break;

            case Constants.ResultAdType.TnK_ONLY:
                ShowTnK (visible);
                break;

            case Constants.ResultAdType.ADMOB_TNK:
                // With int arguments Random.Range leaves out the upper bound, so ver is 0 or 1 and
                // exactly one of the two branches below runs, each about half the time.
                int ver = UnityEngine.Random.Range(0, 2);
                if (ver == 0)
                {
                    ShowAdmob(visible);
                }

                if (ver == 1)
                {
                    ShowTnK(visible);
                }
                break;
            default:
                break;            
        }
	}

	private static void ShowTnK(bool visible)
	{
		// A false value does nothing. No hide call is made. The ad is prepared and then shown at
		// once.
		if(visible == true)
		{
			TnkAd.Plugin.Instance.prepareInterstitialAdForCPC();
			TnkAd.Plugin.Instance.showInterstitialAd();
		}
	}

	private static void ShowShallWeAd(bool visible)
	{
		if (visible == true)
		{
			Init ();
			activity.Call ("ShowShallWeAdView");
        }
    }

	/// <summary>
	/// When no loaded event has arrived, the call falls back to ShowAdmob. The flag is reset
	/// afterward, so the next show needs a new loaded event.
	/// </summary>
	private static void ShowInmobi(bool visible)
	{
		if (visible == true)
		{
            Utility.Log(_inmobiReady + ":");
			if (_inmobiReady == true)
			{
			}
			else
				ShowAdmob (visible);

			_inmobiReady = false;
		}
	}

	public static void Inmobi_OnInterstitialLoadedEvent()
	{
        _inmobiReady = true;
        Utility.Log("Inmobi_OnInterstitialLoadedEvent");
    }

    public static void RequestLoadInmobl()
    {
    }

    public static void ShowBannerAd(bool value)
	{
		// Owning the remove-ad item forces the banner to hide even when the caller asks to show
		// it.
		if (GameManager.Get().hasRemoveADItem)
			value = false;

		ShowAdmobBanner (value);
	}

	public static void InitAdmob()
	{
        // The IsInited guard makes this run once. The banner is created with ShowOnLoad off, so it
        // appears only after ShowAdmobBanner(true).
        if (AndroidAdMob.Client.IsInited == false)
        {
            AndroidAdMob.Client.Init(ADMOB_BANNER_ID, ADMOB_INTERSTITIAL_ID);
            if (_admobBanner == null)
                _admobBanner = AndroidAdMob.Client.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            _admobBanner.ShowOnLoad = false;

            Singleton<AdmobVideoAdManager>.Get().Initialize();
        }
    }

    private static void InitIOSAdmob()
    {
        // The banner is created and loaded once. The video ad manager is initialized on every
        // call.
        if (_iosAdmobBanner == null)
        {
            _iosAdmobBanner = new GoogleMobileAds.Api.BannerView(ADMOB_IOS_BANNER_ID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);

            var request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            _iosAdmobBanner.LoadAd(request);
        }

        Singleton<AdmobVideoAdManager>.Get().Initialize();
    }

    private static void RefreshInterstitial()
    {
        // Each call replaces the previous interstitial with a new one and starts loading it.
        _iosInterstitial = new GoogleMobileAds.Api.InterstitialAd(ADMOB_IOS_INTERSTITIAL_ID);
        var request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        _iosInterstitial.LoadAd(request);
    }

    private static void ShowAdmobBanner(bool value)
	{
		// Init runs InitAdmob, so the banner normally exists here. The null check covers the case
		// where it does not.
		Init();

        if(_admobBanner != null)
        {
            if(value)
                _admobBanner.Show();
            else
                _admobBanner.Hide();
        }
    }

    private static void ShowAdmob(bool visible)
    {
        if (visible == true)
        {
            AndroidAdMob.Client.StartInterstitialAd();
        }
    }

    public static string checkCheats()
	{
		Init();
		// Each wrapper below calls Init and then passes its arguments to the Java method of the
		// given name on the cached activity.
		return activity.Call<string>("checkCheats");
	}

	public static string GetExceptionMessage()
	{
		Init();
		return activity.Call<string>("getExceptionMessage");
	}

	public static void showOfferwall()
	{
		Init ();
		// The native side gets a single string. For a player id of 42 that is "userId=42".
		activity.Call ("showOfferwall","userId=" + GameManager.Get().myPlayer.id);
    }

	public static bool isAppInstalled(string appID)
	{
		Init ();
		return activity.Call<bool> ("isAppInstalled", appID);
	}

	public static bool postKakaoStory(string text)
	{
		Init ();
		return activity.Call<bool> ("postKakaoStory", text);
	}

    public static bool isPC()
    {
        Init();
        return activity.Call<bool>("isPC");
    }

	public static string getAdvertisingID()
	{
		Init ();

		// A null result and an empty result both come back as string.Empty.
		string adid = activity.Call<string> ("getAdvertisingID");

		if (string.IsNullOrEmpty (adid) == false)
			return adid;

		return string.Empty;
	}

	public static void openApp(string appID)
	{
		Init ();
		activity.Call ("openApp", appID);
    }
	
	public static void nativeHandlePushToken(string pushToken)
	{
		GameManager.Get ().handlePushToken (pushToken);
	}

	public static void requestPurchase(string productID)
	{
		Utility.Log("requestPurchase:" + ONESTORE_APPID + ", developerPayload[null], productId:" + productID);
		if(Constants.ONESTORE)
		{ 
			// This default payload is used when no ResourceItem matches productID. Otherwise the
			// item's name is used.
			string developerPayload = "1234";
			ResourceItem item = ResourceManager.Get().GetItemByProductID(productID);
			if(item != null)
				developerPayload = item.name;

            // Init builds the adapter only when the store flag is on and the activity was found.
            Init();
            iapRequestAdapter.Call("requestPurchase", ONESTORE_APPID, productID, developerPayload, string.Empty, string.Empty);
            Utility.Log ("Main showPaymentView");
		}
		else
		{
			// Without the store flag, purchases go through AndroidIAPManager and iapRequestAdapter
			// is never used.
			AndroidIAPManager.Get ().Purchase (productID);
		}
	}

	public static void confirmLastTransaction()
	{
		Init ();
		activity.Call ("confirmLastTransaction");
	}

	public static string GetXigncodeCookie2 (string seed)
	{
		Init ();
		return activity.Call<string> ("writeCookie", seed);
    } 
    
    public static void SetXigncodeUserInfo()
	{
		// The null default means a missing key skips the native call.
		string key = PlayerPrefs.GetString ("xignkey", null);
		MyPlayer player = GameManager.Get ().myPlayer;

		if (key == null || player == null)
			return;

		// For player id 42 and key abc this gives "userID=42&key=abc".
		string text = string.Format ("userID={0}&key={1}", player.id, key);
		Init ();
		activity.Call ("init_userID", text);
	}

	public void nativeSetProductID(string productId)
	{
		setProductID(productId);
	}

    private static void setProductID(string id)
    {
        // Stored in a static field, so the value is shared by all instances and read through the
        // public static productId.
        productId = id;
    }
		
	public void nativeSetSignedData(string signedData)
	{
		this.signedData = signedData;
	}

	/// <summary>
	/// These are set per instance by the native callbacks and read when a completion event is
	/// built. A completion that arrives before they are set sends null.
	/// </summary>
	string signedData;
	string signature;
	public static string productId;

	public static void RestoreOnestorePurchase()
	{
		if (Constants.ONESTORE_RESTORE == false)
		{
			// With restore turned off, the player sees a no-item alert instead.
			GameManager.Get().showAlert(LocalizerUtility.L("restore_no_item_message"), Panel_Alert.ButtonType.OKAY, null);
		}
		else
		{
			// The loop does not advance the stack itself. It ends only when
			// GetCurOnestoreRestoreItem returns null, which must be brought about by the code that
			// handles PURCHASE_COMPLETED.
			GameManager.Get().LoadOnestoreCashPurchaseStack();
			while (GameManager.Get().GetCurOnestoreRestoreItem() != null)
			{
				GameManager.OnestoreCashItem item = GameManager.Get().GetCurOnestoreRestoreItem();
				GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_COMPLETED, item.signedData, item.signature));
			}
		}
	}	
	
	public void PaymentResponse(string response)
	{
		Utility.Log("PaymentResponse");
		Utility.Log("response:" + response);
		Utility.Log("PaymentResponse");
		// The JSON result is parsed. Its txid goes into signature and its receipt into signedData,
		// and then the same two values are sent to confirmPurchase. This method dispatches no
		// event itself.
		IapResponse resp = JsonUtility.FromJson<IapResponse> (response);
		Utility.Log("IapResponse:" + resp.ToString());
		Utility.Log("PaymentResponse");

		OnOneStoreIAPTxid(resp.result.txid);
		OnOneStoreIAPSignedData(resp.result.receipt);

		iapRequestAdapter.Call("confirmPurchase", ONESTORE_APPID, resp.result.txid, resp.result.receipt);
    }
	
	public void PaymentError(string message)
	{
		Utility.Log("PaymentError message:" + message);
		GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_FAILED, null, null));
    }	
	
	public void nativePurchaseCompleted(string signature)
	{
		// signedData must already have come through nativeSetSignedData, or the event carries null
		// for it.
		this.signature = signature;
        Utility.Log ("nativePurchaseCompleted");
		GameManager.Get ().dispatchEvent (new GameEvent (GameEventType.PURCHASE_COMPLETED, signedData, signature)); 
    }
	
	public void nativePurchaseCancelled(string args)
	{
        Utility.Log ("nativePurchaseCancelled");
		GameManager.Get ().dispatchEvent (new GameEvent (GameEventType.PURCHASE_CANCELLED, null, null)); 
    }

    public void nativePurchaseFailed(string args)
	{
        Utility.Log ("nativePurchaseFailed");
		GameManager.Get ().dispatchEvent (new GameEvent (GameEventType.PURCHASE_FAILED, null, null)); 
	}

	public void OnOneStoreIAPTxid(string txid)
	{
		signature = txid;
	}

	public void OnOneStoreIAPSignedData(string receipt)
	{
		signedData = receipt;
	}

	public void PurchaseComplete(string result)
	{
		Utility.Log ("PurchaseComplete");
		Utility.Log (result);

		// With the store flag on, the purchase is pushed onto the cash purchase stack so it can be
		// restored later. A gift keeps its target, and the player's own buy uses -1. Without a
		// Popup_Gas nothing is pushed, but the event is still sent.
		if (Constants.ONESTORE)
		{
			Popup_Gas popup = Singleton<PopupManager>.Get().TryGetPopup<Popup_Gas>(PopupManager.Type.Popup_Gas);
			if (popup != null)
			{
				if (popup.itemToGift != null)
					GameManager.Get().AddOnestoreCashPurchaseStack(popup.itemToGift.onestoreItemID, signedData, signature, popup.giftTarget);
				else
					GameManager.Get().AddOnestoreCashPurchaseStack(popup.itemToBuy.onestoreItemID, signedData, signature, -1);
			}
		}

		GameManager.Get().dispatchEvent(new GameEvent(GameEventType.PURCHASE_COMPLETED, signedData, signature));
	}

	public void ReceiptVerificationResponse(string result)
	{
		// Verification success is handled exactly like a completed purchase.
		PurchaseComplete (result);
	}

	public void ReceiptVerificationError(string message)
	{
		Utility.Log ("ReceiptVerificationError:" + message);
		GameManager.Get().dispatchEvent (new GameEvent (GameEventType.PURCHASE_FAILED, null, null)); 
    }
	
	public void nativeHandleInvitedRoom(string data)
	{
		FollowRoom room;
		// data must be newline-separated, with an int first and a long second. For "12\n3456" the
		// values are 12 and 3456. A missing or malformed line makes the parse throw.
		string [] args = data.Split('\n');

		// The fourth constructor argument is true only when the current scene is RoomScene or
		// ClashScene.
		if (UnityEngine.Application.loadedLevelName == "RoomScene" || UnityEngine.Application.loadedLevelName == "ClashScene")
			room = new FollowRoom (int.Parse (args [0]), long.Parse (args [1]), -1, true, false, FollowRoomType.ID, 0);
		else
			room = new FollowRoom (int.Parse (args [0]), long.Parse (args [1]), -1, false, false, FollowRoomType.ID, 0);
		GameManager.Get ().savedFollowRoom = room;
		GameManager.Get().dispatchEvent (new GameEvent (GameEventType.FOLLOW_ROOM, room, null)); 
	}
	
    public static void HideAndroidKeyboard()
    {
        var keyboard = AndroidKeyboard.TouchScreenKeyboard.instance;
        // Does nothing when no keyboard instance exists.
        if (keyboard != null)
        {
            keyboard.active = false;
        }
    }

	public void ShowPopup(string text)
	{
		GameManager.Get().showAlert(text, Panel_Alert.ButtonType.OKAY, null);
	}
	
	public void ShowPopupAndExit(string text)
	{
		// Pressing OK quits the application.
		GameManager.Get().showAlert(text, Panel_Alert.ButtonType.OKAY, (Panel_Alert alert, int result) => { Application.Quit(); });
    }

	public void ShowIOSNativeLog(string text)
	{
		Utility.Log(text);
    }

	public static void ShowIOSLineAD(bool value)
	{
    }

	private static string GetMd5Hash(string input)
	{
		// Empty input returns an empty string rather than the hash of nothing.
		if (input == string.Empty)
			return string.Empty;

		System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // The bytes come from the platform's default encoding, so the hash of non-ASCII input can
        // depend on the device.
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
		StringBuilder sBuilder = new StringBuilder();
		// Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32 characters.
		for (int i = 0; i < data.Length; ++i)
			sBuilder.Append(data[i].ToString("x2"));
		return sBuilder.ToString();
    }

    public static string GenerateDeviceUniqueIdentifier(bool oldBehavior)
	{
        string id = string.Empty;

		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

        AndroidJavaClass cls_Build = new AndroidJavaClass("android.os.Build");
        string DEVICE = cls_Build.GetStatic<string>("DEVICE");

		// Records whether the first lookup threw. Together with oldBehavior it decides whether the
		// secure settings id is read.
		bool ex = false;
		try
		{
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("createPackageContext", DEVICE, 0);
			id = context.Call<string>("getContentResolver");
		}
		catch (Exception)
		{
			ex = true;
		}
		if (id == null) 
		{
			id = string.Empty;
		}

        bool readSecureId;
        // Example: with oldBehavior true and an exception thrown, readSecureId is false, so the
        // code goes on to the serial file when id is still empty.
        if (ex == false)
            readSecureId = (id == string.Empty && oldBehavior == true);
        else
            readSecureId = (oldBehavior == false);

        if (readSecureId)
        {
            AndroidJavaClass cls_Secure = new AndroidJavaClass("android.provider.Settings$Secure");
            string ANDROID_ID = cls_Secure.GetStatic<string>("ANDROID_ID");

            AndroidJavaObject cr = jo.Call<AndroidJavaObject>("getContentResolver");
            id = cls_Secure.CallStatic<string>("getString", cr, ANDROID_ID);

            if (id == null)
                id = string.Empty;
        }

        if (id == string.Empty)
        {
            // Starts empty so a failed read leaves serial as "". The loop reads only the first
            // line.
            string serial = "";
            try
            {
                System.IO.StreamReader reader = new System.IO.StreamReader("/sys/class/android_usb/android0/iSerial");
                while (true)
                {
                    serial = reader.ReadLine();
                    break;
                }
                reader.Close();
            }
            catch (Exception) { }
            id = serial.Replace("androidos", string.Empty);
        }
        
        // If every source gave nothing, this returns an empty string, not a hash.
        return GetMd5Hash(id);
    }

    #region Request permissions

    public static bool ShouldShowExplanation (AndroidPermission permission)
    {
        return activity.Call<bool>("shouldShowRequestPermissionRationale", PermissionToString(permission));
    }

    public static bool IsPermitted(AndroidPermission permission) 
    {
        return activity.Call<bool>("isPermitted", PermissionToString(permission));
    }

    public static void RequestPermission(AndroidPermission permission, System.Action OnRequestPermissionSuccess = null, System.Action OnRequestPermissionFail = null) 
    {
            // The callbacks are stored after the native request is made, replacing any earlier
            // pending pair.
            activity.Call("requestPermissions", PermissionToString(permission));
            OnRequestPermissionSuccessCallBack = OnRequestPermissionSuccess;
            OnRequestPermissionFailCallBack = OnRequestPermissionFail;
    }

    private static string PermissionToString(AndroidPermission permission)
    {
        return string.Format(PERMISSION_PREFIX + "{0}", permission);
    }

    public void OnRequestPermissionSuccess(string args)
    {
            if (OnRequestPermissionSuccessCallBack != null)
            {
                // Send callback
                OnRequestPermissionSuccessCallBack();
                OnRequestPermissionSuccessCallBack = null;
            }
            // Clearing the fail callback stops a later failure result from firing for a request
            // that already succeeded.
            OnRequestPermissionFailCallBack = null;
    }

    public void OnRequestPermissionFailed(string args)
    {
            if (OnRequestPermissionFailCallBack != null)
            {
                // Send callback
                OnRequestPermissionFailCallBack();
                OnRequestPermissionFailCallBack = null;
            }
            // Likewise, a later success result can no longer fire after a failure.
            OnRequestPermissionSuccessCallBack = null;
    }

    #endregion
}
