/*
 * Popup that stops all audio, destroys itself and notifies any lobby scene when its animation ends
 * or back is pressed while it is open.
 */
using UnityEngine;

public class DestroyOnAnimFinished : PopupPanel
{
	public void AnimFinished()
	{
		AudioController.StopAll();

		Destroy(gameObject);

		Scene_Lobby lobbyScene = Scene_Lobby.Get();
		if (lobbyScene != null)
		{
			lobbyScene.OnCutSceneFinished();
		}
	}

	public override bool OnBack()
	{
		if (isOpen == false)
			return false;

		AnimFinished();
		return true;
	}
}
