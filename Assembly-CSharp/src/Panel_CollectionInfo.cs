/*
 * Popup that shows one collection and its skins. Init fills the collection text, then builds one
 * clickable child under _sprites for each skin. Each child's click goes through
 * CollectionInfoButtonScript back to ShowSkinInfo. ShowSkinInfo swaps the collection description
 * for a skin description, keeps the item for GoShop and chooses the acquisition button.
 * OnClickClose, also reached through OnBack, destroys the generated children and has the scene
 * restore its main description.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Panel_CollectionInfo : PopupPanel {

    [SerializeField] UI2DSprite _collectionImage;
    [SerializeField] GameObject _sprites;
    [SerializeField] UIProgressBar _progressBar;
    [SerializeField] UILabel _effectLabel;
    [SerializeField] GameObject _descForCollection;
    [SerializeField] UILabel _collectionTitle;
    [SerializeField] UILabel _collectionDesc;
    [SerializeField] GameObject _descForSkin;

    [SerializeField]
    GameSprite _skinSprite;
    [SerializeField]
    UILabel _skinDesc;
    [SerializeField]
    UILabel _haveOrNot;
    [SerializeField]
    UIImageButton _goShopButton;

    [SerializeField]
    UIImageButton _goLabButton;

    ResourceCollection _collection;

    Scene_Collection _scene;

    ResourceItem _curShowingItem;

    public void Init(Scene_Collection scene, ResourceCollection collection)
    {
        _scene = scene;

        _collection = collection;

        _collectionImage.sprite2D = scene.GetSprite(collection.spriteName);
        _effectLabel.text = collection.rewardDesc;

        // Opening always starts in collection mode; the skin description stays hidden until a skin
        // is clicked.
        Utility.SetActive(_descForCollection, true);
        _collectionTitle.text = collection.name;
        _collectionDesc.text = collection.desc;
        Utility.SetActive(_descForSkin, false);

        List<ResourceCollection.Skin> skins = collection.skins;
        int skinCount = skins.Count;

        int numHasSkin = 0;
        UISprite blinder;

        for(int index = 0; index < skins.Count; ++index)
        {
            GameObject go = NGUITools.AddChild(_sprites);
            go.name = string.Concat(index);

            // Only skins the player lacks get a blinder, and owned ones are counted for the
            // progress bar instead. The blinder atlas is loaded from a path built from the
            // collection id, once for each unowned skin.
            if (!GameManager.Get().myPlayer.hasInfiniteItem(skins[index].itemID))
            {
                string spriteName = skins[index].blinderSpriteName;
                blinder = go.AddComponent<UISprite>();
                GameObject atlasGo = Utility.LoadResource(string.Concat("UI/Collection/", _collection.id, "/PF_CollectionBlinderAtlas"), typeof(GameObject)) as GameObject;
                blinder.atlas = atlasGo.GetComponent<UIAtlas>();
                blinder.spriteName = spriteName;
                blinder.depth = 2;
                blinder.SetDimensions(1024, 600);
            }
            else
            {
                numHasSkin++;
            }
            // Every child, owned or not, gets a widget, a trigger collider sized and placed from
            // the skin's data, and a click handler, so owned skins stay clickable too.
            UIWidget widget = go.AddComponent<UIWidget>();

            widget.depth = 2;

            BoxCollider collider = go.AddComponent<BoxCollider>();
            collider.size = skins[index].blinderColliderSize;
            collider.center = skins[index].blinderColliderPos;
            collider.isTrigger = true;

            CollectionInfoButtonScript script = go.AddComponent<CollectionInfoButtonScript>();
            script.skinID = skins[index].itemID;
            script.panel = this;
            UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
            // The delegate names OnClickSkin as a string, so renaming that method breaks the
            // click.
            EventDelegate onClick = new EventDelegate(script, "OnClickSkin");
            trigger.onClick.Add(onClick);

        }

        // The value is the fraction of skins owned, e.g. 2 of 3 gives 0.667. The bar is hidden
        // once every skin is owned. With no skins, 0/0f is NaN, but the bar is hidden then as well
        // because 0 equals 0.
        _progressBar.value = numHasSkin / (float)skinCount;

        Utility.SetActive(_progressBar, numHasSkin != skinCount);
    }

    public void ShowSkinInfo(int skinID)
    {
        Utility.SetActive(_descForCollection, false);
        Utility.SetActive(_descForSkin, true);
        ResourceItem skin = ResourceManager.Get().getItemByID(skinID);
        bool gettableShop = skin.GettableInShop();
        bool gettableLab = skin.GettableInLab();

        _curShowingItem = skin;

        ResourceUnit unit = ResourceManager.Get().getUnitByID(skinID);
        // The sprite is scaled to 2 before playing and set back to 1 afterwards for any type other
        // than ONI_SKIN, so only that type shows enlarged.
        _skinSprite.transform.localScale = new Vector3(2, 2, 2);
        _skinSprite.resourceSprite = unit.sprite;
        _skinSprite.actionName = "Idle";

        _skinSprite.Play(-1);

        if(skin.type != ResourceItem.Type.ONI_SKIN)
        _skinSprite.transform.localScale = new Vector3(1, 1, 1);

        _skinDesc.text = SkinDescBuilder(skin, gettableShop, gettableLab);

        if (GameManager.Get().myPlayer.hasInfiniteItem(skinID))
        {
            _haveOrNot.text = LocalizerUtility.Localized("Collection5");
            Utility.SetActive(_goShopButton, false);
            Utility.SetActive(_goLabButton, false);
        }
        else
        {
            // For an unowned skin the shop button is the default. The lab button replaces it only
            // when the item is gettable in the lab but not in the shop. If the item is gettable in
            // neither, the shop button still shows.
            _haveOrNot.text = LocalizerUtility.Localized("Collection6");
            Utility.SetActive(_goShopButton, true);
            Utility.SetActive(_goLabButton, false);

            if (!gettableShop && gettableLab)
            {
                Utility.SetActive(_goShopButton, false);
                Utility.SetActive(_goLabButton, true);
            }
        }
    }

    string SkinDescBuilder(ResourceItem skin, bool gettableShop, bool gettableLab)
    {
        string temp;

        string desc = LocalizerUtility.Localized("Collection2") +
            Constants.BLACK + "[" + ((skin.type == ResourceItem.Type.HUMAN_SKIN) ? LocalizerUtility.Localized("Acquisition2") : LocalizerUtility.Localized("Collection7")) + "]" + Constants.END;

        desc += LocalizerUtility.Localized("Acquisition2") + '\n' + Constants.BLUE + skin.name + Constants.END + "\n\n";

        // The first match wins: default items get their own text, then shop plus lab, then lab
        // only. Everything else, including items gettable nowhere, falls back to the shop text.
        if (Constants.ItemID.IsDefaultItem(skin.id))
            temp = LocalizerUtility.Localized("Collection4");

        else if (gettableShop && gettableLab)
            temp = LocalizerUtility.Localized("Shop43") + ", " + LocalizerUtility.Localized("Collection10");

        else if (gettableLab)
            temp = LocalizerUtility.Localized("Collection10");

        else
            temp = LocalizerUtility.Localized("Shop43");

        desc += LocalizerUtility.Localized("Shop42") + '\n' + Constants.BLUE + temp;

        return desc;
    }

    public void OnClickClose()
    {
        int childNum = _sprites.transform.childCount;

        // The loop runs childCount - 1 times and always removes index 1, so the child at index 0
        // is kept. For example, with 4 children there are three destroy calls.
        for (int i = 0; i < childNum - 1; i++)
        {
            NGUITools.Destroy(_sprites.transform.GetChild(1).gameObject);
        }
        Utility.SetActive(this, false);
        _scene.ChangeMainDesc();
    }

    public void GoShop()
    {
        // The second argument is 0 for an ONI_SKIN and 1 for any other type.
        AwesomeSceneManager.Get().LoadShop(1, ((!(_curShowingItem.type == ResourceItem.Type.ONI_SKIN)) ? 1 : 0));
    }

    public void GoLab()
    {
        AwesomeSceneManager.Get().Load("Scene_LabHome");
    }

    public override bool OnBack()
    {
        // Returns true only when the panel was open and has been closed here.
        if (isOpen)
        {
            OnClickClose();
            return true;
        }
        return false;
    }
   
}
