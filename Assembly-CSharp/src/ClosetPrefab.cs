/*
 * Shows one saved closet outfit in a selection list and lets the player equip it. Init stores the
 * owning panel and closet, then Refresh fills the name and a SkinSetView with the five slot items,
 * flagging any the local player no longer validly owns; OnClickUse reads that flag to decide
 * whether to confirm first.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class ClosetPrefab : MonoBehaviour
{
	[SerializeField] private Text _name;
	[SerializeField] private SkinSetView _skinSetView;

	private TCloset _tCloset;
	private Panel_SelectCloset _selectClosetPanel;
	private bool _haveExpiredItem;

	public void Init(Panel_SelectCloset panel, TCloset tCloset)
	{
		_selectClosetPanel = panel;
		_tCloset = tCloset;
		Refresh();
	}

	private void Refresh()
	{
		// Without closet data the label and view keep whatever they showed before.
		if (_tCloset == null) return;

		_haveExpiredItem = false;

		_name.text = _tCloset.name;

		var ids = new List<int>();
		ids.Add(_tCloset.skinID);
		ids.Add(_tCloset.wingID);
		ids.Add(_tCloset.auraID);
		ids.Add(_tCloset.nameTagID);
		ids.Add(_tCloset.chatBalloonID);

		var viewInfos = new List<SkinSetView.ViewInfo>();
		for (var i = 0; i < ids.Count; i++)
		{
			var id = ids[i];
			// Negative IDs are left out of the view entirely.
			if (id < 0) continue;
			if (GameManager.Get().myPlayer.hasValidItem(id))
				viewInfos.Add(new SkinSetView.ViewInfo(id));
			else
			{
				_haveExpiredItem = true;
				viewInfos.Add(new SkinSetView.ViewInfo(id, true));
			}
		}

		_skinSetView.Init(viewInfos);
	}

	public void OnClickUse()
	{
		if (Scene_Game.Get().player.hasBuff((int)BuffSpecialEffectType.CLOSET_IDENTIFIED) == true)
		{
			Scene_Game.Get().ShowCenterLabel(LocalizerUtility.Localized("cant_change_closet_in_identified_state"));
			return;
		}

		// Both paths send the same USE request and close the panel with false; the expired case
		// only waits for the popup's confirm callback.
		if (_haveExpiredItem == false)
		{
			var req = new ClosetRequest();
			req.type = (int) ClosetRequest.ClosetRequestType.USE;
			req.closetID = _tCloset.closetID;
			ClientManager.SendPacket(Packet.Type.C_CLOSET_REQ, req);

			_selectClosetPanel.OnClose(false);
		}
		else
		{
			Popup_TwoBtn.Show(LocalizerUtility.Localized("change_closet_with_expired_item"), delegate
			{
				var req = new ClosetRequest();
				req.type = (int)ClosetRequest.ClosetRequestType.USE;
				req.closetID = _tCloset.closetID;
				ClientManager.SendPacket(Packet.Type.C_CLOSET_REQ, req);

				_selectClosetPanel.OnClose(false);
			});
		}
	}
}
