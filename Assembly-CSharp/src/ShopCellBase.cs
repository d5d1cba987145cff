/*
 * Base behaviour for one shop entry. Initialize resolves the item by ID or takes it directly,
 * records the owning scene, looks up the linked unit, then calls the virtual Refresh so subclasses
 * can fill their widgets. GetPNGSprite loads the item's picture from a nation-specific resource
 * folder.
 */
using UnityEngine;
using UnityEngine.UI;
using lesiam;
using Global;

public class ShopCellBase : CachedRectTransform
{
    protected const string SPRITE_PATH = "Global/{0}/ShopItem_New/{1}";

    [Header("__ShopCellBase__")]
    public Image background;
    public Text title;
    public Sprite mineral;
    public Sprite gas;
    public GameSprite sprite;
    public Button btn;
    public Image btnBg;
    public Text btnText;
    public Outline btnTextOutline;
    public Text price;
    public Image priceType;
    public Text originalPrice;
    public Text desc;
    public Sprite hot;
    public Sprite @new;
    public Sprite sale;
    public Sprite redBg;
    public Sprite greenBg;
    public Sprite redBtnBg;
    public Sprite yellowBtnBg;
    public Sprite blackBtnBg;
    public Text subDesc;

    protected ResourceItem _resItem;
    protected ResourceUnit _resUnit;
    protected Scene_Shop _scene;

    public ResourceItem resItem { get { return _resItem; } }
    public ResourceUnit resUnit { get { return _resUnit; } }
    public Scene_Shop scene { get { return _scene; } }
    public MyPlayer myPlayer { get { return GameManager.Get().myPlayer; } }

    public void Initialize(int resItemID, Scene_Shop scene)
    {
        ResourceItem resItem = ResourceManager.Get().getItemByID(resItemID);

        Initialize(resItem, scene);
    }

    /// <summary>
    /// Subclasses overriding this must set _resItem before Refresh runs, because Refresh reads it.
    /// </summary>
    public virtual void Initialize(ResourceItem resItem, Scene_Shop scene = null)
    {
        _resItem = resItem;
        _scene = scene;

        // A unitID of 0 means no unit; the field is then left as it was, so a reused cell keeps
        // its earlier unit.
        if (_resItem.unitID != 0)
            _resUnit = ResourceManager.Get().getUnitByID(_resItem.unitID);

        Refresh();
    }

    protected virtual void Refresh()
    {
        if (title != null)
        {
            // uiName wins unless null or empty; otherwise the plain name is shown.
            if (!Utility.IsNullOrEmpty(_resItem.uiName))
                title.text = Utility.ToUguiFormat(_resItem.uiName);
            else
                title.text = Utility.ToUguiFormat(_resItem.name);
        }
    }

    protected Sprite GetPNGSprite()
    {
        string spriteName = null;
        // Unlike the title, this falls back only on null, so an empty uiSpriteName is still used.
        if (_resItem.uiSpriteName != null) spriteName = _resItem.uiSpriteName;
        else spriteName = _resItem.spriteName;

        if (spriteName == null)
            return null;

        // {0} becomes the current nation's short name and {1} the chosen sprite name.
        string spritePath = string.Format("Global/{0}/ShopItem_New/{1}", GlobalManager.Get().NationShortName(), spriteName);
        Sprite sprite = Utility.LoadResource(spritePath, typeof(Sprite), true) as Sprite;

        return sprite;
    }
}
