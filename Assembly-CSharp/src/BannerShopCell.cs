/*
 * A shop banner cell. It shows an optional image and a description, delegates its button and
 * purchase display to a behaviour object chosen from the item's type, and writes a status line
 * that depends on the item id. Refresh runs these steps in order: image, description, choose the
 * behaviour, initialize and refresh the behaviour, then the status. Button clicks go to whichever
 * behaviour was chosen last. Status text comes from the player's item list or private player
 * fields, formatted with localized strings.
 */
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class BannerShopCell : ShopCellBase
{
    private const string TXT = ".txt";
    private const string PNG = ".png";

    private const string HAVING_COUNT = "HavingCount";
    private const string HAVING_SLOT = "HavingSlot";
    private const string LEVEL_FORMAT = "Lv.{0}";

    private const string CUSTOM_ROOM_SIZE_FORMAT = "CustomRoomSize";
    /// <summary>
    /// Base custom room dimensions; the purchased size is added to both when the status is shown.
    /// </summary>
    private const int CUSTOM_ROOM_BASE_WIDTH = 19;
    private const int CUSTOM_ROOM_BASE_HEIGHT = 16;

    [SerializeField] Image _image;
    [SerializeField] Text _desc;
    [SerializeField] Text _status;
    [SerializeField] GameObject _nametag;
    [SerializeField] Text _name;

    public Image priceType;
    public Text price;
    public Text originalPrice;
    public Text btnText;

    /// <summary>
    /// Replaced only when Refresh matches a banner type; otherwise the previous instance is kept.
    /// </summary>
    ShopBehaviour _behaviour;

    protected override void Refresh()
    {
        base.Refresh();

        Sprite sprite = GetPNGSprite();
        // The image is disabled first so that an item without a sprite shows no picture left over
        // from an earlier item.
        _image.enabled = false;

        if (sprite != null)
        {
            _image.enabled = true;
            _image.sprite = sprite;
            _image.SetNativeSize();
        }

        _desc.text = _resItem.desc;

        // Either the item type or its UI type can select the behaviour, so an item typed otherwise
        // can still be laid out as a movable or purchasable banner.
        if ((int)_resItem.type == (int)ResourceItem.Type.MOVABLE_BANNER ||
            (int)_resItem.uiType == (int)ResourceItem.Type.MOVABLE_BANNER)
            _behaviour = new MovableBehaviour();
        else if ((int)_resItem.type == (int)ResourceItem.Type.PURCHASABLE_BANNER ||
                (int)_resItem.uiType == (int)ResourceItem.Type.PURCHASABLE_BANNER)
        {
            // Priority order: the max-level check wins even for unowned items; then unowned items,
            // or owned items that may be bought again, get the purchase behaviour; anything else
            // counts as in use.
            bool bPossess = myPlayer.hasValidItem(_resItem.id);

            // 레벨 제한이 있는지 체크
            if (MaxLevelBehaviour.IsMaxLevel(_resItem.id))
                _behaviour = new MaxLevelBehaviour();
            else if (!bPossess)
                _behaviour = new PurchasableBehaviour();
            else if (Constants.ItemID.IsBuyableIfHaveOne(_resItem.id))
                _behaviour = new PurchasableBehaviour();
            else
                _behaviour = new UsingBehaviour();
        }

        // Initialize hands this cell to the behaviour before it refreshes.
        _behaviour.Initialize(this);
        _behaviour.Refresh();

        RefreshStatus();
    }

    #region CALLBACK 버튼 클릭

    public void OnClickButton()
    {
        // Guards clicks that arrive before any behaviour has been assigned.
        if (_behaviour != null)
            _behaviour.OnClickButton();
    }

    #endregion

    private void RefreshStatus()
    {
        // Ids not listed here leave the status text as it was.
        switch(_resItem.id)
        {
            case 5200:
            case 1102:
            case 1100:
            case 1101:
            case 1024:
                {
                    TItem item = myPlayer.getItem(_resItem.id);

                    // A missing item shows a count of 0.
                    int count = 0;
                    if (item != null)
                        count = item.count;

                    _status.text = string.Format(LocalizerUtility.Localized("UntilAt"), count);

                    break;
                }
            case 2001:
                {
                    var bonusLevelA1 = myPlayer.tplayer.@private.expBonusLevel;

                    _status.text = string.Format(LocalizerUtility.Localized("BonusLevel"), bonusLevelA1);

                    break;
                }
            case 2002:
                {
                    var bonusLevelA2 = myPlayer.tplayer.@private.mineralBonusLevel;

                    _status.text = string.Format(LocalizerUtility.Localized("BonusLevel"), bonusLevelA2);

                    break;
                }
            case 2003:
                {
                    var bonusLevelA3 = myPlayer.tplayer.@private.criticalBonusLevel;

                    _status.text = string.Format(LocalizerUtility.Localized("BonusLevel"), bonusLevelA3);

                    break;
                }
            case 2004:
                {
                    var SlotLevel = myPlayer.tplayer.@private.chatMacroSlotLevel;

                    // The stored level is shown plus one, so level 0 reads as 1.
                    _status.text = string.Format(LocalizerUtility.Localized("SlotLevel"), SlotLevel + 1);

                    break;
                }
            case 1007:
                {
                    var customRoomSlotCount = myPlayer.tplayer.@private.customRoomSlotCount;
                    // Also shown plus one, so a stored count of 0 reads as 1.
                    string result = string.Format(LocalizerUtility.Localized("CustomRoomSlotCount"), customRoomSlotCount + 1);

                    _status.text = result;

                    break;
                }
            case 1008:
                {
                    var customRoomSize = myPlayer.tplayer.@private.customRoomSize;

                    // For example, a stored size of 2 gives 21 by 18.
                    string result = string.Format(LocalizerUtility.Localized("CustomRoomSize"), CUSTOM_ROOM_BASE_WIDTH + customRoomSize, CUSTOM_ROOM_BASE_HEIGHT + customRoomSize);

                    _status.text = result;

                    break;
                }
            case 1004:
                {
                    TItem item = myPlayer.getItem(_resItem.id);

                    if (item != null)
                    {
                        // The remaining time is the expiry minus the current time, formatted for
                        // display; if the player does not hold the item, the status is not
                        // updated.
                        long remaining = (long)item.untilAt - Utility.getTime();
                        _status.text = Utility.ItemBeautyTime(remaining, true);
                    }

                    break;
                }
            case 1009:
                {
                    TItem item = myPlayer.getItem(_resItem.id);

                    if (item != null)
                    {
                        // The name tag appears only while the item is held and shows the player's
                        // name in their chosen name colour.
                        _nametag.SetActive(true);

                        long remaining = (long)item.untilAt - Utility.getTime();
                        _status.text = Utility.ItemBeautyTime(remaining, true);

                        _name.text = Utility.ToUguiFormat(Utility.NickColor(myPlayer.tplayer.@public.name, myPlayer.tplayer.@public.nameColor));
                    }
                    else
                    {
                        _nametag.SetActive(false);
                    }

                    break;
                }
        }
     }
}
