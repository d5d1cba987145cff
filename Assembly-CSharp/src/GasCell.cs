/*
 * Shows one gas shop entry, chosen by an index into Constants.ItemID.GAS_ITEMS, with its amount,
 * its description and an optional per-nation event icon. Initialize must run first, because it
 * sets the resourceId and _resItem that every other method reads. OnClickBuy routes by item id:
 * 3203 opens a delivery confirm only when it is not already held, 3202 asks for confirmation
 * before BuyCash, and any other id buys directly. OnClickGift checks CanGiftCash, opens a user
 * chooser, and then confirms before calling GiftItem.
 */
using UnityEngine;
using UnityEngine.UI;

using lesiam;
using Global;

public class GasCell : MonoBehaviour
{
	private const string ONLY_ONE_GAS_DELIVERY = "OnlyOneGasDelivery";
	private const string GAS_DELIVERY = "BuyGasDeliveryUGUI";
	
	private const string CANNOT_GIFT_NOW = "FriendsClans_CannotGiftNow";
	private const string CHECK_USER = "FriendsClans_CheckUser";
	
	private const string CHECK_USER_FORMAT = "{0}\n\n{1}";
	
	private const string SPRITE_PATH = "Global/{0}/ETC/{1}";
	
	private const string FILE_NAME = "gas_{0}_event_icon_{1}.png";
	
	[SerializeField] private Text _gasText;
	[SerializeField] private Text _desc;
	
	[SerializeField] private GameObject _giftBtn;
	
	[SerializeField] private Popup_Gas _popup;
	
	[SerializeField] private Image _event;
	
	[SerializeField] private PlatformLabel _platformLabel;
	
	private int resourceId;
	
	private ResourceItem _resItem;
	
	public MyPlayer myPlayer
	{
		get { return GameManager.Get ().myPlayer; }
	}
	
	public void Initialize(int idx)
	{
		// The index must fall within GAS_ITEMS. The platform label gets the id even if the item
		// lookup later fails.
		resourceId = Constants.ItemID.GAS_ITEMS[idx];
		
		_platformLabel.id = resourceId;
		
		_resItem = ResourceManager.Get().getItemByID(resourceId);
		
		if (_resItem == null)
		{
			return;
		}
		
		Refresh();
	}
	
	public void Refresh()
	{
		if (_resItem == null)
		{
			return;
		}
		
		// param1 is truncated to an int and shown as the amount. A nonzero param2 replaces that
		// amount with the localized plus text.
		int width = (int)_resItem.param1;
		
		bool showEvent = ((int)_resItem.param2 != 0);
		
		string gasValue = width.ToString();
		
		if (showEvent)
		{
			gasValue = LocalizerUtility.Localized(STRING_CONTROL.PLUS_X_STRING);
		}
		
		_gasText.text = gasValue;
		
		_desc.text = _resItem.desc;
		
		// The icon is hidden first so that it stays hidden on every early return below.
		Utility.SetActive(_event, false);
		
		if (GameManager.Get().GasEvent <= 0)
		{
			return;
		}
		
		// 이벤트 아이콘을 동적으로 불러준다.
		int gasEvent = GameManager.Get().GetGasEventValue(resourceId);
		
		// The icon appears only when the global event value equals this item's event value.
		if (GameManager.Get().GasEvent != gasEvent)
		{
			return;
		}
		
		// For example, resourceId 3202 with event 2 gives the file name gas_3202_event_icon_2.png
		// under Global/<nation>/ETC/.
		string iconName = string.Format(SPRITE_PATH, Global.GlobalManager.Get().NationShortName(), string.Format(FILE_NAME, resourceId, gasEvent));
		
		Sprite desiredSprite = Utility.LoadResource(iconName , typeof(Sprite), true) as Sprite;
		
		_event.sprite = desiredSprite;
		
		_event.SetNativeSize();
		
		// SetNativeSize runs first, and the size is then forced to 66 by 76 whenever a
		// RectTransform is found.
		RectTransform rect = _event.GetComponent(typeof(RectTransform)) as RectTransform;
		
		if (rect != null)
		{
			rect.sizeDelta = new Vector2(66f, 76f);
		}
		
		// 이벤트를 보여줄 경우
		Utility.SetActive(_event, true);
	}
	
	public void OnClickBuy()
	{
		if (resourceId == 3203)
		{
			if (!myPlayer.hasValidItem(3203))
			{
				_popup.ShowGasDeliveryConfirm(resourceId);
			}
			else
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized(STRING_CONTROL.ONLY_ONE_DELIVERY_STRING), null, null);
			}
			
			return;
		}
		
		// This confirmation text is used only by the 3202 branch.
		string removeString = Utility.ToUguiFormat(LocalizerUtility.Localized(STRING_CONTROL.POSSIBLE_REQUEST_GIFT_STRING));
		
		if (resourceId == 3202)
		{
			if (myPlayer.hasValidItem(3202))
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized(STRING_CONTROL.CANNOT_REQ_BUY), null, null);
				return;
			}
			
			// BuyCash runs only if the user accepts the two-button popup.
			Popup_TwoBtn.Show(removeString, delegate { _popup.BuyCash(resourceId); }, null, null);
		}
		else
		{
			_popup.BuyCash(resourceId);
		}
	}

	public void OnClickGift()
	{
		if (GameManager.Get().CanGiftCash == false)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized(STRING_CONTROL.CANT_GIFT_ITEM), null, null);
			return;
		}
		
		Popup_ChooseUser popup = PopupManager.Get().OpenFromPrefab<Popup_ChooseUser>(PopupManager.Type.Popup_ChooseUser);
		
		popup.Initialize(Popup_ChooseUser.Type.GIFT, OnSelectUserToGift, _resItem);
	}
	
	private void OnSelectUserToGift(TPlayer tPlayer)
	{
		// The message is the selected user's level and nickname, a blank line, and then the
		// localized request text.
		string removeString = string.Format(CHECK_USER_FORMAT, Utility.UserLevelAndNick(tPlayer.@public), LocalizerUtility.Localized(STRING_CONTROL.REQUEST_CASH_STRING));
		
		Popup_TwoBtn.Show( removeString, delegate { _popup.GiftItem(_resItem.id, (int)tPlayer.id); } );
	}
}
