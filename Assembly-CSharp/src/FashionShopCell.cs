/*
 * Displays a fashion set cell. Refresh resolves each set element to a real item, previews it in
 * the SkinSetView, and adds a FashionShopCellElement row for it. It also totals the prices of
 * elements the player does not own permanently and applies the set's sale to that total. OnBuy
 * passes the discounted total and its currency to the scene's Buy.
 */
using lesiam;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FashionShopCell : ShopCellBase
{
    [SerializeField] private SkinSetView _skinSetView;
    [SerializeField] private Transform _elemList;
    [SerializeField] private FashionShopCellElement _elementPrefab;

    bool _isCash;
    int _saledPrice;
    float _rotateCoolTime;
    bool _spriteFliped;

    protected override void Refresh()
    {
        base.Refresh();

        if (resItem == null)
            return;

        title.text = resItem.name;
        desc.text = resItem.desc;

        int priceSum = 0;
        int cashPriceSum = 0;
        List<SkinSetView.ViewInfo> infos = new List<SkinSetView.ViewInfo>();
        for (int i = 0; i < resItem.setElems.Count; ++i)
        {
            // 실제 아이템으로 바꾼다.
            ResourceItem item = ResourceManager.Get().getItemByID(resItem.setElems[i].id);
            // An element whose id resolves to no item is skipped entirely: no preview, no price
            // and no row.
            if (item == null)
                continue;

            infos.Add(new SkinSetView.ViewInfo(item.id, false));

            // Permanently owned items are still shown, but they add nothing to either price sum.
            if (!GameManager.Get().myPlayer.hasInfiniteItem(item.id))
            {
                priceSum += resItem.setElems[i].price;
                cashPriceSum += resItem.setElems[i].cashPrice;
            }

            // Each Refresh instantiates one row per resolved element under _elemList and passes
            // the set's day count to it.
            FashionShopCellElement ele = Instantiate(_elementPrefab);
            ele.transform.SetParent(_elemList);
            ele.Init(item, resItem.setItemDay);
            ele.transform.localPosition = new Vector3(0, 80, 0);
            ele.transform.localScale = Vector3.one;
        }

        _skinSetView.Init(infos, true, false);

        // Any nonzero cash total prices the whole set in gas; otherwise the mineral total is used.
        // For example, cashPriceSum 100 with salePercentage 0.2 floors to 80, and 100 is shown as
        // the original price.
        if (cashPriceSum > 0)
        {
            _isCash = true;

            _saledPrice = Mathf.FloorToInt(cashPriceSum * (1f - resItem.salePercentage));
            price.fontSize = 20;
            price.text = _saledPrice.ToString();

            priceType.sprite = gas;

            originalPrice.fontSize = 20;
            originalPrice.text = cashPriceSum.ToString();
        }
        else
        {
            _isCash = false;

            _saledPrice = Mathf.FloorToInt(priceSum * (1f - resItem.salePercentage));
            price.fontSize = 34;
            price.text = _saledPrice.ToString();

            priceType.sprite = mineral;

            originalPrice.fontSize = 12;
            originalPrice.text = priceSum.ToString();
        }
    }

    public void OnBuy()
    {
        // A zero price shows an error popup instead of buying. This happens, for example, when
        // every element is already owned permanently.
        if (_saledPrice == 0)
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("알수 없는 오류입니다."));
            return;
        }

        scene.Buy(resItem, _saledPrice, _isCash ? ResourceItem.PriceType.Gas : ResourceItem.PriceType.Mineral);
    }
}
