/*
 * A shop cell for a unit-backed item. It shows the unit's sprite, placed one way for heroes and
 * another for everything else, its name, and a current/max action count taken from
 * Popup_ShopAction. Refresh returns early if the item, its unit or the sprite's RectTransform is
 * missing. In that case the title and count keep whatever a previous refresh wrote. Clicking opens
 * the popup after initializing it with this cell's item, so SetPopup must have been called before
 * any click.
 */
using lesiam;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActionShopCell : ShopCellBase
{
    /// <summary>
    /// Rich text with the current count in yellow and "/max" in grey; 3 of 5 actions renders as
    /// 3/5.
    /// </summary>
    private const string COUNT_FORMAT = "<color=#FFFE01>{0}</color><color=#606060>/{1}</color>";

    /// <summary>
    /// Heroes sit lower with a bottom pivot; other units use a middle pivot at a higher origin.
    /// </summary>
    private static readonly Vector3 HUMAN_POSITION = new Vector3(83, -155, 0);
    private static readonly Vector3 ZOMBIE_POSITION = new Vector3(83, -100, 0);

    private static readonly Vector3 SCALE_TWO = new Vector3(2, 2, 2);

    [SerializeField] GameSprite _sprite;
    [SerializeField] Text _title;
    [SerializeField] Text _count;

    Popup_ShopAction _popup;

    public void SetPopup(Popup_ShopAction popup)
    {
        _popup = popup;
    }

    protected override void Refresh()
    {
        base.Refresh();

        if (resItem == null)
            return;

        var unit = ResourceManager.Get().getUnitByID(resItem.unitID);
        if (unit == null)
            return;

        // 스프라이트 적용
        _sprite.resourceSprite = unit.sprite;

        ShopBehaviour.SetSpriteAction(_sprite);
        var rectTrans = _sprite.GetComponent<RectTransform>();
        if (rectTrans == null)
        {
            Utility.LogError("RectTransform not found");
            return;
        }

        // 히어로일때는 사이즈에 의해 스프라이트를 올림
        if ((int)_resItem.type == (int)ResourceItem.Type.Hero)
        {
            rectTrans.pivot = UGUIConstants.BOTTOM;
            _sprite.SetOriginPosition(HUMAN_POSITION);
            _sprite.SetFixedScale(true, SCALE_TWO);
        }
        else
        {
            rectTrans.pivot = UGUIConstants.MIDDLE;
            _sprite.SetOriginPosition(ZOMBIE_POSITION);
            _sprite.SetFixedScale(false, default(Vector2));
        }

        // The transform scale is reset to one on every refresh; any enlargement for heroes is left
        // to SetFixedScale.
        rectTrans.localScale = Vector3.one;

        // 현재 액션 카운트를 표시
        List<int> actionList = Popup_ShopAction.GetActionList(resItem);
        // The maximum is the length of the item's action list; the current count is computed from
        // that same list.
        int maxCount = actionList.Count;
        int currentCount = Popup_ShopAction.GetActionCount(actionList);
        _count.text = string.Format(COUNT_FORMAT, currentCount, maxCount);

        _title.text = resItem.name;
    }

    #region CALLBACK 버튼 클릭

    /// <summary>
    /// The popup is initialized with this item before it opens, so it shows this item's actions.
    /// </summary>
    public void OnShowActions()
    {
        _popup.Initialize(resItem);
        _popup.Open();
    }

    #endregion
}
