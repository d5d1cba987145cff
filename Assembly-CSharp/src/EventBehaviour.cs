/*
 * Button behaviour for event shop items. Refresh gives the cell a red background, fills the price
 * and name from the item's event info, and switches the button between buy and sold out based on
 * how many purchases remain. A click calls the base handler and then forwards the item to the
 * scene's BuyEventItem.
 */
using UnityEngine;
using lesiam;

// 이벤트 상점.
public class EventBehaviour : ShopBehaviour
{
    const string BUY = "Buy";
    const string PURCHASE_OVER = "PurchaseOver";

    const string GAS_NAME = "GasWithValue";
    const string MINERAL_NAME = "MineralWithValue";

    public override void OnClickButton()
    {
        base.OnClickButton();

        _shopCell.scene.BuyEventItem(resItem);
    }

    public override void Refresh()
    {
        base.Refresh();

        var info = resItem.GetEventInfo();
        // Without event info, only the base refresh applies; price, name and button are left as
        // they were.
        if (info == null)
            return;

        SetPrice(true, info.price, info.priceType);

        SetRedBg();

        // The localized event name is set first; Gas and Mineral item types then overwrite it with
        // a name formatted from info.days.
        if(!string.IsNullOrEmpty(info.eventName))
        {
            SetName(LocalizerUtility.Localized(info.eventName));
        }

        var type = info.eventItemType;
        if (type == ResourceItem.EventItemType.Gas)
        {
            SetName(string.Format(LocalizerUtility.Localized("구입횟수제항목 이름"), info.days));
        }
        else if (type == ResourceItem.EventItemType.Mineral)
        {
            SetName(string.Format(LocalizerUtility.Localized("구입가능 항목 이름"), info.days));
        }

        // Remaining count is amount minus the eventCount already used in the current event. For
        // example, amount 3 and eventCount 3 gives 0, so the button shows the sold-out text at 40%
        // alpha, turns black and is disabled.
        int price = info.amount;

        TEventItem eventItem = myPlayer.GetEventItem(resItem.id, GameManager.Get().CurrentEvent);
        if(eventItem != null)
        {
            price -= eventItem.eventCount;
        }

        if (price <= 0)
        {
            SetBtnText(LocalizerUtility.Localized("판메완료"), new Color(1f, 1f, 1f, 0.4f));
            SetBlackBtnBg();
            SetBtnInteractable(false);
            return;
        }

        SetBtnText(LocalizerUtility.Localized("구입"), null);
        SetRedBtnBg();
        SetBtnInteractable(true);
    }
}
