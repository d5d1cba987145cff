/*
 * Shows a list of box-opening results one at a time, each filling up to three item slots, and then
 * offers to buy or subscribe for more. Initialize stores the list and shows the first result. The
 * Next button shows each later result. Results are removed from the front of the list as they are
 * shown, so the Next and End buttons follow how many remain. Both buy actions confirm through a
 * two-button alert and check currency. They then close the popup, show loading and send a purchase
 * request.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Popup_AwesomeBox : PopupBase
{
	private const string DOWN = "down";

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private GameSprite[] _sprite;

	[SerializeField]
	private Text[] _name;

	[SerializeField]
	private GameObject[] _highTierItemFx;

	[SerializeField]
	private GameObject _btns_Next;

	[SerializeField]
	private GameObject _btns_End;

	/// <summary>
	/// Results still to be shown, held by reference and consumed from the front.
	/// </summary>
	private List<GainedItems> _results;

	private const string INFINITE = "Infinite";

	private const string DAY = "Day";

	private const string COUNT = "Count";

	private const string NEXT = "NEXT";

	private const string INFINITE_FORMAT = "{0} ({1})";

	private const string DAY_FORMAT = "{0} ({1}{2})";

	private const string COUNT_FORMAT = "{0} {1}{2}";

	private const string MINERAL_FORMAT = "{0} {1}";

	private static readonly Vector2 TWO = new Vector2(2f, 2f);

	public void Initialize(List<GainedItems> results)
	{
		_results = results;
		Consume(true);
	}

	/// <summary>
	/// Returns false, leaving the display untouched, when nothing is left. Only later results, not
	/// the first, fire the "down" animator trigger.
	/// </summary>
	private bool Consume(bool first)
	{
		if (_results.Count == 0)
		{
			return false;
		}
		if (!first)
		{
			_animator.SetTrigger("down");
		}
		GainedItems result = _results[0];
		// Removing before Refresh lets Refresh read the remaining count. With two results, showing
		// the first leaves one, so Next is shown; showing the second leaves zero, so End is shown.
		_results.RemoveAt(0);
		Refresh(result);
		return true;
	}

	private void Refresh(GainedItems result)
	{
		// A result's entries (each box result holds one) fill the three display slots in order.
		for (int i = 0; i < 3 && i < result.itemIDs.Count; i++)
		{
			ResourceItem item = ResourceManager.Get().getItemByID(result.itemIDs[i]);
			_sprite[i].resourceSprite = item.sprite;
			_sprite[i].actionName = "base_down";
			_sprite[i].Play(-1);
			_sprite[i].MakePixelPerfect();
			_sprite[i].SetFixedScale(true, TWO);
			// Item 1053 puts the amount before the name. Countable items show a localized count,
			// and other items show either Infinite or a day duration taken from dayCounts.
			if (result.itemIDs[i] == 1053)
			{
				_name[i].text = string.Format("{0} {1}", result.dayCounts[i], item.name);
			}
			else if (item.countable)
			{
				_name[i].text = string.Format("{0} ({1}{2})", item.name, result.dayCounts[i], LocalizerUtility.Localized("Count"));
			}
			else if (Utility.IsInfiniteInDays(result.dayCounts[i]))
			{
				_name[i].text = string.Format("{0} ({1})", item.name, LocalizerUtility.Localized("Infinite"));
			}
			else
			{
				_name[i].text = string.Format("{0} {1}{2}", item.name, result.dayCounts[i], LocalizerUtility.Localized("Day"));
			}
			// Tier 1 entries get the highlight effect and a yellow name; any other tier shows
			// white with no effect.
			_highTierItemFx[i].SetActive(result.tiers[i] == 1);
			_name[i].color = ((result.tiers[i] != 1) ? Color.white : Color.yellow);
		}
		_btns_Next.SetActive(_results.Count != 0);
		_btns_End.SetActive(_results.Count == 0);
	}

	public void OnClickNextButton()
	{
		// Consume returns false only when the list is already empty; this branch then forces the
		// End button state.
		if (!Consume(false))
		{
			_btns_Next.SetActive(false);
			_btns_End.SetActive(true);
		}
	}

	public void OnClickOneMoreButton()
	{
		ResourceItem resItem = ResourceManager.Get().getItemByID(1065);
		string str = LocalizerUtility.Localized("SPEED_UP_MINERAL");
		string arg = string.Format(str, Scene_Shop.GetItemPrice(resItem, 0));
		// A result of 1 counts as confirmation. Price option 0 of item 1065 is used here, and the
		// alert text is formatted with that price.
		Singleton<PopupManager>.Get().ShowTwoBtnAlert(arg, delegate(Panel_Alert alert, int result)
		{
			if (result == 1)
			{
				// The price is read again on confirmation. If the currency is short, nothing
				// happens here and the popup stays open.
				int itemPrice = Scene_Shop.GetItemPrice(resItem, 0);
				ResourceItem.PriceType itemPriceType = Scene_Shop.GetItemPriceType(resItem, 0);
				if (Scene_Shop.Get().HasEnoughGasOrMineral(itemPrice, itemPriceType))
				{
					Close();
					Popup_Loading.Show();
					Scene_Shop.Get().SendBuyItemRequest(resItem.id);
				}
			}
		});
	}

	public void OnClickSetMoreButton()
	{
		ResourceItem resItem = ResourceManager.Get().getItemByID(1065);
		string str = LocalizerUtility.Localized("AWESOMEBOX_SUBSCRIBE_ALERT");
		string arg = string.Format(str, resItem.name, Scene_Shop.GetItemPrice(resItem, 1));
		Singleton<PopupManager>.Get().ShowTwoBtnAlert(arg, delegate(Panel_Alert alert, int result)
		{
			if (result == 1)
			{
				int itemPrice = Scene_Shop.GetItemPrice(resItem, 1);
				ResourceItem.PriceType itemPriceType = Scene_Shop.GetItemPriceType(resItem, 1);
				if (Scene_Shop.Get().HasEnoughGasOrMineral(itemPrice, itemPriceType))
				{
					Close();
					Popup_Loading.Show();
					// Same flow as the one-more button, but with price option 1 and 1 passed as
					// the last request argument.
					Scene_Shop.Get().SendBuyItemRequest(resItem.id, 0, null, null, null, 1);
				}
			}
		});
	}

	public void OnClickConfirmButton()
	{
		Close();
	}
}
