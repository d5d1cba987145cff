/*
 * Shop cell that, after the base refresh, also writes the item's description into its text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescShopCell : ShopCellBase
{
    [SerializeField] protected Text _desc;

    protected override void Refresh()
    {
        base.Refresh();
        _desc.text = _resItem.desc;
    }
}
