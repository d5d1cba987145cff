/*
 * Represents one clickable entry in a collection scroll list. Init binds the entry to the scene
 * and a collection ID, drops any blinder sprites left from earlier use, and loads the localized
 * completion stamp. A click passes the stored ID to the scene's ShowInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionCell : MonoBehaviour
{
    public GameObject thisCell;
    public UITexture completeMark;
    public GameObject sprites;
    public UI2DSprite originImage;
    public UISprite frame;
    public UILabel title;
    public List<UISprite> blinders = new List<UISprite>();
    Scene_Collection _scene;

    public int collectionID;

    public void Init(Scene_Collection scene, int collectionID, UIDraggablePanel2 scrollView)
    {
        _scene = scene;

        this.collectionID = collectionID;
        GetComponent<UIDragScrollView>().scrollView = scrollView;

        thisCell.SetActive(true);

        // Blinders are destroyed and the list emptied before the -1 check, so even a hidden
        // placeholder cell keeps none.
        for (int i = 0; i < blinders.Count; ++i)
        {
            NGUITools.Destroy(blinders[i].gameObject);
        }
        blinders.Clear();

        // An ID of -1 marks an empty slot: the cell is hidden and no stamp texture is loaded.
        if (collectionID == -1)
        {
            thisCell.SetActive(false);
            return;
        }

        completeMark.mainTexture = Utility.LoadResource(Localizer.LocalizingPath() + "/Lobby/CollectionTroptyStamp.tga", typeof(Texture2D)) as Texture2D;

    }
    public void OnClickCell()
    {
            _scene.ShowInfo(collectionID);
       
    }
}
