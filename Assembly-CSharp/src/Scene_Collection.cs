/*
 * Runs the collection screen: a horizontally scrolling list of collection cells, each showing its
 * item art, one blinder overlay per skin, and a complete mark when the player owns every skin's
 * infinite item. When a drag ends, the list snaps to a cell, skips cells whose collectionID is 0,
 * and highlights the centered cell. Tapping the centered cell opens the info panel, or the
 * completion animation once. A per-player, per-collection PlayerPrefs key holds a DirectionStatus
 * value. The static UpdateCompleteStatus and DoesLobbyNoticeOn refresh those keys outside the
 * scene and report whether any completed collection has not yet played its animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_Collection : Scene_Base
{
    [SerializeField]
    UILabel _description;
    
    [SerializeField]
    UIDraggablePanel2 _scrollView;
    
    [SerializeField]
    UICenterOnChild _centeredScrollView;
    
    [SerializeField]
    Panel_CollectionInfo _infoPanel;
    
    [SerializeField]
    Panel_GetCollectionAnimation _animationPanel;
    
    [SerializeField]
    GameObject _panelBottom;
    
    /// <summary>
    /// The cell the centered scroll view settled on; ShowInfo only acts on taps that match it.
    /// </summary>
    CollectionCell _currCell;

    /// <summary>
    /// Starts at -1 so the first ChangeMainDesc call accepts any of the five descriptions.
    /// </summary>
    int _lastDesc = -1;
    
    /// <summary>
    /// These values are stored in PlayerPrefs as ints, so reordering members would change what
    /// saved keys mean.
    /// </summary>
    enum DirectionStatus
    {
        NotComplete,
        CompleteNotPlay,
        CompletePlayed,
    };

    public override void Awake()
    {
        // Opened without the init scene loaded, this loads the init scene and returns before
        // base.Awake, so nothing else here runs.
        if (!GameManager.Get().isSceneInitLoaded)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("1_Init_Scene");
            return;
        }

        base.Awake();

        AndroidManager.ShowBannerAd(false);

        if (GameManager.Get().showSnow)
        {
            ShowBackgroundParticle();
        }
    }

    void Start()
    {
        base.Start();

        InitScrollView();

        // The list is shifted before Recenter so the snap picks a cell, and Recenter must run
        // before centeredObject is read.
        _scrollView.MoveRelative(new Vector3(-200.0f, 0.0f, 0.0f));
        _centeredScrollView.Recenter();
        _currCell = _centeredScrollView.centeredObject.GetComponent<CollectionCell>();
        _currCell.frame.spriteName = "collection_frame_active";            

        ChangeMainDesc();

        // The bottom panel stays hidden during the tutorial and is shown again by handleEvent on
        // TUTORIAL_FINISHED.
        if (TutorialManager.Get().HaveToShowTutorial(this))
        {
            _panelBottom.SetActive(false);

            TutorialManager.Get().ShowTutorial(this);
        }
    }


    void InitScrollView()
    {
        // Sets the drag-finished handler before the list is built.
        InitFinishCallback();

        List<ResourceCollection> lst = new List<ResourceCollection>(ResourceManager.Get().collections.Values);

        // Adds an entry with id -1 at the front of the list; ShowInfo ignores taps on a cell with
        // that id.
        ResourceCollection trans = new ResourceCollection(-1);
        lst.Insert(0, trans);

        // Excluded collections are dropped after the insert, so the list count and the index the
        // callback receives both skip them.
        lst.RemoveAll((ResourceCollection collection) => collection.isExcluded == true);
        
        _scrollView.RemoveAll();

        Utility.SetActive(_scrollView, true);

        _scrollView.Init(lst.Count,
            (UIListItem listItem, int index) =>
            {
                ResourceCollection item = lst[index];

                CollectionCell target = listItem.Target.GetComponent<CollectionCell>();
                target.Init(this, item.id, _scrollView);

                ResourceCollection data = ResourceManager.Get().GetCollectionById(item.id);

                // When no collection is found for the id, the cell keeps only what Init set up and
                // gets no art or blinders.
                if (data == null)
                {
                    return;
                }

                UI2DSprite image;
                GameObject sprites;
                UISprite frame;
                UILabel title;
                UITexture completeMark;
                List<UISprite> blinders;

                completeMark = target.completeMark;

                image = target.originImage;
                sprites = target.sprites;

                frame = target.frame;
                title = target.title;

                blinders = target.blinders;

                image.sprite2D = GetSprite(item.spriteName);
                image.MakePixelPerfect();
                frame.spriteName = "collection_frame_blind";
                title.text = item.name;

                int completeCount = 0;
                List<ResourceCollection.Skin> skins = item.skins;

                for (int i = 0; i < skins.Count; ++i)
                {
                    UISprite blinder;
                    
                    string blinderSpriteName;
                    
                    // Counts owned skins; the complete mark shows only when the count equals the
                    // number of skins, which also holds for a collection with no skins (0 == 0).
                    if (GameManager.Get().myPlayer.hasInfiniteItem(skins[i].itemID))
                    {
                        completeCount++;
                    }

                    blinderSpriteName = skins[i].blinderSpriteName;

                    blinder = NGUITools.AddChild<UISprite>(sprites);

                    // The blinder atlas path is built from the collection id, so each collection
                    // has its own atlas folder.
                    GameObject go = Utility.LoadResource(string.Concat("Collection/Collection_Blinder/Col_Blinder", item.id, "/Atlas_Col_Blind"), typeof(GameObject), true) as GameObject;

                    blinder.atlas = go.GetComponent<UIAtlas>();
                    blinder.spriteName = blinderSpriteName;

                    blinder.depth = 2;
                    blinder.SetDimensions(1024, 600);
                    blinders.Add(blinder);
                }

                if (completeCount != skins.Count)
                {
                    Utility.SetActive(completeMark, false);
                }
                else
                {
                    Utility.SetActive(completeMark, true);
                }
            }, false);
    }


    void InitFinishCallback()
    {
        _scrollView.onDragFinished = delegate
        {
            CollectionCell[] arritem;
            
            _centeredScrollView.Recenter();
            _currCell = _centeredScrollView.centeredObject.GetComponent<CollectionCell>();

            // A cell with collectionID 0 must not stay selected: the list moves 400 units away
            // from it, right for the cell named Collection_Trans and left otherwise, then
            // recenters again.
            if (_currCell.collectionID == 0)
            {
                if (_currCell.name == "Collection_Trans")
                {
                    _scrollView.MoveRelative(new Vector3(400.0f, 0.0f, 0.0f));
                }
                else
                {
                    _scrollView.MoveRelative(new Vector3(-400.0f, 0.0f, 0.0f));
                }

                _centeredScrollView.Recenter();
                _currCell = _centeredScrollView.centeredObject.GetComponent<CollectionCell>();
            }

            // Every cell frame is reset before the current one is set to active, so exactly the
            // centered cell is highlighted.
            arritem = _scrollView.GetComponentsInChildren<CollectionCell>();
            for (int i = 0; i < arritem.Length; ++i)
            {
                arritem[i].frame.spriteName = "collection_frame_blind";
            }

            _currCell.frame.spriteName = "collection_frame_active";
        };
    }


    public void ShowInfo(int collectionId)
    {
        // Taps on cells other than the centered one do nothing.
        if (collectionId == _currCell.collectionID)
        {
            if (collectionId == -1)
            {
                return;
            }

            if (IsNewComplete(collectionId))
            {
                // The status is set to CompletePlayed before the animation starts, so a later tap
                // opens the info panel instead.
                string directionKey = string.Concat(PlayerPrefsKeys.DIRECTION_STATUS_KEYS, GameManager.Get().myPlayer.id, "_", collectionId);

                PlayerPrefs.SetInt(directionKey, (int)DirectionStatus.CompletePlayed);

                ShowAnimation(collectionId);
            }
            else
            {
                ShowInfoPost(collectionId);
            }
        }


    }
    
    
    public void ShowInfoPost(int collectionId)
    {
        ResourceCollection resourceCollection = ResourceManager.Get().GetCollectionById(collectionId);

        Utility.SetActive(_infoPanel, true);

        _infoPanel.Init(this, resourceCollection);
    }


    public void ShowAnimation(int collectionId)
    {
        ResourceCollection resourceCollection = ResourceManager.Get().GetCollectionById(collectionId);

        Utility.SetActive(_animationPanel, true);
        
        _animationPanel.Init(this, resourceCollection);
    }

    public void ChangeMainDesc()
    {
        int rand = 0;

        // Next() is non-negative, so % 5 gives 0 to 4; the loop repeats until the pick differs
        // from the previous one.
        do
        {
            System.Random rnd = new System.Random();
            rand = rnd.Next() % 5;
        } while (_lastDesc == rand);

        // Shows one of the five localized description strings with a typewriter effect.
        UITypeTextUtility.TypeText(_description, LocalizerUtility.Localized("STR_COLLECTION_MAIN_DESC_" + rand), 0.05f, null);

        _lastDesc = rand;
    }


    public void SkipTypeTextEffect()
    {
        UITypeTextUtility.SkipTypeText(_description);
    }


    static bool IsNewComplete(int collectionId)
    {
        // An absent key reads as NotComplete, so only a stored CompleteNotPlay counts as new.
        string key = string.Concat(PlayerPrefsKeys.DIRECTION_STATUS_KEYS, GameManager.Get().myPlayer.id, "_", collectionId);

        //0 is not complete
        //1 is complete
        //2 is complete but performed
        return (PlayerPrefs.GetInt(key, (int)DirectionStatus.NotComplete) == (int)DirectionStatus.CompleteNotPlay);
    }


    static void UpdateCompleteStatus()
    {
        // Keys are numbered by list position plus one rather than by the collection's id field.
        List<ResourceCollection> colList = new List<ResourceCollection>(ResourceManager.Get().collections.Values);
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        string key;

        bool hasSavedStatus = false;

        for (int i = 0; i < colList.Count; i++)
        {
            key = string.Concat(PlayerPrefsKeys.DIRECTION_STATUS_KEYS, myPlayer.id, "_", i + 1);

            //현재 collection이 모든 skin을 완료했는지를 검사
            List<ResourceCollection.Skin> skinList = colList[i].skins;
            bool curCheck = true;

            for (int j = 0; j < skinList.Count; j++)
            {
                if (!myPlayer.hasInfiniteItem(skinList[j].itemID))
                {
                    curCheck = false;
                }
            }

            // hasSavedStatus becomes true once any key checked so far in this pass already
            // existed.
            if (PlayerPrefs.HasKey(key))
                hasSavedStatus = true;

            // Any collection missing a skin is reset to NotComplete.
            if (!curCheck)
            {
                PlayerPrefs.SetInt(key, 0);
                continue;
            }

            // A newly complete collection with no key gets CompleteNotPlay if an earlier or
            // current key existed, otherwise CompletePlayed. On a first run with no keys, every
            // complete collection is stored as 2 and plays no animation.
            if (!PlayerPrefs.HasKey(key))
            {
                if(hasSavedStatus)
                    PlayerPrefs.SetInt(key, 1);
                else
                    PlayerPrefs.SetInt(key, 2);
            }

            // Only a stored 0 can still read 0 here. For example, collection 1 stored as 0 that is
            // now complete becomes 1 and triggers the notice.
            if (PlayerPrefs.GetInt(key) == 0)
            {
                PlayerPrefs.SetInt(key, 1);
            }
        }
    }



    public static bool DoesLobbyNoticeOn()
    {
        Scene_Collection.UpdateCompleteStatus();

        // Checks keys 1 through Count, matching the numbering used by UpdateCompleteStatus.
        for (int i = 0; i < ResourceManager.Get().collections.Count; i++)
        {
            //collection complete but not performed
            string key = string.Concat(PlayerPrefsKeys.DIRECTION_STATUS_KEYS, GameManager.Get().myPlayer.id, "_", i + 1);
            if (PlayerPrefs.GetInt(key, (int)DirectionStatus.NotComplete) == (int)DirectionStatus.CompleteNotPlay)
                return true;
        }

        return false;
    }
    
    public override void OnBack()
    {
        if (GameManager.Get().HighEnd)
            Scene_Base.needToUnload.Add("BackgroundParticle");
        
        // If OnBackBase reports that it handled the back action, the lobby is not loaded.
        if (OnBackBase()) return;
        
        AwesomeSceneManager.Get().LoadLobby(false);
    }
    
    public Sprite GetSprite(string spriteName)
    {
        // The name fills both placeholders, e.g. "3" gives
        // "Collection/Collection_Item/Item3/Atlas_Item3".
        return Utility.LoadResource(string.Format("Collection/Collection_Item/Item{0}/Atlas_Item{0}", spriteName), typeof(Sprite), true) as Sprite;        
    }    

    public override void handleEvent(GameEvent e)
    {
        base.handleEvent(e);

        if (e.type == GameEventType.TUTORIAL_FINISHED)
        {            
            _panelBottom.SetActive(true);            
            ChangeMainDesc();
        }
    }
}
