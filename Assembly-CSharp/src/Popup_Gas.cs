/*
 * Runs the purchase and gifting of gas items. BuyCash or GiftItem stores the chosen item, clears
 * the other one, and sends a CASH_LIMIT packet to the server. While the popup is open, handleEvent
 * receives the server's reply and starts the store purchase; a completed purchase forwards its
 * signed receipt to the scene as a buy or gift request. The final BUY_ITEM_RESULT or
 * GIFT_ITEM_RESULT closes the loading indicator, refreshes the cells during a gas event, and
 * reports the outcome of store validation. At every step, whichever of _itemToBuy and _itemToGift
 * is non-null decides the branch.
 */
using System;
using lesiam;
using UnityEngine;

public class Popup_Gas : PopupBase, EventListener
{
	private const string UNKNOWN_ERROR = "UnknownError";

	private const string BUYING = "Buying";

	private const string BUYRESULT = "AlertBuyItem";

	private const string GIFTRESULT = "AlertGiftItem";

	[SerializeField]
	private GasCell[] cells;

	[SerializeField]
	private Popup_GasDeliveryConfirm _gasDeliveryConfirmPanel;

	private ResourceItem _itemToBuy;

	private ResourceItem _itemToGift;

	/// <summary>
	/// Set to -1 by BuyCash and to the chosen recipient by GiftItem; it is read only on the gift
	/// path.
	/// </summary>
	private int _giftTarget;

	public ResourceItem itemToBuy
	{
		get
		{
			return _itemToBuy;
		}
	}

	public ResourceItem itemToGift
	{
		get
		{
			return _itemToGift;
		}
	}

	public int giftTarget
	{
		get
		{
			return _giftTarget;
		}
	}

	public Scene_Base scene
	{
		get
		{
			return GameManager.Get().currentScene;
		}
	}

