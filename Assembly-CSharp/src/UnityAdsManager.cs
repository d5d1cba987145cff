/*
 * Keeps one persistent MonoBehaviour that shows the "rewardedVideo" ad placement and reports the
 * outcome through caller-supplied actions. ShowRewardedAd stores the callbacks in fields, then
 * HandleShowResult, called by the ads library, runs the success action on Finished or the fail
 * action on Failed, while Skipped runs neither.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
	private Action _successCallback;
	private Action _failCallback;

	static private string _gamerSID;

	private static UnityAdsManager _instance;

	public static UnityAdsManager GetInstance()
	{
		if (_instance == null)
		{
			var singletonObject = GameObject.Find("UnityAdsManager");
			if (singletonObject == null)
			{
				singletonObject = new GameObject("UnityAdsManager");
				_instance = singletonObject.AddComponent<UnityAdsManager>();
			}
			else
			{
				_instance = singletonObject.GetComponent<UnityAdsManager>();
			}
		}

		return _instance;
	}

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Debug.LogWarning("UnityAdsManager のインスタンスは2つ以上存在できません。");
			Destroy(this);
		}
		else
		{
			_instance = this;
		}
		// Runs in the duplicate branch too, where only the component is destroyed, so that
		// GameObject still persists across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public void ShowRewardedAd(Action successCallback, Action failCallback)
	{
		if (!Advertisement.IsReady("rewardedVideo"))
		{
			// When the placement is not ready, the fail action runs at once and any previously
			// stored callbacks stay in place.
			if (failCallback != null) failCallback();
			return;
		}

		_successCallback = successCallback;
		_failCallback = failCallback;
		var options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Finished");
				if (_successCallback != null)
				{
					_successCallback();
				}
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("Skipped");
				OnSkipped();
				break;
			case ShowResult.Failed:
				Debug.LogError("Failed");
				OnFailed();
				break;
		}
	}

	private void OnSkipped()
	{
	}

	private void OnFailed()
	{
		if (_failCallback != null)
		{
			_failCallback();
		}
	}


}
