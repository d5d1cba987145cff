/*
 * Button behaviour for buyable shop items. Refresh gets a price from GetPriceInfo, then shows
 * either a buy button with the price to be charged or a free receive button. The price and
 * currency to be charged are kept in fields, so OnClickButton gives the shop scene's Buy the
 * values the last Refresh showed; Refresh has to run before a click. GetPriceInfo is static and
 * reads the current player from GameManager, because upgrade items are priced by that player's
 * current upgrade level.
 */
using lesiam;
using UnityEngine;

public class PurchasableBehaviour : ShopBehaviour
{
	private const string BUY = "Buy";

	private const string EVENT = "Event";

	private const string BUY_ALERT = "BuyAlert4";

	private const string SEE_DETAIL = "SeeDetail";

	private int _price;

	private ResourceItem.PriceType _priceType;

	protected bool isBuyable
	{
		get
		{
			return resItem.buyable;
		}
	}

	/// <summary>
	/// Price of the next critical upgrade at the player's current critical bonus level. The Exp and
	/// Mineral properties below follow the same pattern, and each is paired with a currency
	/// property.
	/// </summary>
	private int upgradeCriticalPrice
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Critical, myPlayer.tplayer.@private.criticalBonusLevel);
		}
	}

	private ResourceItem.PriceType upgradeCriticalPriceType
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Critical);
		}
	}

	private int upgradeExpPrice
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Exp, myPlayer.tplayer.@private.expBonusLevel);
		}
	}

	private ResourceItem.PriceType upgradeExpPriceType
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Exp);
		}
	}

	private int upgradeMineralPrice
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Gold, myPlayer.tplayer.@private.mineralBonusLevel);
		}
	}

	private ResourceItem.PriceType upgradeMineralPriceType
	{
		get
		{
			return ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Gold);
		}
	}

	public override void OnClickButton()
	{
		// These values come from the last RefreshPurchasable call. They start at 0 and None, and
		// RefreshFreeItem does not change them.
		_shopCell.scene.Buy(resItem, _price, _priceType);
	}

	public override void Refresh()
	{
		base.Refresh();
		int price = 0;
		int discountedPrice = 0;
		ResourceItem.PriceType priceType = ResourceItem.PriceType.None;
		ResourceItem.PriceType discountedPriceType = ResourceItem.PriceType.None;
		GetPriceInfo(resItem, out price, out discountedPrice, out priceType, out discountedPriceType);
		// GetPriceInfo leaves price at -1 when no branch finds a price, so both -1 and 0 lead to
		// the free receive button.
		if (price > 0)
		{
			RefreshPurchasable(price, priceType, discountedPrice, discountedPriceType);
		}
		else
		{
			RefreshFreeItem();
		}
	}

	/// <summary>
	/// All four outputs start at -1 and None, so a caller can tell that no price was found. Only
	/// the first matching branch sets values: the fixed upgrade ids first, then a positive mineral
	/// price, then the price list, then a positive cash price.
	/// </summary>
	public static void GetPriceInfo(ResourceItem resItem, out int price, out int discountedPrice, out ResourceItem.PriceType priceType, out ResourceItem.PriceType discountedPriceType)
	{
		price = -1;
		priceType = ResourceItem.PriceType.None;
		discountedPrice = -1;
		discountedPriceType = ResourceItem.PriceType.None;
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		// Ids 2001 to 2005 take their price from the upgrade table at the player's current level
		// for that upgrade, and they get no discount.
		if (resItem.id == 2005)
		{
			price = ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.ChatMacro, myPlayer.tplayer.@private.chatMacroSlotLevel);
			priceType = ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.ChatMacro);
		}
		else if (resItem.id == 2002)
		{
			price = ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Critical, myPlayer.tplayer.@private.criticalBonusLevel);
			priceType = ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Critical);
		}
		else if (resItem.id == 2003)
		{
			price = ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Gold, myPlayer.tplayer.@private.mineralBonusLevel);
			priceType = ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Gold);
		}
		else if (resItem.id == 2001)
		{
			price = ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Exp, myPlayer.tplayer.@private.expBonusLevel);
			priceType = ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Exp);
		}
		else if (resItem.id == 2004)
		{
			price = ResourceManager.Get().upgradeInfoes.GetPrice(ResourceUpgradeInfo.UpgradeType.Closet, myPlayer.tplayer.@private.closetSlotLevel);
			priceType = ResourceManager.Get().upgradeInfoes.GetPriceType(ResourceUpgradeInfo.UpgradeType.Closet);
			discountedPrice = -1;
			discountedPriceType = ResourceItem.PriceType.None;
		}
		else if (resItem.price > 0)
		{
			price = (int)resItem.price;
			priceType = ResourceItem.PriceType.Mineral;
			discountedPrice = Scene_Shop.GetItemPrice(resItem, -1, discounted: true);
			discountedPriceType = ((priceType != Scene_Shop.GetItemPriceType(resItem, -1, discounted: true)) ? Scene_Shop.GetItemPriceType(resItem, -1, discounted: true) : ResourceItem.PriceType.None);
		}
		else if (resItem.priceList.Count != 0)
		{
			int itemPrice = Scene_Shop.GetItemPrice(resItem, 0);
			ResourceItem.PriceType itemPriceType = Scene_Shop.GetItemPriceType(resItem, 0);
			ResourceItem.PriceType itemPriceType2 = Scene_Shop.GetItemPriceType(resItem, -1, discounted: true);
			if (itemPrice >= 0)
			{
				price = itemPrice;
				priceType = itemPriceType;
				discountedPrice = Scene_Shop.GetItemPrice(resItem, -1, discounted: true);
				discountedPriceType = ((priceType != itemPriceType2) ? itemPriceType2 : ResourceItem.PriceType.None);
			}
			else
			{
				int itemPrice2 = Scene_Shop.GetItemPrice(resItem, 1);
				ResourceItem.PriceType itemPriceType3 = Scene_Shop.GetItemPriceType(resItem, 1);
				if (itemPrice2 >= 0)
				{
					price = itemPrice2;
					priceType = itemPriceType3;
					discountedPrice = Scene_Shop.GetItemPrice(resItem, -1, discounted: true);
					discountedPriceType = ((priceType != itemPriceType2) ? itemPriceType2 : ResourceItem.PriceType.None);
				}
			}
		}
		else if (resItem.cashPrice > 0)
		{
			price = (int)resItem.cashPrice;
			priceType = ResourceItem.PriceType.Gas;
			discountedPrice = Scene_Shop.GetItemPrice(resItem, -1, discounted: true);
			discountedPriceType = ((priceType != Scene_Shop.GetItemPriceType(resItem, -1, discounted: true)) ? Scene_Shop.GetItemPriceType(resItem, -1, discounted: true) : ResourceItem.PriceType.None);
		}
	}

	private void RefreshPurchasable(int price, ResourceItem.PriceType priceType, int discountedPrice = -1, ResourceItem.PriceType discountedPriceType = ResourceItem.PriceType.None)
	{
		bool flag = false;
		// Items that Constants.ItemID.ShowGachaListItem accepts get the gacha-list label instead
		// of the buy label.
		SetBtnText(LocalizerUtility.Localized((string)((!Constants.ItemID.ShowGachaListItem(resItem.id)) ? StringFile.Popup_GameShopBuyBtnText : StringFile.Popup_GameShopView_gachaListBtnText)));
		if (_shopCell is BasicShopCell)
		{
			// Only a BasicShopCell hides its description here.
			SetDesc(vis: false, string.Empty);
		}
		SetRedBg();
		// A discount counts when discountedPrice is zero or more. Example: with price 500 and
		// discountedPrice 400, the button charges 400 in discountedPriceType and shows 500 as the
		// original price. With discountedPrice -1, it charges 500 in priceType and hides the
		// original price.
		flag = discountedPrice >= 0;
		_price = (flag ? discountedPrice : price);
		_priceType = ((!flag) ? priceType : discountedPriceType);
		SetPrice(true, _price, _priceType);
		SetOriginalPrice(flag, price);
		RefreshLevelLimit();
		RefreshTag();
		SetRedBg();
		RefreshLevelLimit();
		RefreshTag();
	}

	/// <summary>
	/// Shows the receive label and turns off the price display.
	/// </summary>
	private void RefreshFreeItem()
	{
		SetBtnText(LocalizerUtility.Localized((string)StringFile.Popup_GameShopReceiveBtnText));
		SetRedBg();
		SetPrice(false, 0, ResourceItem.PriceType.None);
	}
}
