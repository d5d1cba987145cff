/*
 * Sets up one item slot from a ResourceItem. Init chooses which of background, amountText and
 * LoadDataAmount are shown for the given PrefabType, sizes the icon and places the visible amount
 * label beside it. SetAmountText and SetLoadDataAmountText then fill those labels and color them
 * red when the amount is zero. Init should run first because it sets the icon's atlas, sprite and
 * alpha.
 */
using UnityEngine;

public class InventoryItemPrefab : MonoBehaviour
{ 
    [SerializeField] private UISprite background;
    [SerializeField] private UILabel amountText;
    [SerializeField] private UILabel LoadDataAmount;

    

    /// <summary>
    /// Colors used for amounts: white and the load-data default for normal amounts, red for zero.
    /// </summary>
    private Color32 whiteColor = new Color32(255, 255, 255, 255);
    private Color32 loadNormalAmountColor = new Color32(52, 25, 16, 255);
    private Color32 loadZeroAmountColor = new Color32(255, 45, 45, 255);

    public UISprite icon;

    public int itemID;

    public enum PrefabType : int
    {
        ON_LOAD_PANEL = 0,
        REVIVE_ITEM_UI = 1,
        REVIVE_ITEM_UI_IN_LOAD_DATA = 2,

        INVENTORY_ITEM_UI = 0x3,
        
    }

    public void Init(ResourceItem resItem, PrefabType type, bool enough)
    {
        this.itemID = resItem.id;
        icon.atlas = DataManager.@get().SINGLE_STORY;
        icon.spriteName = resItem.iconName;
        // Scale 1.5 and full alpha are the defaults; two types later reset scale to one.
        icon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        icon.alpha = 1;
        amountText.alpha = 1;

        if (type == PrefabType.ON_LOAD_PANEL)
        {
            Utility.SetActive(background, true);
            Utility.SetActive(amountText, true);
            amountText.text = "모두";
            // The label sits right of the icon at icon x + 4 + half the icon width. Example: icon
            // x 0 and width 40 give x = 24, keeping its own y and z.
            amountText.transform.localPosition = new Vector3(icon.transform.localPosition.x + 4 + icon.width * 0.5f, amountText.transform.localPosition.y, amountText.transform.localPosition.z);
            Utility.SetActive(LoadDataAmount, false);
            // When the player lacks enough of the item, both icon and label fade to 0.2 alpha.
            if (!enough)
            {
                amountText.alpha = 0.2f;
                icon.alpha = 0.2f;
            }
        }
        else if (type == PrefabType.REVIVE_ITEM_UI)
        {
            Utility.SetActive(background, false);
            Utility.SetActive(amountText, true);
            Utility.SetActive(LoadDataAmount, false);
            amountText.transform.localPosition = new Vector3(icon.transform.localPosition.x + 6 + icon.width * 0.5f, amountText.transform.localPosition.y, amountText.transform.localPosition.z);
        }
        else if (type == PrefabType.REVIVE_ITEM_UI_IN_LOAD_DATA)
        {
            Utility.SetActive(background, false);
            Utility.SetActive(amountText, false);
            Utility.SetActive(LoadDataAmount, true);
            icon.transform.localScale = Vector3.one;
            // This label takes the icon's y and z as well as its x, with a 5-unit gap.
            LoadDataAmount.transform.localPosition = new Vector3(icon.transform.localPosition.x + 5 + icon.width * 0.5f, icon.transform.localPosition.y, icon.transform.localPosition.z);
            // Called after the scale reset so the sprite goes back to its native pixel size.
            icon.MakePixelPerfect();
        }
        else if (type == PrefabType.INVENTORY_ITEM_UI)
        {
            Utility.SetActive(background, false);
            Utility.SetActive(amountText, false);
            Utility.SetActive(LoadDataAmount, false);
            icon.transform.localScale = Vector3.one;
            icon.MakePixelPerfect();
        }
    }

    public void SetAmountText(int amount)
    {
        amountText.text = amount.ToString();
        // Zero shows in red; any other amount, including negatives, in white.
        amountText.color = amount == 0 ? loadZeroAmountColor : whiteColor;
    }

    public void SetLoadDataAmountText(int amount, bool format)
    {
        string amountS;
        if (format)
            amountS = string.Format(Language.Get("itemFormat"), amount);
        else
            amountS = amount.ToString();
        LoadDataAmount.text = amountS;
        // Zero shows in red; any other amount uses the normal load-data color.
        LoadDataAmount.color = amount == 0 ? loadZeroAmountColor : loadNormalAmountColor;
    }
}
