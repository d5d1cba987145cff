/*
 * Handles buy-item result packets while open. On success it updates the player, records the
 * mineral event, refreshes the top bar and confirms; on failure it closes loading and shows the
 * server message.
 */
using UnityEngine;
using lesiam;
using Global;

public class Popup_Mineral : PopupBase, EventListener
{
	private const string BUY_ITEM_RESULT = "AlertBuyItem";

	private const string MINERAL_EVENT_FORMAT = "mineral_event_{0}";

	[SerializeField]
	private MineralCell[] cells;

	/// <summary>
	/// The listener is added on open and removed on close, so packets are handled only while the
	/// popup is shown.
	/// </summary>
	public override void OnPopupOpen()
	{
		ClientManager.Get().AddListener(this);
	}

	public override void OnPopupClose()
	{
		ClientManager.Get().RemoveListener(this);
	}

	public void handleEvent(GameEvent e)
	{
		if (e.type != GameEventType.SOCKET_GOT_PACKET)
		{
			return;
		}
		Packet packet = e.args[0] as Packet;
		if (packet.type != Packet.Type.BUYITEM_RESULT)
		{
			return;
		}
		BuyItemResult extensible = Utility.GetExtensible<BuyItemResult>(packet);
		if (LMPacketResult.isSuccess(extensible.status))
		{
			GameManager.Get().myPlayer.tplayer = extensible.player;
			if (Constants.ItemID.IsMineral(extensible.itemID))
			{
				// The event key is built from the item ID, so item 7 gives "mineral_event_7".
				string text = string.Format("mineral_event_{0}", extensible.itemID);
				// The joined state is read before the event is added to joinedEvents.
				bool joined = GameManager.Get().IsEventJoined(text);
				GameManager.Get().loginResult.joinedEvents.Add(text);
				// Cells refresh only when the charge event flag is set and this mineral's event
				// was not joined before this purchase.
				if (GameManager.Get().loginResult.mineralChargeEvent && !joined)
				{
					for (int i = 0; i < cells.Length; i++)
					{
						MineralCell mineralCell = cells[i];
						mineralCell.Refresh();
					}
				}
			}
			Scene_Base currentScene = GameManager.Get().currentScene;
			if (currentScene != null)
			{
				currentScene.RefreshTopbar();
			}
			AudioController.Play("alert3");
			Popup_OneBtn.Show(LocalizerUtility.Localized("ItemShopUI_BuyItem_Result_1"));
		}
		else
		{
			// Only the failure path closes the loading popup here before showing the server's own
			// message.
			Singleton<PopupManager>.Get().CloseLoading();
			Popup_OneBtn.Show(extensible.message);
		}
	}
}
