/*
 * Event shop cell that sets its sprite, creates one EventBehaviour on first Refresh, and then
 * re-initializes and refreshes that same behaviour on every Refresh. Clicks are forwarded to the
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventShopCell : ShopCellBase
{
    protected const string ACTION_DOWN = "down";

    ShopBehaviour _behaviour;

    protected override void Refresh()
    {
        base.Refresh();

        sprite.resourceSprite = resItem.sprite;
        // 일반 버튼.
        if (_behaviour == null)
            _behaviour = new EventBehaviour();

        _behaviour.Initialize(this);
        _behaviour.Refresh();

        // 클릭 타입.
        sprite.actionName = ACTION_DOWN;
    }

    public void OnClickButton()
    {
        // A click before the first Refresh has no behaviour and does nothing.
        if (_behaviour != null)
            _behaviour.OnClickButton();
    }
}
