/*
 * Lists the player's mutual friends in a recycled scroll view so that one can be picked as best
 * friend, and listens on the ClientManager for the server's answer. Awake registers the panel as a
 * listener and OnDestroy removes it. SetScene must run before a result packet arrives or hide is
 * called, because both use the scene. A status of 0 closes the panel and the lobby's best-friend
 * event; any other status shows the server's message in an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using lesiam;

public class Panel_SelectBestFriendTarget : Panel_Alert, EventListener {
	public UIDraggablePanel2 scrollView;
	public GameObject 	bestFriendCell;
	
	private Scene_Lobby _scene;
	
	public Scene_Lobby scene	{ get {return _scene;} }		
	
	public void Awake() {
		ClientManager.Get().AddListener(this);
	}

	public void OnDestroy() {
		ClientManager.Get().RemoveListener(this);
	}
	
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);
		
		Reload();
	}
	
	public void SetScene(Scene_Lobby scene) {
		_scene = scene;
	}
	
	private void Reload() {
		// With no friend list loaded, the panel closes at once through onOK.
		if (GameManager.Get().myPlayer.mTFriends == null)
		{
			onOK();
			return;
		}
			
		List<TPlayer> friends = GameManager.Get().myPlayer.mTFriends.FindAll((TPlayer tplayer) => {
			// Only friends whose friend record has biFriend set are listed.
			return tplayer.friend.biFriend;
		});
		
		// The scroll view fills cells by index from the filtered list, so friends must stay
		// unchanged while it is shown.
		scrollView.Init(friends.Count, delegate(UIListItem item, int index) {
			GameObject cell = item.Target;
			TPlayer tPlayer = friends[index];
			SelectBestFriendTargetCell script = cell.GetComponent<SelectBestFriendTargetCell>();
			
			script.Init(scrollView, this, tPlayer);
		}, false);
	}
	
	public virtual void handleEvent(GameEvent e) {
		if (e.type == GameEventType.SOCKET_GOT_PACKET)
		{
			lesiam.Packet packet = e.args[0] as lesiam.Packet;
			
			if (packet.type == lesiam.Packet.Type.SEND_SELECT_BEST_FRIEND_RESULT)
			{
				SendSelectBestFriendResult ssbfr = Utility.GetExtensible<SendSelectBestFriendResult>(packet);
				
				if (ssbfr != null)
				{
					// The loading alert is hidden for success and failure alike.
					scene.hideLoadingAlert();
					
					if (ssbfr.status == 0)
					{
						hide();
					}
					else
					{
						GameManager.Get().showAlert(ssbfr.message, ButtonType.OKAY, null);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// This hides the base method, so only calls made through this type also hide the best-friend
	/// event.
	/// </summary>
	public new void hide() {
		base.hide();
		
		Utility.SetActive(scene.bestFriendEvent, false);
	}
}
