/*
 * Sets up the shop scene, sorts the item catalogue into per-category lists and moves between shop
 * menus and their sub-tabs. Awake sends the player to the init scene if it has not loaded yet;
 * otherwise it wires the tab managers, builds the item lists once and shows or hides feature tabs.
 * Start selects the first menu and can jump to a saved menu/tab pair. Menu and tab clicks store
 * the choice in _currentMenu and _currentTab and then call Refresh, which updates money and items
 * before RefreshUI switches the sub-tab bars and scroll views. Static helpers read prices, price
 * types and discounts from the player's discount list or the item's price lists.
 */
using System;
using lesiam;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Linq;
public partial class Scene_Shop : Scene_Base
{
	private void Awake()
	{
		// When the init scene has not loaded, the method returns right after loading it, so
		// _singleton, the tab managers and the item lists are never set up on that path.
		if (GameManager.Get().isSceneInitLoaded)
		{
			base.Awake();
		}
		else
		{
			SceneManager.LoadScene("Scene_Init");
			return;
		}
		_singleton = this;
		AndroidManager.ShowBannerAd(false);
		if (GameManager.Get().showSnow)
		{
			ShowBackgroundParticle();
		}
		// Tab managers and item lists must be ready here because Start clicks a menu tab and calls
		// Refresh straight away.
		InitTabManagers();
		InitItems();
		_topbar.SetSceneName(LocalizerUtility.Localized("str_rank_rank_mall"));
		PlayBGM("bgm_lobby");
		_decorateMenu.SetActive(GameManager.Get().DecorateShopEnabled);
		_actionTab.SetActive(GameManager.Get().ActionEnabled);
		_petTab.SetActive(GameManager.Get().PetEnabled);
		_fashionTab.SetActive(GameManager.Get().FashionShowEnabled);
		_carportTab.SetActive(GameManager.Get().RideEnabled);
	}
	private void Start()
	{
		_currentMenu = Menu.RECOMMEND;
		// -1 means no sub-tab is selected; RefreshUI sets the same value for the recommend and
		// event menus.
		_currentTab = -1;
		_eventTab.SetActive(GameManager.Get().CurrentEvent > 0);
		_menuTabManager.OnClick(0, true);
		Refresh(true, true);
		// savedShopPos holds a menu index and then a tab index. It is cleared after use, so the
		// jump happens on one visit only.
		if (GameManager.Get().savedShopPos != null)
		{
			MoveToPosition(GameManager.Get().savedShopPos[0], GameManager.Get().savedShopPos[1]);
			GameManager.Get().savedShopPos = null;
		}
	}
	private void InitTabManagers()
	{
		_menuTabManager.Init(OnClickMenu, false);
		_skinTabManager.Init(OnClickTab, false);
		_decorateTabManager.Init(OnClickTab, false);
		_clubTabManager.Init(OnClickTab, false);
		_lockerTabManager.Init(OnClickTab, false);
	}
	private void InitItems()
	{
		// RemoveAll acts on this new list, so the entries in the resource manager's dictionary are
		// left as they are.
		List<ResourceItem> list = ResourceManager.Get().items.Values.ToList();
		if (!GameManager.Get().IsTestServer())
		{
			list.RemoveAll((ResourceItem item) => item.onlyGM);
		}
		_recommendItems = (from item in list
			where item.isNewRecommend || item.isNewRecommendWithOption
			select item).ToList();
		_humanSkins = (from item in list
			where item.type == 101
			select item).ToList();
		_zombieSkins = (from item in list
			where item.type == 100
			select item).ToList();
		_arrowSkins = (from item in list
			where item.type == 103
			select item).ToList();
		// One item can land in several lists. For example, an item with type code 101 and two
		// action IDs appears in both _humanSkins and _actionSkins.
		_actionSkins = (from item in list
			where (item.type == 101 || item.type == 100) && item.actionIDList.Count >= 2
			select item).ToList();
		_accs = (from item in list
			where item.type == 106 && (item.accType == ResourceItem.AccType.WING || item.accType == ResourceItem.AccType.AURA || item.accType == ResourceItem.AccType.RING)
			select item).ToList();
		_nameTags = (from item in list
			where item.type == 106 && item.accType == ResourceItem.AccType.NAME_TAG
			select item).ToList();
		_chatBalloons = (from item in list
			where item.type == 106 && item.accType == ResourceItem.AccType.CHAT_BALLOON
			select item).ToList();
		_pets = (from item in list
			where item.type == 108
			select item).ToList();
		_fashionShows = (from item in list
			where item.type == 116
			select item).ToList();
		_etcs = (from item in list
			where item.type == 107
			select item).ToList();
		_rides = (from item in list
			where item.type == 117
			select item).ToList();
		_eventItems = (from item in list
			where item.GetEventInfo() != null
			select item).ToList();
		// An item counts as a banner if either its type or its uiType passes the banner check.
		_banners = (from item in list
			where ResourceItem.Type.IsBanner(item.type) || ResourceItem.Type.IsBanner((int)item.uiType)
			select item).ToList();
	}
	/// <summary>
	/// The discounted path looks up the item id in the player's discount list and uses CashPrice
	/// when it is positive, otherwise Price; it returns -1 when the id is not found. Without
	/// discounting, an empty priceList falls back to cashPrice or price. Otherwise -1 picks the
	/// first entry, and an index past the end gives -1. Example: with priceList {100, 250}, option
	/// 1 gives 250 and option 2 gives -1.
	/// </summary>
	public static int GetItemPrice(ResourceItem item, int priceOption = -1, bool discounted = false)
	{
		if (discounted)
		{
			List<TItem> discountItems = GameManager.Get().myPlayer.discountItems;
			for (int i = 0; i < discountItems.Count; i++)
			{
				if (discountItems[i].ItemId == item.id)
				{
					return (discountItems[i].CashPrice <= 0) ? discountItems[i].Price : discountItems[i].CashPrice;
				}
			}
			return -1;
		}
		if (item.priceList.Count == 0)
		{
			return (int)((item.cashPrice <= 0) ? item.price : item.cashPrice);
		}
		if (priceOption == -1)
		{
			return (int)item.priceList[0];
		}
		if (priceOption > item.priceList.Count - 1)
		{
			return -1;
		}
		return (int)item.priceList[priceOption];
	}
	/// <summary>
	/// Follows the same branches as GetItemPrice: a positive cash price means Gas, any other match
	/// means Mineral, and the cases where GetItemPrice returns -1 give None. The bounds check here
	/// uses priceTypeList, not priceList.
	/// </summary>
	public static ResourceItem.PriceType GetItemPriceType(ResourceItem item, int priceOption = -1, bool discounted = false)
	{
		if (discounted)
		{
			List<TItem> discountItems = GameManager.Get().myPlayer.discountItems;
			for (int i = 0; i < discountItems.Count; i++)
			{
				if (discountItems[i].ItemId == item.id)
				{
					return (discountItems[i].CashPrice > 0) ? ResourceItem.PriceType.Gas : ResourceItem.PriceType.Mineral;
				}
			}
			return ResourceItem.PriceType.None;
		}
		if (item.priceList.Count == 0)
		{
			if (item.cashPrice > 0)
			{
				return ResourceItem.PriceType.Gas;
			}
			if (item.price > 0)
			{
				return ResourceItem.PriceType.Mineral;
			}
			return ResourceItem.PriceType.None;
		}
		if (priceOption == -1)
		{
			return item.priceTypeList[0];
		}
		if (priceOption > item.priceTypeList.Count - 1)
		{
			return ResourceItem.PriceType.None;
		}
		return item.priceTypeList[priceOption];
	}
	public static bool IsItemDiscounted(ResourceItem item)
	{
		List<TItem> discountItems = GameManager.Get().myPlayer.discountItems;
		for (int i = 0; i < discountItems.Count; i++)
		{
			if (discountItems[i].ItemId == item.id)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// A dayList value of -1 gives the localized "forever" text; 7 gives "7" followed by the
	/// localized day suffix. priceOption must be a valid index into dayList.
	/// </summary>
	private string GetItemDay(ResourceItem item, int priceOption)
	{
		int num = item.dayList[priceOption];
		if (num == -1)
		{
			return LocalizerUtility.Localized("str_common_buy_forever");
		}
		return num.ToString() + LocalizerUtility.Localized("str_common_day");
	}
	/// <summary>
	/// An index that is out of range or points at an inactive tab shows a popup and falls back to
	/// 0. currentTabManager is read only after the menu has switched, so the tab index is checked
	/// against the new menu's tabs.
	/// </summary>
	public void MoveToPosition(int menuIdx, int tabIdx)
	{
		if (menuIdx >= _menuTabManager.tabs.Length || !Utility.IsActive(_menuTabManager.tabs[menuIdx]))
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("str_common_lack_resource"), null, null, null);
			menuIdx = 0;
			tabIdx = 0;
		}
		_currentMenu = (Menu)menuIdx;
		_menuTabManager.OnClick(menuIdx, false);
		if (currentTabManager != null)
		{
			if (tabIdx >= currentTabManager.tabs.Length || !Utility.IsActive(currentTabManager.tabs[tabIdx]))
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized("str_common_lack_resource"), null, null, null);
				tabIdx = 0;
			}
			_currentTab = tabIdx;
			currentTabManager.OnClick(tabIdx, false);
		}
		// initTab is false so the tab chosen above is kept, not reset to the first tab.
		Refresh(false, true);
	}
	public void OnClickMenu(int idx)
	{
		// A repeat click on the current menu does nothing. A new menu refreshes with initTab true,
		// which selects that menu's starting sub-tab.
		if (_currentMenu == (Menu)idx)
		{
			return;
		}
		_currentMenu = (Menu)idx;
		Refresh(true);
	}
	public void OnClickTab(int idx)
	{
		if (_currentTab != idx)
		{
			_currentTab = idx;
			Refresh(false);
		}
	}
	private void RefreshOnHandlePacket()
	{
		// Keeps the current tab and the scroll position after server data changes.
		Refresh(false, false);
	}
	private void Refresh(bool initTab = false, bool initScrollRectPosition = true)
	{
		Utility.SetActive(_noItemInGarage, false);
		_topbar.RefreshMoney();
		RefreshItems(initScrollRectPosition);
		RefreshUI(initTab);
	}
	private void RefreshUI(bool initTab = false)
	{
		// Every sub-tab bar is hidden first, so only the current menu's bar is shown again below.
		Utility.SetActive(_skinTabManager, false);
		Utility.SetActive(_decorateTabManager, false);
		Utility.SetActive(_clubTabManager, false);
		Utility.SetActive(_lockerTabManager, false);
		if (_currentMenu == Menu.RECOMMEND)
		{
			_currentTab = -1;
		}
		else if (_currentMenu == Menu.SKIN)
		{
			Utility.SetActive(_skinTabManager, true);
			if (initTab)
			{
				_skinTabManager.OnClick(0, true);
			}
		}
		else if (_currentMenu == Menu.DECORATE)
		{
			Utility.SetActive(_decorateTabManager, true);
			if (initTab)
			{
				_decorateTabManager.OnClick(0, true);
			}
		}
		else if (_currentMenu == Menu.CLUB)
		{
			Utility.SetActive(_clubTabManager, true);
			if (initTab)
			{
				// The starting club tab is index 4 when rides are enabled and 3 when they are not.
				_clubTabManager.OnClick((!GameManager.Get().RideEnabled) ? 3 : 4, true);
			}
		}
		else if (_currentMenu == Menu.LOCKER)
		{
			Utility.SetActive(_lockerTabManager, true);
			if (initTab)
			{
				_lockerTabManager.OnClick(0, true);
			}
		}
		else if (_currentMenu == Menu.EVENT)
		{
			_currentTab = -1;
		}
		// hasTab decides which of the two scroll views is visible. Exactly one of them is shown.
		Utility.SetActive(_tabScrollRect, hasTab);
		Utility.SetActive(_fullScrollRect, !hasTab);
	}
	public void SetUIType(SceneUIType type)
	{
		_curUIType = type;
		_mainUI.SetActive(type == SceneUIType.MAIN_UI);
		Utility.SetActive(_itemListView, type == SceneUIType.ITEM_LIST_VIEW);
		if (type == SceneUIType.MAIN_UI)
		{
			_topbar.SetSceneName(LocalizerUtility.Localized("str_rank_rank_mall"));
		}
	}
	public override void OnBack()
	{
		// When OnBackBase returns true, the base class has handled the back action.
		if (OnBackBase())
		{
			return;
		}
		// From any other view, back returns to the main shop UI; only from the main UI does back
		// load the lobby.
		if (_curUIType != SceneUIType.MAIN_UI)
		{
			SetUIType(SceneUIType.MAIN_UI);
		}
		else
		{
			AwesomeSceneManager.Get().LoadLobby(false);
		}
	}
	public static bool IsPossessPet(ResourceItem resItem)
	{
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		List<TPet> myPetList = myPlayer.tplayer.petinfo.getPetList();
		for (int i = 0; i < myPetList.Count; i++)
		{
			// Ownership is matched by unitID against the player's pet list, not by item id.
			if (myPetList[i].unitID == resItem.unitID)
			{
				return true;
			}
		}
		return false;
	}
}
