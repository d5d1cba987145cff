/*
 * Reveal panel for a newly gained collection. Init copies the collection's image, reward text,
 * name and description into the panel, then hides the sprites, effects, description and close
 * button. ObjectActivate turns those five back on. InfoPanelCall hands the stored collection id to
 * the scene's ShowInfoPost, and Close only deactivates the panel.
 */
using UnityEngine;

public class Panel_GetCollectionAnimation : MonoBehaviour {
    Scene_Collection _scene;
    [SerializeField] UI2DSprite _collectionImage;
    [SerializeField] UILabel _bigEffectLabel;
    [SerializeField] UILabel _effectLabel;
    [SerializeField] UILabel _collectionTitle;
    [SerializeField] UILabel _collectionDesc;
    [SerializeField] GameObject _sprites;
    [SerializeField] GameObject _effect2;
    [SerializeField] GameObject _effect;
    [SerializeField] GameObject _desc;

    [SerializeField] GameObject _closeBtn;

    ResourceCollection _collection;

    public void Init(Scene_Collection scene, ResourceCollection collection)
    {
        _scene = scene;

        _collection = collection;

        _collectionImage.sprite2D = scene.GetSprite(collection.spriteName);
        // The same reward text fills both effect labels.
        _bigEffectLabel.text = collection.rewardDesc;
        _effectLabel.text = collection.rewardDesc;
        _collectionTitle.text = collection.name;
        _collectionDesc.text = collection.desc;

        _sprites.SetActive(false);
        _effect2.SetActive(false);
        _effect.SetActive(false);
        _desc.SetActive(false);
        _closeBtn.SetActive(false);
        

    }

    public void ObjectActivate()
    {
        _sprites.SetActive(true);
        _effect2.SetActive(true);
        _effect.SetActive(true);
        _desc.SetActive(true);
        _closeBtn.SetActive(true);
    }

    public void InfoPanelCall()
    {
        // Init must have run first, since it sets both _scene and _collection.
        _scene.ShowInfoPost(_collection.id);
    }
    public void Close()
    {
        Utility.SetActive(this, false);
    }


}
