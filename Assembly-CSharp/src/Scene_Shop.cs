/*
 * Handles a purchase request in the shop scene by choosing a confirmation flow for the item. Buy
 * first checks the player's funds. It then walks an ordered if/else chain of item-id and item-type
 * tests, and the first match wins. Each match either hands off to a dedicated Buy method or shows
 * a popup whose confirm callback calls SendBuyItemRequest. BuySkin, BuyArrowSkin and BuyGacha11
 * build localized messages from item prices and durations and attach one request per popup button.
 * The serialized fields supply the scene's scroll views, cell prefabs and tab managers, and the
 * private string constants are keys passed to LocalizerUtility.Localized.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using lesiam;
using DG.Tweening;

public partial class Scene_Shop : Scene_Base
{
	[SerializeField]
	ScrollRect	_fullScrollRect;
	[SerializeField]
	ScrollRect _tabScrollRect;
	[SerializeField]
	FreeWidthGridLayout _fullRectLayout;
	[SerializeField]
	FreeWidthGridLayout _tabRectLayout;

	[SerializeField]
	RecommendShopCell _recommendShopCellPrefab;
	[SerializeField]
	BannerShopCell _bannerShopCellPrefab;
	[SerializeField]
	DescShopCell _descShopCellPrefab;
	[SerializeField]
	NPCShopCell _npcShopCellPrefab;
	[SerializeField]
	BasicShopCell _basicShopCellPrefab;
	[SerializeField]
	ActionShopCell _actionShopCellPrefab;
	[SerializeField]
	EventShopCell _eventShopCellPrefab;
	[SerializeField]
	FashionShopCell _fashionShopCellPrefab;
	[SerializeField]
	ClosetShopCell _closetShopCellPrefab;
	
	[SerializeField]
	RideShopCell _rideShopCellPrefab;

	[SerializeField]
	Text _noItemInGarage;
	#region Const values
	/// <summary>
	/// Keys passed to LocalizerUtility.Localized to get display text; the localized string, not the
	/// key, is what the popups show and what string.Format fills in.
	/// </summary>
	private const string PET_SET_NICKNAME = "PetSetNickname";
	private const string CHECK_PET_NAME = "CheckPetNameUGUI";
	private const string PET_NOT_EXIST = "PetNotExists";
	private const string NOT_ENOUGH_GAS = "AlertUpgradeNotEnoughGas";
	private const string NOT_ENOUGH_MINERAL = "AlertUpgradeNotEnoughMineral";
	private const string PET_RESET_NICKNAME = "NewPetNameUGUI";
	private const string SELECT_PET_TO_RENAME = "SelectPetToRename";
	private const string CHECK_PET_RENAME = "ReallyThisNewNameUGUI";

	private const string UPGRADE_MAX_LEVEL = "AlertUpgradeDone";
	private const string UPGRADE_EXP = "AlertUpgradeExp";
	private const string UPGRADE_MINERAL = "AlertUpgradeMineral";
	private const string UPGRADE_CRITICAL = "AlertUpgradeCritical";
	private const string UPGRADE_CHAT_MACRO = "AlertUpgradeChattingMacroSlot";
	private const string UPGRADE_CLOSET = "AlertUpgradeClosetSlot";
	private const string NO_LADDER_ID_TO_RESET = "Reset_Ladder_ID_No_Ladder_ID";
	private const string ONLY_RESET_ONCE = "Reset_Ladder_ID_Once";
	private const string RESET_LADDER_ID = "AlertResetLadderID";
	private const string RECOVER_LADDER = "AlertRecoverLadder";
	private const string ALERT_RENAME = "AlertNickName";
	private const string ALERT_RENAME_TITLE = "AlertRenameTitle";
	private const string ALERT_RENAME_BODY = "AlertRenameContent";

	private const string PET_TO_COLOR = "SelectPetToNameColor";
	private const string PET_NAME_COLOR_ALERT = "PetNameColorAlertUGUI";
	private const string CANNOT_BUY_EVENT_MORE = "AlertCannotButEventMore";
	private const string BUY_EVENT = "BuyAlertEventUGUI";
	private const string BUY_EVENT_NOT_ENOUGH_MONEY = "AlertBuyNotEnoughCurrency";

	private const string INFINITE_SKIN = "Infinite";				// 무제한
	private const string DAY = "Day";

	private const string BUY_INFINITE_SKIN_MESSAGE = "BuyAlertInfinite";
	private const string BUY_SKIN_MESSAGE = "BuyAlert2_new";
	private const string BUY = "Buy2";
	private const string BUY_ARROW_SKIN_MESSAGE = "BuyArrowSkinAlertUGUI";
	private const string BUY_GACHA11 = "BuyAlert_Gacha11";
	private const string GACHA11_OPTION_0	= "BuyAlert_Gacha11_Option0";
	private const string GACHA11_OPTION_1	= "BuyAlert_Gacha11_Option1";
	private const string GACHA11_OPTION_1_CONFIRM	= "BuyAlert_Gacha11_Option1_Confirm";	
	private const string BUY_ALERT_GAS = "BuyAlertGas";
	private const string BUY_ALERT_MINERAL = "BuyAlertMineral";
	private const string BUY_ALERT2_GAS = "BuyAlert2_Gas";
	private const string BUY_ALERT2_MINERAL = "BuyAlert2_Mineral";
	private const string BUY_30_DAY = "Buy30Day";
	private const string BUY_120_DAY = "Buy120Day";
	private const string ACTION_BUY_ALERT = "ActionBuyAlert";
	private const string ACTION_BUY_ALERT_WITH_TICKET	= "ActionBuyAlertWithTicket";
	private const string BUY_ALERT_WITH_HALLOWEEN_TICKET	= "BuyAlertWithHalloweenTicket";
	private const string SET_BUY_ALERT = "BuyAlertSet";

	private const string SCENE_SHOP = "Shop";
	private const string BUY_ALERT = "BuyAlert4";
	private const string BUY_ZOMBIE_POTION_ALERT = "BuyZombiePotionAlert";
	private const string BUY_PET_FOOD_ALERT = "BuyPetFoodAlert";
	private const string BUY_MINERAL_BOOST_ALERT = "BuyMineralBoostAlert";
	private const string BUY_EXP_BOOST_ALERT = "BuyExpBoostAlert";

	private const string BUY_ALERT_RIDING = "BuyAlertRiding";

	private const string USE_ITEM_RESULT = "AlertUseItem";
	private const string UNEQUIP_ITEM_RESULT = "AlertUnequipItem";
	private const string BUY_ITEM_RESULT = "AlertBuyItem";
	#endregion
	
	
	private static Scene_Shop _singleton;

	SceneUIType _curUIType = SceneUIType.MAIN_UI;

	[SerializeField]
	GameObject _mainUI;
	[SerializeField]
	ItemListView _itemListView;
	[SerializeField]
	Topbar _topbar;
	[SerializeField]
	TabManager _menuTabManager;
	[SerializeField]
	TabManager _skinTabManager;
	[SerializeField]
	TabManager _decorateTabManager;
	[SerializeField]
	TabManager _clubTabManager;
	[SerializeField]
	TabManager _lockerTabManager;
	[SerializeField]
	GameObject _eventTab;
	[SerializeField]
	Popup_ShopAction _popupShopAction;
	[SerializeField]
	Popup_ShopCloset _popupShopCloset;
	[SerializeField]
	GameObject _decorateMenu;
	[SerializeField]
	GameObject _actionTab;
	[SerializeField]
	GameObject _petTab;
	[SerializeField]
	GameObject _fashionTab;
	[SerializeField]
	GameObject _carportTab;

	int _currentTab = -1;
	Menu _currentMenu = Menu.RECOMMEND;

	/// <summary>
	/// One list per shop category, created empty when the component is constructed, so reading or
	/// clearing them never meets null.
	/// </summary>
	List<ResourceItem>	_recommendItems = new List<ResourceItem>();
	List<ResourceItem>	_humanSkins = new List<ResourceItem>();
	List<ResourceItem>	_zombieSkins = new List<ResourceItem>();
	List<ResourceItem>	_actionSkins = new List<ResourceItem>();
	List<ResourceItem>	_arrowSkins = new List<ResourceItem>();
	List<ResourceItem>	_accs = new List<ResourceItem>();
	List<ResourceItem>	_chatBalloons = new List<ResourceItem>();
	List<ResourceItem>	_nameTags = new List<ResourceItem>();
	List<ResourceItem>	_pets = new List<ResourceItem>();
	List<ResourceItem>	_fashionShows = new List<ResourceItem>();
	List<ResourceItem>	_etcs = new List<ResourceItem>();
	List<ResourceItem>	_eventItems = new List<ResourceItem>();
	List<ResourceItem>	_banners = new List<ResourceItem>();
	List<ResourceItem> _rides = new List<ResourceItem>();

	string _nameToChange = "";


    /// <summary>
    /// Routes a purchase by testing conditions in a fixed order, so reordering the branches changes
    /// which handler an item reaches. The price and priceType arguments are used for the funds
    /// check and some messages, but several handlers (BuySkin, BuyGacha11) ignore them and read the
    /// item's own prices.
    /// </summary>
    public void Buy ( ResourceItem resItem, int price, ResourceItem.PriceType priceType )
    {
        // Leaves without any popup or request when funds are short; any feedback to the player is
        // up to HasEnoughGasOrMineral.
        if ( !HasEnoughGasOrMineral ( price, priceType, resItem ) )
            return;

        // Tested before every other branch, so an item that qualifies for the gacha list always
        // opens the list view, even if it is also a gacha-11 item or has a type handled below.
        if ( Constants.ItemID.ShowGachaListItem ( resItem.id ) )
        {
            SetUIType ( SceneUIType.ITEM_LIST_VIEW );
            this._itemListView.Init ( resItem );
        }
        else if ( resItem.isGacha11 )
        {
            BuyGacha11 ( resItem );
        }
        else if ( resItem.type == ResourceItem.Type.PET )
        {
            BuyPet ( resItem );
        }
        else if ( resItem.id == 5201 )
        {
            BuyPetRename ( resItem );
        }
        else if ( resItem.id == 5202 )
        {
            BuyPetColorBalloon ( resItem );
        }
        else if ( resItem.id == 2001 )
        {
            BuyUpgradeExp ( resItem );
        }
        else if ( resItem.id == 2002 )
        {
            BuyUpgradeMineral ( resItem );
        }
        else if ( resItem.id == 2003 )
        {
            BuyUpgradeCritical ( resItem );
        }
        else if ( resItem.id == 2004 )
        {
            BuyUpgradeChattingMacroSlot ( resItem, price );
        }
        else if ( resItem.id == 2005 )
        {
            BuyUpgradeClosetSlot ( resItem, price );
        }
        else if ( resItem.id == 1011 )
        {
            BuyResetLadderID ( resItem );
        }
        else if ( resItem.id == 1002 )
        {
            BuyRecoverLadder ( resItem );
        }
        else if ( resItem.id == 1017 )
        {
            Rename ();
        }
        else if ( resItem.id == 1007 || resItem.id == 1008 || resItem.id == 1024 || resItem.id == 1004 || resItem.id == 1009 || resItem.id == 1012 )
        {
            string formatText = string.Format ( LocalizerUtility.Localized ( BUY ), price, LocalizerUtility.Localized ( priceType.ToString () ) );

            // Only the confirm callback is given; cancelling sends nothing.
            Popup_TwoBtn.Show ( formatText, () =>
            {
                //  Send
                SendBuyItemRequest ( resItem.id );
            }, null, null, null, null );
        }
        else if ( resItem.id == 1102 )
        {
            BuyZombiePotion ( resItem, price, priceType );
        }
        else if ( resItem.id == 1101 )
        {
            BuyMineralBoost ( resItem, price, priceType );
        }
        else if ( resItem.id == 1100 )
        {
            BuyExpBoost ( resItem, price, priceType );
        }
        else if ( ResourceItem.Type.IsSkin ( (int)resItem.type ) )
        {
            BuySkin ( resItem );
        }
        else if ( resItem.type == ResourceItem.Type.ARROW_SKIN )
        {
            BuyArrowSkin ( resItem, price, priceType );
        }
        else if ( resItem.id == 1035 )
        {
            BuyOlympicAwesomePack ( resItem );
        }
        else if ( resItem.id == 1028 )
        {
            BuyChildrenAwesomePack ( resItem );
        }
        else if ( resItem.type == ResourceItem.Type.ITEM )
        {
            string text = string.Format ( LocalizerUtility.Localized ( BUY ), price, LocalizerUtility.Localized ( priceType.ToString () ) );

            Popup_TwoBtn.Show ( text, () =>
            {
                //  Send
                SendBuyItemRequest ( resItem.id );
            }, null, null, null, null );
        }
        else if ( resItem.type == ResourceItem.Type.ACCESSORY )
        {
            BuyAccessory ( resItem, price );
        }
        else if ( resItem.id == 5200 )
        {
            BuyPetFood ( resItem, price, priceType );
        }
        else if ( resItem.type == ResourceItem.Type.ACTION )
        {
            BuyAction ( resItem, price );
        }
        else if ( resItem.type == ResourceItem.Type.FASHION_SHOW )
        {
            BuyFashionShow ( resItem, price, priceType );
        }
        else if ( resItem.type == ResourceItem.Type.RIDE )
        {
            BuyRide ( resItem, price, priceType );
        }
        else
        {
            BuyItemETC ( resItem, price );
        }
    }
    /// <summary>
    /// Offers up to two purchase options, each with its own price and duration. Option 0 is the
    /// first price and option 1 the second, both read through GetItemPrice, GetItemPriceType and
    /// GetItemDay.
    /// </summary>
    void BuySkin ( ResourceItem resItem )
    {
        // Repeats the skin check so that a direct call with a non-skin item does nothing.
        if ( !ResourceItem.Type.IsSkin ( (int)resItem.type ) )
            return;

        // Free items skip the popup and send the request at once, with 7 as the extra argument.
        if ( IsFreeItem ( resItem ) )
        {
            SendBuyItemRequest ( resItem.id, 7 );
            return;
        }

        int price = GetItemPrice ( resItem, 0, false );
        int price2 = GetItemPrice ( resItem, 1, false );

        ResourceItem.PriceType pt1 = GetItemPriceType ( resItem, 0, false );
        ResourceItem.PriceType pt2 = GetItemPriceType ( resItem, 1, false );
        string priceTypeString1 = pt1.ToString ();
        string priceTypeString2 = pt2.ToString ();

        // A negative first price selects the single-option flow that uses only the second price.
        // For example, price 100 and price2 300 give a three-button popup, while price -1 and
        // price2 300 give a two-button popup quoting 300.
        if ( price >= 0 )
        {
            string itemDay = GetItemDay ( resItem, 0 );
            string itemDay2 = GetItemDay ( resItem, 1 );
            string leftButtonText = itemDay + LocalizerUtility.Localized ( "Day" );
            string middleButtonText = itemDay2 + LocalizerUtility.Localized ( "Day" );

            // Format slots {0} to {5} are day 0, price 0, price type 0, day 1, price 1 and price
            // type 1. The localized message must use them in that order.
            string text = string.Format ( LocalizerUtility.Localized ( BUY_SKIN_MESSAGE ), new object[] { itemDay, price, LocalizerUtility.Localized ( priceTypeString1 ), itemDay2, price2, LocalizerUtility.Localized ( priceTypeString2 ) } );
            // The left button sends the id alone (option 0). The middle button adds
            // SEND_PRICE_TYPE_VALUE to request option 1. The third button has no callback, so it
            // sends nothing.
            Popup_ThreeBtn.Show ( text, () =>
            {
                //  Send
                SendBuyItemRequest ( resItem.id );
            }, () =>
            {
                //  Send
                SendBuyItemRequest ( resItem.id, Constants.Pay.SEND_PRICE_TYPE_VALUE );
            }, null, null, leftButtonText, middleButtonText, null );
        }
        else
        {
            string format = LocalizerUtility.Localized ( BUY_INFINITE_SKIN_MESSAGE );
            // Only the second price and its price type are shown here, because the first option is
            // absent.
            string text = string.Format ( format, price2, LocalizerUtility.Localized ( priceTypeString2 ) );

            // The confirm callback sends the id without the extra argument, even though the
            // message quotes the second price.
            Popup_TwoBtn.Show ( text,
                () =>
                {
                    //  Send
                    SendBuyItemRequest ( resItem.id );
                }, null, null, null, null );
        }
    }

    /// <summary>
    /// Shows a two-button confirmation with the caller's price and price type. A null item, or an
    /// item that is not an arrow skin, leaves without any popup.
    /// </summary>
    void BuyArrowSkin ( ResourceItem resItem, int price, ResourceItem.PriceType priceType )
    {
        if ( resItem == null )
            return;

        if ( resItem.type == ResourceItem.Type.ARROW_SKIN)
        {
            string priceText = LocalizerUtility.Localized ( priceType.ToString () );
            string text = string.Format ( LocalizerUtility.Localized ( BUY_ARROW_SKIN_MESSAGE ), price, priceText );

            Popup_TwoBtn.Show ( text, () =>
            {
                //  Send
                SendBuyItemRequest ( resItem.id );
            }, null, null, null, null );
        }

    }
    /// <summary>
    /// Builds the gacha-11 message from the item's two prices ({0} is option 0, {1} is option 1)
    /// and wires the buttons the same way BuySkin does. The left button sends the plain request,
    /// the middle one adds SEND_PRICE_TYPE_VALUE, and the third sends nothing. Unlike the
    /// arrow-skin handler, there is no null check on resItem.
    /// </summary>
    void BuyGacha11 ( ResourceItem resItem )
    {
        string message = string.Format ( LocalizerUtility.Localized ( BUY_GACHA11 ), GetItemPrice ( resItem, 0, false ), GetItemPrice ( resItem, 1, false ) );
        string leftButtonText = LocalizerUtility.Localized ( GACHA11_OPTION_0 );
        string middleButtonText = LocalizerUtility.Localized ( GACHA11_OPTION_1 );

        Popup_ThreeBtn.Show (message
            , () =>
            {
                SendBuyItemRequest ( resItem.id );
            }
            , () =>
            {
                SendBuyItemRequest ( resItem.id, Constants.Pay.SEND_PRICE_TYPE_VALUE );
            }
            , null
            , null
            , leftButtonText
            , middleButtonText
            , null );
    }
}
