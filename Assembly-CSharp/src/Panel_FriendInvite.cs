/*
 * Shows an alert panel listing the player's friends whose biFriend flag is set, with one
 * FriendInviteCell per friend built when the panel is initialized.
 */
using UnityEngine;
using System;
using lesiam;

public class Panel_FriendInvite : Panel_Alert {

	public UIDraggablePanel2     scrollView;
	public GameObject			friendInviteCell;
	Scene_Base scene;
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null)
	{
		base.initialize (message, buttonType, callback, null, null);


		reload();
	}

	public void setScene(Scene_Base scene)
	{
		this.scene = scene;
	}

	void reload()
	{
        // With no friend list loaded, the panel closes itself through onOK instead of showing an
        // empty list.
        if (GameManager.Get().myPlayer.mTFriends == null)
        {
            onOK();
            return;
        }

        var friends = GameManager.Get().myPlayer.mTFriends.FindAll(tplayer => tplayer.friend.biFriend);
        // The callback binds each list item to friends[index], so the filtered list must stay
        // unchanged while the view uses it.
        scrollView.Init(friends.Count, (UIListItem item, int index) => 
		                {
			var tgt = item.Target;
			var friend = friends[index];
			var cell = tgt.GetComponent<FriendInviteCell>();
			cell.init(scrollView, this, friend);
		}, false);
	}
	
}
