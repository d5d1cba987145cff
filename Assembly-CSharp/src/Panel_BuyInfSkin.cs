/*
 * Popup that asks the player to confirm buying a lab skin. It shows the unit's name, its running
 * animation and the discounted price, and hands the purchase to the lab scene.
 */
using lesiam;
using UnityEngine;

public class Panel_BuyInfSkin : PopupPanel
{
    [SerializeField]
    private Scene_Lab _scene_lab;

    [SerializeField]
    private UILabel _skinName;

    [SerializeField]
    private GameSprite _skin;

    [SerializeField]
    private UILabel _wannaBuy;

    public void Show(TLab lab)
    {
        ResourceItem item = ResourceManager.Get().getItemByID(lab.itemID);

        // If the item or its unit is missing, the panel is not activated and keeps its old
        // contents.
        if (item != null)
        {
            ResourceUnit unit = ResourceManager.Get().getUnitByID(item.unitID);

            if (unit != null)
            {
                this.gameObject.SetActive(true);
                _skinName.text = unit.name;

                _skin.resourceSprite = unit.sprite;

                // Price is labPrice times (1 - discount), rounded, so 100 with discount 0.25 gives
                // 75; RoundToInt sends exact halves to the even integer.
                _wannaBuy.text = string.Format(LocalizerUtility.Localized("SKIN_BUY_MESSAGE"), Mathf.RoundToInt(item.labPrice * (1f - lab.discount)));
                _skin.actionName = ResourceManager.AnimationPlayerRun;
                _skin.Play();

                if (item.type == ItemManager.Types.UNIT_AND_COLOR)
                    _skin.SetFixedScale(true, new Vector2(2, 2));
                else
                    _skin.SetFixedScale(true, new Vector2(1, 1));
            }
        }
    }

    private void LateUpdate()
    {
        // Calls Play again every frame, after the frame's updates.
        _skin.Play();
    }

    public void OnClickBuy()
    {
        // Buy runs before the panel hides, so BuySkin sees the panel still active.
        _scene_lab.BuySkin();
        this.gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
        this.gameObject.SetActive(false);
    }

    public override bool OnBack()
    {
        // Returning false lets the back press go elsewhere when this popup is closed.
        if (!this.isOpen)
            return false;

        OnClickCancel();
        return true;
    }
}
