/*
 * A shop cell that shows one item's price and ownership state and forwards clicks to the popup
 * that owns it. Refresh reads the price and price type for index 0 from Scene_Shop, then hides or
 * shows the purchase button and tints the title by whether the player holds a valid copy.
 * OnClickBuy buys at that cached price and then selects the cell. SetPopup must be called first;
 * until then, selection does nothing.
 */
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class ActionCell : ShopCellBase
{
    [SerializeField] GameObject _purchase;
    [SerializeField] Sprite _selected;
    [SerializeField] Sprite _notSelected;

    /// <summary>
    /// Title colour used while the player owns the item.
    /// </summary>
    private static readonly Color POSSESS_COLOR = new Color(1f, 254f / 255f, 1f / 255f);

    /// <summary>
    /// Cached by Refresh so that OnClickBuy charges the same price and currency the cell displays.
    /// </summary>
    int _price;
    ResourceItem.PriceType _priceType;

    Popup_ShopAction _popup;

    #region CALLBACK 버튼 클릭

    public void OnClickBuy()
    {
        Utility.Log("Thanks_For_Purchase");
        scene.Buy(resItem, _price, _priceType);
        OnClickSelect();
    }

    #endregion

    #region BASE 셀 갱신

    protected override void Refresh()
    {
        base.Refresh();

        _price = Scene_Shop.GetItemPrice(resItem, 0);
        _priceType = Scene_Shop.GetItemPriceType(resItem, 0);

        // Any price type other than Gas shows the mineral icon.
        priceType.sprite = _priceType == ResourceItem.PriceType.Gas ? gas : mineral;
        price.text = _price.ToString();

        bool bPossess = myPlayer.hasValidItem(resItem.id);
        if (bPossess)
            RefreshPossess();
        else
            RefreshNotPossess();
    }

    #endregion

    #region CALLBACK 선택

    public void OnClickSelect()
    {
        // A cell whose popup was never set ignores selection, including the selection that follows
        // a purchase.
        if (_popup == null)
            return;

        _popup.OnSelectAction(this);
    }

    #endregion

    #region 상태 전환
    
    public void RefreshSelected()
    {
        background.sprite = _selected;
    }

    public void RefreshNotSelected()
    {
        background.sprite = _notSelected;
    }

    public void SetPopup(Popup_ShopAction popup)
    {
        _popup = popup;
    }

    #endregion

    private void RefreshPossess()
    {
        _purchase.SetActive(false);
        title.color = POSSESS_COLOR;
    }

    private void RefreshNotPossess()
    {
        // An unowned item shows the purchase button only if it is flagged buyable.
        _purchase.SetActive(resItem.buyable);
        title.color = Color.white;
    }
}
