/*
 * Loading scene that, while a scene transition is in progress, unloads and then reloads that
 * transition's asset bundles and reports progress to the loading panel. If the init scene has not
 * loaded, it jumps to Scene_Init. Without an active transition it goes straight to Lobby. On
 * success it tells the scene manager the assets are ready. On failure it shows a retry button, and
 * any repeat failure shows a different balloon message.
 */
using Global;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Loading : MonoBehaviour
{

	public UnityEngine.UI.Image background;

	[SerializeField]
	private Panel_Loading _panelLoading;

	public AnimatedUGUISprite animSprite;

	public TextAsset spriteData;

	public Texture2D spriteTexture;

	public LoadingChatBalloon chatBalloon;

	private bool _loadingErrorAgain;

	public GameObject retryButton;

	private int _beforeProgressValue;

	private readonly int[] loadingTerms = new int[]
	{
		0,
		10,
		12,
		14,
		40,
		70,
		90,
		101,
		964
	};

	private void Awake()
	{
		if (!GameManager.Get().isSceneInitLoaded)
		{
			SceneManager.LoadScene("Scene_Init");
			return;
		}
		// -1 is Screen.SleepTimeout.NeverSleep, which keeps the screen awake during the load.
		Screen.sleepTimeout = -1;
	}

	private void Start()
	{
		AndroidManager.ShowBannerAd(false);
		if (AwesomeSceneManager.Get() != null)
		{
			if (AwesomeSceneManager.Get().isLoading)
			{
				this.background.color = new Color(1f, 1f, 1f, 0.9f);
				this.animSprite.Show(this.spriteData, this.spriteTexture, "basic_notice_fly_2");
				AssetBundleManager.get().UnloadAll(AwesomeSceneManager.Get().listAssetBundles, false, false);
				this.StartLoad(AwesomeSceneManager.Get().listAssetBundles);
			}
			else
			{
				SceneManager.LoadScene("Lobby");
			}
		}
		else
		{
			SceneManager.LoadScene("Lobby");
		}
	}

	private void StartLoad(List<string> assets)
	{
		this._panelLoading.SetStatusText(LocalizerUtility.L("startingGame"), true);
		this.chatBalloon.Show(LocalizerUtility.L("lo_tips1"));
		AssetBundleManager.get().LoadAssets(this, new AssetBundleManager.ProgressCallback(this.Load_OnProgress), new AssetBundleManager.Callback(this.Load_OnFinish), assets);
	}

	private void Load_OnProgress(float v)
	{
		this._panelLoading.SetPercent(v);
	}

	private void Load_OnFinish(bool success)
	{
		// Cleared whether or not the load succeeded.
		GlobalManager.Get().loadGlobalAssetOnly = false;
		this._panelLoading.SetAutoTextDot(false);
		if (!success)
		{
			this.retryButton.SetActive(true);
			this._panelLoading.SetStatusText(LocalizerUtility.L("load_done"), false);
			// The first failure sets the flag, so every later failure, including after retries,
			// shows lo_result5.
			if (this._loadingErrorAgain)
			{
				this.chatBalloon.Show(LocalizerUtility.L("lo_result5"));
			}
			else
			{
				this.chatBalloon.Show(LocalizerUtility.L("lo_Txt_Error4"));
				this._loadingErrorAgain = true;
			}
		}
		else if (AwesomeSceneManager.Get() != null && AwesomeSceneManager.Get().isLoading)
		{
			AwesomeSceneManager.Get().OnLoadAssetsComplete();
		}
	}

	public void OnRetry()
	{
		// Retry only reloads while a transition is still active; otherwise it does nothing.
		if (AwesomeSceneManager.Get() != null && AwesomeSceneManager.Get().isLoading)
		{
			this.StartLoad(AwesomeSceneManager.Get().listAssetBundles);
		}
	}

	private void OnGUI()
	{
		// Development builds get an on-screen button that wipes all PlayerPrefs.
		if (Constants.DEVELOPMENT_MODE)
		{
			if (GUI.Button(new Rect(0f, 0f, 150f, 50f), "Clear PlayPrefs"))
			{
				PlayerPrefs.DeleteAll();
			}
		}
	}
}
