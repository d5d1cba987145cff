/*
 * Handles shop-related server result packets for the shop scene and reflects them in the UI and
 * local player state. Most handlers follow one pattern: close the loading indicator, test the
 * result code with LMPacketResult.isSuccess, and on success call RefreshOnHandlePacket and replace
 * the local player's tplayer with the one the packet carries. On failure they show the server's
 * message. HandleGacha instead picks a reward popup from the packet's contents, and the rename
 * flow spans two packets that share the _nameToChange field.
 */
using System.Collections.Generic;
using UnityEngine;
using lesiam;
using System;

public partial class Scene_Shop : Scene_Base
{
	/// <summary>
	/// Chooses the tab-area layout when the scene has a tab bar, otherwise the full-area layout.
	/// </summary>
	public FreeWidthGridLayout layout
	{
		get
		{
			if (hasTab)
			{
				return _tabRectLayout;
			}
			else
			{
				return _fullRectLayout;
			}
		}
	}

	void HandleGacha(BuyItemResult packet)
	{
		// The first entry's gachaType decides the popup for the whole result list, so mixed types
		// in one packet are all shown by the first entry's popup.
		if (packet.gachaResult != null && packet.gachaResult.Count > 0)
		{
			// Types 1 and 4 share Popup_Gacha and differ only in the prefab opened.
			if (packet.gachaResult[0].gachaType == 1 || packet.gachaResult[0].gachaType == 4)
			{
				PopupManager.Type type = PopupManager.Type.NOT_PREFAB;
				string name = string.Empty;
				Popup_Gacha gacha;

				if (packet.gachaResult[0].gachaType == 1)
				{
					type = PopupManager.Type.Popup_AwesomePack;
					name = "[4_?보상?]";
				}
				else if (packet.gachaResult[0].gachaType == 4)
				{
					type = PopupManager.Type.Popup_Cube;
					name = "[4_?보상?]";
				}

				gacha = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Gacha>(type);

				if (gacha != null)
				{
					List<GainedItems> gainedItemsList = new List<GainedItems>();

					for (int i = 0; i < packet.gachaResult.Count; i++)
					{
						// Each gacha entry becomes its own GainedItems holding one item type and
						// one id, with no price list.
						gainedItemsList.Add(new GainedItems(new List<int> { packet.gachaResult[i].gainItemType }, new List<int> { packet.gachaResult[i].gainTypeId }, null));
					}

					gacha.Initialize(gainedItemsList, name);
				}
			}
			else if (packet.gachaResult[0].gachaType == 2)
			{
				Popup_NameTag popup_nametag = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_NameTag>(PopupManager.Type.Popup_NameTag);
				if (popup_nametag != null)
				{
					// Name tag results show only the first entry, even if more are present.
					popup_nametag.Initialize(new GainedItems(new List<int> { packet.gachaResult[0].gainItemType }, new List<int> { packet.gachaResult[0].gainTypeId }, null));
				}
			}
			else if (packet.gachaResult[0].gachaType == 3)
			{
				Popup_AwesomeBox popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_AwesomeBox>(PopupManager.Type.Popup_AwesomeBox);

				if (popup != null)
				{
					List<GainedItems> gainedItemsList = new List<GainedItems>();

					for (int i = 0; i < packet.gachaResult.Count; i++)
					{
						// Type 3 also passes each entry's price; for example, 5 entries give 5
						// GainedItems, each with single-element type, id and price lists.
						gainedItemsList.Add(new GainedItems(new List<int> { packet.gachaResult[i].gainItemType }, new List<int> { packet.gachaResult[i].gainTypeId }, new List<int> { packet.gachaResult[i].price }));
					}

					popup.Initialize(gainedItemsList);
				}
			}
		}
		else if (packet.tchangeColorBalloon != null)
		{
			Popup_ColorBalloon popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_ColorBalloon>(PopupManager.Type.Popup_ColorBalloon);
			popup.Initialize(packet.tchangeColorBalloon, myPlayer.tplayer.info.colors);
		}
		else if (packet.result != 1035)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("[21714_아이템보상]"));
		}
	}

	void RefreshPopups()
	{
		// The item list is refreshed only while active, and the ShopAction popup only when it is
		// found open.
		if (Utility.IsActive(_itemListView))
		{
			_itemListView.RefreshPossession();
		}

		var popupShopAction = Singleton<PopupManager>.Get().TryGetPopup<Popup_ShopAction>(PopupManager.Type.Popup_ShopAction);
		if (popupShopAction != null)
		{
			popupShopAction.Refresh();
		}
	}

	void HandleUseItemResult(UseItemResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.result))
		{
			RefreshOnHandlePacket();

			AudioController.Play("sfx_item_use");

			GameManager.Get().myPlayer.tplayer = packet.tplayer;

			Popup_OneBtn.Show(LocalizerUtility.Localized("[21715_아이템사용실패]"));
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	void HandleUnequipItemResult(UnequipItemResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.result))
		{
			// A negative userIdx skips the refresh and keeps the current player data, showing only
			// the message.
			if (packet.tplayer.info.userIdx >= 0)
			{
				RefreshOnHandlePacket();

				GameManager.Get().myPlayer.tplayer = packet.tplayer;

				Popup_OneBtn.Show(LocalizerUtility.Localized("[21715_아이템사용실패]"));
			}
			else
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized("[21715_아이템사용실패]"));
			}
		}
		else
		{
			Popup_OneBtn.Show(packet.message);            
		}
	}

	void HandleRenameResult(RenameResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.result))
		{
			RefreshOnHandlePacket();
			GameManager.Get().myPlayer.tplayer = packet.tplayer;

			Popup_OneBtn.Show(LocalizerUtility.Localized("[23273_닉네임변경완료]"));
		}
		else
		{
			Popup_OneBtn.Show(packet.message);

		}
	}

	void HandleNameCheckResult(NameCheckResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.result))
		{
			// The rename is not sent here: the callback given to the two-button popup sends
			// SEND_RENAME with the name stored before the check, then clears it. So _nameToChange
			// must be set before the name-check request and stays set until the callback runs.
			Popup_TwoBtn.Show(packet.message.ToUguiFormat(), () =>
			              {
				Packet.Type type = Packet.Type.SEND_RENAME;
				var sendMessage = new Rename();
				sendMessage.nameToChange = _nameToChange;    
				ClientManager.SendPacket(type, sendMessage);
				_nameToChange = string.Empty;
			});
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
			// Clears the pending name on failure so a later check cannot reuse it.
			_nameToChange = string.Empty;
		}
	}

	void HandlePlayerUpdated()
	{
		RefreshOnHandlePacket();
	}

	void HandleQueryBuyItemResult()
	{
		RefreshOnHandlePacket();
	}

	void HandlePetResult(PetResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();
		if (LMPacketResult.isSuccess(packet.result))
		{
			RefreshOnHandlePacket();
			// A null tplayer leaves the current player data unchanged.
			if (packet.tplayer != null)
				GameManager.Get().myPlayer.tplayer = packet.tplayer;
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	void HandlePetRenameResult(PetRenameResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();

		if (LMPacketResult.isSuccess(packet.result))
		{
			RefreshOnHandlePacket();
			if (packet.tplayer != null)
				GameManager.Get().myPlayer.tplayer = packet.tplayer;
			Popup_OneBtn.Show(LocalizerUtility.Localized("[23273_닉네임변경완료]"));
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	void HandlePetNameColorResult(PetNameColorResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();

		if (LMPacketResult.isSuccess(packet.result))
		{
			RefreshOnHandlePacket();

			int pickedPetID = packet.petId;
			// Reads the pet list from myPlayer before tplayer is replaced below, so the colour
			// comes from the player data held before this packet.
			List<TPet> pets = myPlayer.tplayer.petinfo.getPetList();
			string petColorCode = null;

			for (int count = 0; count < pets.Count; count++)
			{
				TPet pet = pets[count];
				if (pet.petId == pickedPetID)
				{
					// Stops at the first pet with a matching id; if none matches, the colour code
					// stays null.
					petColorCode = pet.colorCode;
					break;
				}
			}

			Popup_ColorBalloon popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_ColorBalloon>(PopupManager.Type.Popup_ColorBalloon_Pet);

			AudioController.Play("sfx_item_use");

			popup.Initialize(new TNickColor() { iid = packet.iid, bname = packet.bname }, petColorCode);


			if (packet.tplayer != null)
				GameManager.Get().myPlayer.tplayer = packet.tplayer;
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	void HandleClosetResult(ClosetResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();

		if (LMPacketResult.isSuccess(packet.result))
		{
			// The closet popup is refreshed only if it is currently open.
			var popup = Singleton<PopupManager>.Get().TryGetPopup<Popup_ShopCloset>(PopupManager.Type.Popup_ShopCloset);
			if (popup != null)
			{
				popup.Refresh();
			}

			RefreshOnHandlePacket();
			if (packet.tplayer != null)
				GameManager.Get().myPlayer.tplayer = packet.tplayer;
			// packettype 2 shows the message, and 3 closes the closet popup first. Other types
			// show nothing.
			if (packet.packettype == 2)
			{
				Popup_OneBtn.Show(packet.message);
			}
			else if (packet.packettype == 3)
			{
				popup.Close();

				Popup_OneBtn.Show(packet.message);
			}
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}

	void HandleRideResult(RideResult packet)
	{
		Singleton<PopupManager>.Get().CloseLoading();

		if (LMPacketResult.isSuccess(packet.result))
		{
			// Unlike most handlers here, the player data is replaced before RefreshOnHandlePacket
			// runs.
			if (packet.tplayer != null)
				GameManager.Get().myPlayer.tplayer = packet.tplayer;

			RefreshOnHandlePacket();
		}
		else
		{
			Popup_OneBtn.Show(packet.message);
		}
	}
}
