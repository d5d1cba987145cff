/*
 * Fills one row of the skin list with an item's name, its unit playing the greeting animation, and
 * a tier label. Owned skins get the ItemTierHave image and a localized FREE label; others get
 * board_a and the tier name.
 */
using UnityEngine;

public class LabSkinCell : MonoBehaviour {

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameSprite _character;

    [SerializeField]
    private UILabel _desc;

    [SerializeField]
    private UISprite _infoImage;

    private ResourceItem _item;
    private const string BACKGROUND_HAVE = "board_e";
    private const string BACKGROUND_NOT_HAVE = "board_a";
    private const string HAVE_SKIN = "ItemTierHave";

    public void Init(ResourceItem item, UIDraggablePanel2 scrollView)
    {
        _item = item;
        // Hands drags on this cell to the list's scroll view so the cell does not swallow them;
        // needs a UIDragScrollView on the same object.
        GetComponent<UIDragScrollView>().scrollView = scrollView;
        ResourceUnit unit = ResourceManager.Get().getUnitByID(item.unitID);

        _character.resourceSprite = unit.sprite;
        _character.actionName = ResourceManager.AnimationGreets;
        _character.Play();

        // Other item types leave the scale as it is.
        if (item.type == ItemManager.Types.INFINITE_NORMAL_COLOR)
            _character.transform.localScale = new Vector3(1, 1, 1);
        else if (item.type == ItemManager.Types.UNIT_AND_COLOR)
            _character.transform.localScale = new Vector3(2, 2, 2);

        _name.text = item.name;
        _desc.text = item.labTierName;

        bool hasSkin = GameManager.Get().myPlayer.hasInfiniteItem(item.id);
        _infoImage.spriteName = hasSkin ? LabSkinCell.HAVE_SKIN : LabSkinCell.BACKGROUND_NOT_HAVE;

        // Overwrites the tier name set above, so this must come after it.
        if (hasSkin)
            _desc.text = LocalizerUtility.Localized("FREE");
    }
}
