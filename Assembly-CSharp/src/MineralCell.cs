/*
 * Shows one mineral pack's amounts and price and buys it after a confirmation popup. Start
 * resolves resourceId to a ResourceItem once, and Refresh and OnClickBuy return early when none
 * was found. Refresh splits param1 into base and bonus using param2, and doubles the total while
 * the charge event is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineralCell : MonoBehaviour
{
    private const string BUY_MINERAL_ALERT = "BuyAlertGas";
    private const string EVENT_FORMAT = "mineral_event_{0}";
    private const string BONUS_FORMAT = "{0}+{1}";

    [SerializeField]
    private Text _totalMineral;

    [SerializeField]
    private Text _bonusMineral;

    [SerializeField]
    private Text _priceText;

    [SerializeField]
    private GameObject _event;

    public int resourceId;

    private ResourceItem _resItem;

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        _resItem = ResourceManager.Get().getItemByID(resourceId);
        if(_resItem != null)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        if(_resItem == null)
        {
            return;
        }

        // The event counts as open only while the login result flags it and the player has not
        // joined the event keyed by this resource, for example mineral_event_5 for resourceId 5.
        bool isEvent = GameManager.Get().loginResult.mineralChargeEvent && !GameManager.Get().IsEventJoined(string.Format(EVENT_FORMAT, resourceId));

        int originalCharge = (int)_resItem.param1 - (int)_resItem.param2;
        int bonusCharge = (int)_resItem.param2;
        if (isEvent)
        {
            // param1 is added on top of param2, so the total is twice param1: with param1 100 and
            // param2 20, base is 80, bonus is 120 and total is 200.
            int eventBonusCharge = bonusCharge + (int)_resItem.param1;
            int totlaCharge = originalCharge + eventBonusCharge;
            _totalMineral.text = totlaCharge.ToString();
            if(eventBonusCharge > 0)
            {
                _bonusMineral.text = string.Format(BONUS_FORMAT, originalCharge, eventBonusCharge);
            }
        }
        else
        {
            _totalMineral.text = _resItem.param1.ToString();
            if((int)_resItem.param2 > 0)
            {
                _bonusMineral.text = string.Format(BONUS_FORMAT, originalCharge, bonusCharge);
            }
            else
            {
                _bonusMineral.text = string.Empty;
            }
        }

        _event.SetActive(isEvent);

        _priceText.text = _resItem.cashPrice.ToString();
    }

    public void OnClickBuy()
    {
        if(_resItem == null)
        {
            return;
        }

        // If the current scene is not a Scene_Base, confirming the popup sends nothing.
        Scene_Base scene = GameManager.Get().currentScene as Scene_Base;
        string message = string.Format(LocalizerUtility.Localized(BUY_MINERAL_ALERT), _resItem.cashPrice);

        Popup_TwoBtn.Show(message, delegate {
            if(scene != null)
            {
                Popup_Loading.Show(null, null);
                scene.SendBuyItemRequest(_resItem.id, 0, null, null, null, -1, 0);
            }
        });
    }
}
