/*
 * Chooses a recommended item's button behaviour on each refresh, from whether its type or uiType
 * is a flag or a hat, then uses the item's PNG sprite as the background. Button clicks are passed
 * on to the chosen behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendShopCell : ShopCellBase
{
    private ShopBehaviour _behaviour;
    
    protected override void Refresh()
    {
        base.Refresh();

        if((ItemUIType)(int)_resItem.type == ItemUIType.FLAG || (ItemUIType)(int)_resItem.uiType == ItemUIType.FLAG)
        {
            _behaviour = new MovableBehaviour();
        }
        else if((ItemUIType)(int)_resItem.type == ItemUIType.HAT || (ItemUIType)(int)_resItem.uiType == ItemUIType.HAT)
        {
            // An owned hat shows as in use, unless its id allows buying another copy while one is
            // held, in which case it stays purchasable.
            bool hasItem = myPlayer.hasValidItem(_resItem.id);
            if(hasItem)
            {
                if(Constants.ItemID.IsBuyableIfHaveOne(_resItem.id) == false)
                {
                    _behaviour = new UsingBehaviour();
                }
                else
                {
                    _behaviour = new PurchasableBehaviour();
                }
            }
            else
            {
                _behaviour = new PurchasableBehaviour();
            }
        }

        RefreshRecommend();

        _behaviour.Initialize(this);
        _behaviour.Refresh();
    }

    public void OnClickButton()
    {
        if(_behaviour != null)
        {
            _behaviour.OnClickButton();
        }
    }


    private void RefreshRecommend()
    {
        this.background.sprite = GetPNGSprite();
    }
}
