/*
 * Shows the lobby's best-friend section in one of three modes, chosen from the scene's
 * bestFriendState. Initialize must be called first, because it stores the scene that
 * ShowSelectBestFriend later hands to the selection panel. In the registered mode, labels and
 * check sprites are filled from the player's private data.
 */
using UnityEngine;
using lesiam;

public class Panel_BestFriend : MonoBehaviour
{
	[SerializeField] private UIImageButton _showSelectBestFriendBtn;
	[SerializeField] private GameObject _resultUI;
	[SerializeField] private UILabel _bestFriendName;
	[SerializeField] private UILabel _playTime;
	[SerializeField] private UISprite[] _check;
	private Scene_Lobby _scene;



	public void Initialize(Scene_Lobby scene)
	{
		_scene = scene;

		var state = scene.bestFriendState;

		// WaitForAccept hides the whole section. A state outside the three handled here leaves the
		// UI as it was.
		if (state == Constants.BestFriendState.WaitForAccept) 
		{
			gameObject.SetActive(false);
		} 
		else if (state == Constants.BestFriendState.NotRegistered)
		{
			_resultUI.SetActive(false);
			Utility.SetActive(_showSelectBestFriendBtn, true);
		}
		else if (state == Constants.BestFriendState.Registered)
		{
			_resultUI.SetActive(true);
			Utility.SetActive(_showSelectBestFriendBtn, false);

			RefreshResultUI();
		}
	}

	public void ShowSelectBestFriend()
	{

		// Opens an alert with no buttons and passes the stored scene to its
		// Panel_SelectBestFriendTarget component.
		var panel = GameManager.Get().showCustomAlert(LocalizerUtility.Localized("5077"), string.Empty, default(Panel_Alert.Callback), Panel_Alert.ButtonType.NONE);
		panel.GetComponent<Panel_SelectBestFriendTarget>().SetScene(_scene);
	}

	private void RefreshResultUI()
	{
		_bestFriendName.text = string.Format(LocalizerUtility.Localized("5076"), GameManager.Get().myPlayer.tplayer.@private.bestFriendName);
		_playTime.text = string.Format(LocalizerUtility.Localized("5120"), GameManager.Get().myPlayer.tplayer.@private.bestFriendPlayTime);

		// i carries over from the first loop to the second. The first turns on the first
		// bestFriendPresent checks and the second turns off the rest. For example, with present =
		// 2 and five checks, 0–1 show and 2–4 hide.
		int i = 0;
		for (; i < GameManager.Get().myPlayer.tplayer.@private.bestFriendPresent; i++)
		{
			Utility.SetActive(_check[i], true);
		}

		// When every check is already on, nothing is left to turn off.
		if(i >= _check.Length)
			return;

		int len = _check.Length;
		for (; i < len; i++)
		{
			Utility.SetActive(_check[i], false);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
