/*
 * Handles shop purchases of pet renames, pet name colours and event items, checks prices, and
 * sends incoming server packets to their result handlers. Each purchase method checks conditions
 * locally, then opens a popup whose confirm callback belongs to a small context object
 * (PetRenameContext, PetColorContext, BuyEventItemContext). That object carries the selection
 * forward to the later step. handleEvent acts only on SOCKET_GOT_PACKET events and unpacks each
 * payload into the matching Handle method. HandleBuyItemResult closes the loading popup and then
 * either reports the failure or applies the new player state, plays a sound and refreshes the UI.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ProtoBuf;

public partial class Scene_Shop : Scene_Base
{
	private void BuyPetRename(ResourceItem resItem)
	{
		// Stops before opening pet selection when the player owns no pets, so the selection popup
		// never opens with nothing to pick.
		if (GetPets(GetPlayerData(GameManager.Get().myPlayer.tplayer)).Count == 0) {
			Popup_OneBtn.Show(LocalizerUtility.Localized("no_pet"), null, null, null);
			return;
		}
		Popup_SelectPet.Show(LocalizerUtility.Localized("buy_petName_TitleInfo1"), delegate(lesiam.TPet selected)
		{
			// The context keeps the chosen pet so that the name-entry callback, which runs later,
			// still knows which pet to rename.
			PetRenameContext context = new PetRenameContext();
			context.selected = selected;
			string msg = string.Format(LocalizerUtility.Localized("buy_petName_TitleInfo"), GetPetName(context.selected));
			Popup_Input.Show(msg, new Action<string>(context.OnNameEntered), null, null, null, null);
		});
	}

	private void BuyPetColorBalloon(ResourceItem resItem)
	{
		if (GetPets(GetPlayerData(GameManager.Get().myPlayer.tplayer)).Count == 0) {
			Popup_OneBtn.Show(LocalizerUtility.Localized("pet_color_popp"), null, null, null);
			return;
		}
		Popup_SelectPet.Show(LocalizerUtility.Localized("pet_color_select"), delegate(lesiam.TPet selected)
		{
			// The chosen pet is carried the same way into the colour confirmation callback.
			PetColorContext context = new PetColorContext();
			context.selected = selected;
			string msg = string.Format(LocalizerUtility.Localized("pet_color_popT"), GetPetName(context.selected));
			Popup_TwoBtn.Show(msg, new Action(context.OnColorConfirmed), null, null, null, null);
		});
	}

	public void BuyEventItem(ResourceItem resItem)
	{
		// cl holds the item and this scene for the confirm callbacks, which run after this method
		// has returned.
		BuyEventItemContext cl = new BuyEventItemContext();
		cl.resItem = resItem;
		cl.shop = this;
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		// Returns silently when there is no player, no item, or the item has no event info.
		if (myPlayer == null || cl.resItem == null || cl.resItem.GetEventInfo() == null)
		{
			return;
		}
		ResourceItem.EventInfo eventInfo = cl.resItem.GetEventInfo();
		ResourceItem.PriceType priceType = eventInfo.priceType;
		int amount = eventInfo.amount;
		// amount becomes the remaining purchase allowance. For example, a limit of 3 with useCount
		// 1 leaves 2, and that number appears in the confirmation message.
		lesiam.TEventItem eventItem = myPlayer.GetEventItem(cl.resItem.id, GameManager.Get().CurrentEvent);
		if (eventItem != null)
		{
			amount -= eventItem.useCount;
		}
		bool hasEnough = false;
		bool freeToBuy = false;
		// While the player holds a valid item 5020, items on its freeToBuyList cost nothing, and
		// the balance checks below are skipped.
		if (myPlayer.hasValidItem(5020))
		{
			ResourceItem freePass = ResourceManager.Get().getItemByID(5020);
			if (freePass != null)
			{
				freeToBuy = freePass.freeToBuyList.Contains(cl.resItem.id);
			}
		}
		if (!freeToBuy)
		{
			// For a price type other than these three, hasEnough stays false, so the item goes to
			// the !hasEnough branch, where none of the three popups matches.
			if (priceType == ResourceItem.PriceType.Event)
			{
				lesiam.TItem item = myPlayer.getItem(eventInfo.moneyItemID);
				hasEnough = item != null && GetItemCount(item) >= eventInfo.price;
			}
			else if (priceType == ResourceItem.PriceType.Mineral)
			{
				hasEnough = GetMineral(GetPlayerData(myPlayer.tplayer)) >= eventInfo.price;
			}
			else if (priceType == ResourceItem.PriceType.Gas)
			{
				hasEnough = GetGas(GetPlayerData(myPlayer.tplayer)) >= eventInfo.price;
			}
		}
		// The limit check comes before the free path, so items bought with the pass still count
		// against the per-event limit.
		if (amount < 1)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("limit_purchase_isover"), null, null, null);
			return;
		}
		if (freeToBuy)
		{
			string freeMsg = string.Format(LocalizerUtility.Localized(Module1.pq<string>(2993224260u)), new object[0]);
			Popup_TwoBtn.Show(freeMsg, new Action(cl.OnFreeBuyConfirmed), null, null, null, null);
			return;
		}
		if (!hasEnough)
		{
			if (priceType == ResourceItem.PriceType.Event)
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized(Module1.pp<string>(4177506422u)), null, null, null);
			}
			else if (priceType == ResourceItem.PriceType.Mineral)
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized("not_enough_mineral"), null, null, null);
			}
			else if (priceType == ResourceItem.PriceType.Gas)
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized("not_enough_gas"), null, null, null);
			}
			return;
		}
		string text;
		// With no event name, eventItemType 0 uses the item name as it is; any other type treats
		// the name as a format string filled with eventInfo.days.
		if (string.IsNullOrEmpty(eventInfo.eventName))
		{
			if ((int)eventInfo.eventItemType == 0)
			{
				text = cl.resItem.name;
			}
			else
			{
				text = string.Format(cl.resItem.name, eventInfo.days);
			}
		}
		else
		{
			text = string.Format(LocalizerUtility.Localized(eventInfo.eventName), Module1.pq<string>(2646101476u), Module1.pp<string>(2168823680u));
		}
		string msg = string.Format(LocalizerUtility.Localized("buy_message"), text, amount);
		Popup_TwoBtn.Show(msg, new Action(cl.OnBuyConfirmed), null, null, null, null);
	}

	/// <summary>
	/// The candidate name is stored in _nameToChange before sending, because the reply comes back
	/// later as packet 126.
	/// </summary>
	private void CheckNickname(string nickname)
	{
		this._nameToChange = nickname;
		lesiam.NameCheck obj = new lesiam.NameCheck();
		obj.name = nickname;
		obj.type = 1;
		ClientManager.SendPacket((lesiam.Packet.Type)242, obj);
	}

	/// <summary>
	/// A skin is free when its priceList is empty. Any other item must have both price and
	/// cashPrice at zero, and item 1014 is never free even then.
	/// </summary>
	private bool IsFreeItem(ResourceItem resItem)
	{
		if (resItem == null)
		{
			return false;
		}
		if (ResourceItem.Type.IsSkin((int)resItem.type))
		{
			return resItem.priceList.Count == 0;
		}
		if (resItem.price != 0 || resItem.cashPrice != 0)
		{
			return false;
		}
		return resItem.id != 1014;
	}

	/// <summary>
	/// Item 1017, gacha-list items, and ACTION items while the player holds a valid item 5019 pass
	/// without a balance check. Price types other than Gas and Mineral also return true. The
	/// helpers show the shortage popup themselves, so callers only need the bool.
	/// </summary>
	public bool HasEnoughGasOrMineral(int price, ResourceItem.PriceType priceType, ResourceItem resItem = null)
	{
		if (resItem != null)
		{
			if (resItem.id == 1017 || Constants.ItemID.ShowGachaListItem(resItem.id))
			{
				return true;
			}
			if (resItem.type == ResourceItem.Type.ACTION && GameManager.Get().myPlayer.hasValidItem(5019))
			{
				return true;
			}
		}
		if (priceType == ResourceItem.PriceType.Gas)
		{
			return this.HasEnoughGas(price);
		}
		return priceType != ResourceItem.PriceType.Mineral || this.HasEnoughMineral(price);
	}

	private bool HasEnoughGas(int price)
	{
		if (price > GetGas(GetPlayerData(GameManager.Get().myPlayer.tplayer)))
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("not_enough_gas"), null, null, null);
			return false;
		}
		return true;
	}

	private bool HasEnoughMineral(int price)
	{
		if (price > GetMineral(GetPlayerData(GameManager.Get().myPlayer.tplayer)))
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("not_enough_mineral"), null, null, null);
			return false;
		}
		return true;
	}

	public override void handleEvent(GameEvent e)
	{
		base.handleEvent(e);
		// base.handleEvent runs for every event; only socket packets are handled past this point.
		if (e.type != GameEventType.SOCKET_GOT_PACKET)
		{
			return;
		}
		// Each branch returns after dispatching, so a packet reaches exactly one handler.
		lesiam.Packet packet = e.args[0] as lesiam.Packet;
		lesiam.Packet.Type type = packet.type;
		if (type == (lesiam.Packet.Type)122)
		{
			this.HandleBuyItemResult(Utility.GetExtensible<lesiam.BuyItemResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)126)
		{
			this.HandleNameCheckResult(Utility.GetExtensible<lesiam.NameCheckResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)124)
		{
			this.HandleRenameResult(Utility.GetExtensible<lesiam.RenameResult>(packet));
			return;
		}
		if (type == lesiam.Packet.Type.RIDE_RESULT)
		{
			this.HandleRideResult(Utility.GetExtensible<lesiam.RideResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)151)
		{
			this.HandleUseItemResult(Utility.GetExtensible<lesiam.UseItemResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)155)
		{
			this.HandleUnequipItemResult(Utility.GetExtensible<lesiam.UnequipItemResult>(packet));
			return;
		}
		if (type == lesiam.Packet.Type.PET_RESULT)
		{
			this.HandlePetResult(Utility.GetExtensible<lesiam.PetResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)243)
		{
			this.HandlePetRenameResult(Utility.GetExtensible<lesiam.PetRenameResult>(packet));
			return;
		}
		if (type == (lesiam.Packet.Type)287)
		{
			this.HandlePetNameColorResult(Utility.GetExtensible<lesiam.PetNameColorResult>(packet));
			return;
		}
		if (type == lesiam.Packet.Type.CLOSET_RESULT)
		{
			this.HandleClosetResult(Utility.GetExtensible<lesiam.ClosetResult>(packet));
			return;
		}
		// Packets 303 and 305 are not unpacked here; their handlers take no arguments.
		if (type == (lesiam.Packet.Type)303)
		{
			this.HandleQueryBuyItemResult();
			return;
		}
		if (type == (lesiam.Packet.Type)305)
		{
			this.HandlePlayerUpdated();
		}
	}

	private void HandleBuyItemResult(lesiam.BuyItemResult packet)
	{
		// Mineral and gas purchase results return before the loading popup is closed.
		if (Constants.ItemID.IsMineral(packet.itemID) || Constants.ItemID.IsGas(packet.itemID))
		{
			return;
		}
		Singleton<PopupManager>.Get().CloseLoading();
		if (!LMPacketResult.isSuccess(packet.result))
		{
			// Outside ONESTORE builds, a pending Android in-app purchase awaiting server
			// validation is told that validation failed.
			if (!Constants.ONESTORE && AndroidIAPManager.Get().isWaitingForServerValidation)
			{
				AndroidIAPManager.Get().ServerValidationFailed();
			}
			Popup_OneBtn.Show(packet.message, null, null, null);
			return;
		}
		if (!Constants.ONESTORE && AndroidIAPManager.Get().isWaitingForServerValidation)
		{
			AndroidIAPManager.Get().ServerValidationCompleted(false);
		}
		// Gacha handling runs before tplayer is replaced with the server's copy. The refresh calls
		// come last, so they read the new player data.
		this.HandleGacha(packet);
		GameManager.Get().myPlayer.tplayer = packet.tplayer;
		AudioController.Play("buy");
		this.RefreshOnHandlePacket();
		this.RefreshPopups();
	}
}