	/// <summary>
	/// Each cell gets its index in the serialized array, so the order in the inspector fixes the
	/// numbering.
	/// </summary>
	private void Start()
	{
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].Initialize(i);
		}
	}

	/// <summary>
	/// Events are received only between open and close, so replies that arrive while the popup is
	/// closed go unhandled here.
	/// </summary>
	public override void OnPopupOpen()
	{
		GameManager.Get().addListener(this);
		ClientManager.Get().AddListener(this);
	}

	public override void OnPopupClose()
	{
		GameManager.Get().removeListener(this);
		ClientManager.Get().RemoveListener(this);
	}

	public void BuyCash(int itemID)
	{
		ResourceItem itemByID = ResourceManager.Get().getItemByID(itemID);
		if (itemByID == null)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("Abnormal Service. Please Try Again"));
			return;
		}
		_itemToBuy = itemByID;
		_itemToGift = null;
		_giftTarget = -1;
		// The store purchase is not requested yet; it waits for CASH_LIMIT_RESULT to arrive in
		// handleEvent.
		CheckCashLimit(false);
	}

	/// <summary>
	/// Reads the item chosen by the flag without a null check, so callers must set that field
	/// first, as BuyCash and GiftItem do.
	/// </summary>
	private void CheckCashLimit(bool isGift)
	{
		ResourceItem resourceItem = null;
		resourceItem = ((!isGift) ? _itemToBuy : _itemToGift);
		Packet.Type type = Packet.Type.CASH_LIMIT;
		CashLimit cashLimit = new CashLimit();
		cashLimit.dataID = resourceItem.id;
		cashLimit.isGift = isGift;
		ClientManager.SendPacket(type, cashLimit);
	}

	/// <summary>
	/// Constants.ONESTORE chooses which store's product ID is sent.
	/// </summary>
	private void RequestBuyItem()
	{
		if (Constants.ONESTORE)
		{
			AndroidManager.requestPurchase(_itemToBuy.onestoreItemID);
		}
		else
		{
			AndroidManager.requestPurchase(_itemToBuy.googleItemID);
		}
	}

	public void GiftItem(int itemID, int target)
	{
		ResourceItem itemByID = ResourceManager.Get().getItemByID(itemID);
		if (itemByID == null)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("Abnormal Delivery Service. Please Try Again"));
			return;
		}
		_itemToGift = itemByID;
		_itemToBuy = null;
		_giftTarget = target;
		CheckCashLimit(true);
	}

	private void RequestGiftItem()
	{
		if (Constants.ONESTORE)
		{
			AndroidManager.requestPurchase(_itemToGift.onestoreItemID);
		}
		else
		{
			AndroidManager.requestPurchase(_itemToGift.googleItemID);
		}
	}

	/// <summary>
	/// Buy is checked before gift, but because each entry point nulls the other field, only one of
	/// them is ever set.
	/// </summary>
	public void OnCashLimitResult()
	{
		if (_itemToBuy != null)
		{
			RequestBuyItem();
		}
		else if (_itemToGift != null)
		{
			RequestGiftItem();
		}
	}

	/// <summary>
	/// The first two event arguments are passed on as the signed data and the signature.
	/// </summary>
	public void OnPurchaseComplete(GameEvent e)
	{
		if (_itemToBuy != null)
		{
			scene.SendBuyItemRequest(_itemToBuy.id, -1, null, e.args[0] as string, e.args[1] as string, -1);
			GameManager.Get().TapjoyTrackPurchase(_itemToBuy);
		}
		else if (_itemToGift != null)
		{
			SendGiftItem(e.args[0] as string, e.args[1] as string, _giftTarget);
			GameManager.Get().TapjoyTrackPurchase(_itemToGift);
		}
	}

	private void SendGiftItem(string signedData, string signature, int target)
	{
		Popup_Loading.Show(LocalizerUtility.Localized("AlertGiftItem"));
		scene.SendGiftItem(_itemToGift.id, target, signedData, signature);
	}

	/// <summary>
	/// Packet types other than the three result types are ignored.
	/// </summary>
	public void handleEvent(GameEvent e)
	{
		if (e.type == GameEventType.SOCKET_GOT_PACKET)
		{
			Packet packet = e.args[0] as Packet;
			switch (packet.type)
			{
			case Packet.Type.CASH_LIMIT_RESULT:
			{
				CashLimitResult extensible = Utility.GetExtensible<CashLimitResult>(packet);
				HandleCashLimitResult(extensible);
				break;
			}
			case Packet.Type.BUY_ITEM_RESULT:
			{
				BuyItemResult extensible2 = Utility.GetExtensible<BuyItemResult>(packet);
				HandleBuyItemResult(extensible2);
				break;
			}
			case Packet.Type.GIFT_ITEM_RESULT:
			{
				GiftItemResult extensible3 = Utility.GetExtensible<GiftItemResult>(packet);
				HandleGiftItemResult(extensible3);
				break;
			}
			}
		}
		else if (e.type == GameEventType.PURCHASE_COMPLETED)
		{
			OnPurchaseComplete(e);
		}
		else if (e.type == GameEventType.PURCHASE_FAILED || e.type == GameEventType.PURCHASE_CANCELLED)
		{
			Singleton<PopupManager>.Get().CloseLoading();
		}
	}

	private void HandleCashLimitResult(CashLimitResult packet)
	{
		// The loading indicator is closed before the status check, so it disappears on both
		// success and failure.
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.status))
		{
			OnCashLimitResult();
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	private void HandleGiftItemResult(GiftItemResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.status))
		{
			// While a gas event is active, that item's event value is cleared and every cell is
			// redrawn.
			if (GameManager.Get().GasEvent > 0)
			{
				GameManager.Get().ClearGasEventValue(packet.itemID);
				for (int i = 0; i < cells.Length; i++)
				{
					GasCell gasCell = cells[i];
					gasCell.Refresh();
				}
			}
			Popup_OneBtn.Show(LocalizerUtility.Localized("Successfully Requested For Gifts"));
			// On the ONESTORE build the purchase stack is consumed on both success and failure; on
			// other builds success completes validation with true.
			if (Constants.ONESTORE)
			{
				GameManager.Get().ConsumeOnestoreCashPurchaseStack();
			}
			else
			{
				AndroidIAPManager.Get().ServerValidationCompleted(true);
			}
		}
		else
		{
			if (Constants.ONESTORE)
			{
				GameManager.Get().ConsumeOnestoreCashPurchaseStack();
			}
			else
			{
				AndroidIAPManager.Get().ServerValidationFailed();
			}
			Popup_OneBtn.Show(packet.message);
		}
	}

	private void HandleBuyItemResult(BuyItemResult packet)
	{
		// Results for items that are not gas are skipped entirely, including the closing of the
		// loading indicator.
		if (Constants.ItemID.IsGas(packet.itemID))
		{
			Singleton<PopupManager>.Get().CloseLoading();
			if (LMPacketResult.isSuccess(packet.status))
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized("Purchase Completed"));
				if (GameManager.Get().GasEvent > 0)
				{
					GameManager.Get().ClearGasEventValue(packet.itemID);
					for (int i = 0; i < cells.Length; i++)
					{
						GasCell gasCell = cells[i];
						gasCell.Refresh();
					}
				}
				if (packet.itemID == 3203)
				{
					AndroidManager.ShowBannerAd(GameManager.Get().hasRemoveADItem);
				}
				// Validation is reported only when the store manager is waiting for it; this path
				// passes false, while the gift path passes true.
				if (!Constants.ONESTORE && AndroidIAPManager.Get().isWaitingForServerValidation)
				{
					AndroidIAPManager.Get().ServerValidationCompleted(false);
				}
				// The player data from the packet replaces the local copy before the top bar is
				// redrawn, so the new balances appear.
				GameManager.Get().myPlayer.tplayer = packet.player;
				Scene_Base currentScene = GameManager.Get().currentScene;
				if (currentScene != null)
				{
					currentScene.RefreshTopbar();
				}
				AudioController.Play("lvup_04");
			}
			else
			{
				if (!Constants.ONESTORE && AndroidIAPManager.Get().isWaitingForServerValidation)
				{
					AndroidIAPManager.Get().ServerValidationFailed();
				}
				Popup_OneBtn.Show(packet.message);
			}
		}
	}

	/// <summary>
	/// The confirm panel keeps this popup so that its OK button can call BuyCash.
	/// </summary>
	public void ShowGasDeliveryConfirm(int itemId)
	{
		_gasDeliveryConfirmPanel.Init(itemId, this);
		Utility.SetActive(_gasDeliveryConfirmPanel, true);
	}
}
