/*
 * Lists the player's mutual friends in a recycled scroll view so that a couple target can be
 * chosen; each cell receives the scroll view, this panel and its player. With no friend list
 * loaded, the panel closes at once through onOK. SetScene stores the scene for later use.
 */
using UnityEngine;
using System.Collections.Generic;
using lesiam;

public class Panel_SelectCoupleTarget : Panel_Alert {
	public UIDraggablePanel2 scrollView;
	public GameObject coupleCell;
	
	private Scene_Base scene;
	
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);
		
		Reload();
	}
	
	public void SetScene(Scene_Base scene) {
		this.scene = scene;
	}
	
	private void Reload() {
		if (GameManager.Get().myPlayer.mTFriends == null)
		{
			onOK();
			return;
		}
			
		List<TPlayer> friends = GameManager.Get().myPlayer.mTFriends.FindAll((TPlayer tplayer) => {
			return tplayer.friend.biFriend; 
		});
		
		// Cells are filled on demand by index from the filtered list, not from the full friend
		// list.
		scrollView.Init(friends.Count, delegate(UIListItem item, int index) {
			GameObject cell = item.Target;
			TPlayer tPlayer = friends[index];
			SelectCoupleTargetCell script = cell.GetComponent<SelectCoupleTargetCell>();
			
			script.Init(scrollView, this, tPlayer);
		}, false);
	}
}
