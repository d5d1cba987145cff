/*
 * A scroll-list cell that shows one player's name, level and medal and sends a room invitation to
 * that player from its button, then hides the owning invite panel. The static TimeMarkers map,
 * from player id to send time, is shared by every cell. A cell rebuilt later for the same player
 * therefore keeps its button disabled until 60 has passed on Utility.getTime's clock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using lesiam;

public class FriendInviteCell : MonoBehaviour {

	public UILabel name;
	public UILabel level;
	public UISprite medal;
	Panel_FriendInvite panel;

	TPlayer player;
	public UIButton button;

	static Dictionary<long, double> TimeMarkers = new Dictionary<long, double>();

	public void init(UIScrollView scrollView, Panel_FriendInvite panel, TPlayer tplayer) {
		player = tplayer;
		this.panel = panel;

		name.text = tplayer.@public.name;
		GetComponent<UIDragScrollView>().scrollView = scrollView;

		medal.atlas = DataManager.get().medalAtlas;
		// The medal sprite name is the level clamped to 1..100: level 0 gives "1", level 150 gives
		// "100", and level 42 gives "42".
		medal.spriteName = Mathf.Min(100, Mathf.Max (1, tplayer.@public.level)).ToString();
		medal.MarkAsChanged();
		level.text = string.Format("{0}", tplayer.@public.level);
		// Enabled only when this player has never been invited, or when the last invite is at
		// least 60 old on Utility.getTime's clock.
		button.isEnabled = !TimeMarkers.ContainsKey (tplayer.id) || Utility.getTime() - TimeMarkers[tplayer.id] >= 60d;
	}

	public void onInvite() {
		var o = UICamera.selectedObject;
		o.SetActive(false);

		Packet packet = new Packet ();
		packet.type = Packet.Type.SEND_ROOM_INVITATION;
		var invitation = new SendInviteRoom ();
		invitation.playerID = player.id;
		packet.AppendValue(invitation);

		ClientManager.SendPacket (packet, true);

		button.isEnabled = false;

		// Records the send time so that init on any later cell for this player applies the 60
		// cooldown.
		TimeMarkers [player.id] = Utility.getTime ();

		panel.hide ();
	}

}
