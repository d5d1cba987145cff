/*
 * Extends the base cell's refresh: it shows the item's PNG sprite at native size, or hides the
 * image when there is none, and sets the description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCShopCell : ShopCellBase
{
    [SerializeField]
    protected Image _image;

    [SerializeField]
    protected Text _desc;

    protected override void Refresh()
    {
        base.Refresh();

        Sprite image = GetPNGSprite();
        if(image != null)
        {
            _image.sprite = image;
            _image.enabled = true;
            _image.SetNativeSize();
        }
        else
        {
            _image.enabled = false;
        }

        _desc.text = resItem.desc;
    }
}
