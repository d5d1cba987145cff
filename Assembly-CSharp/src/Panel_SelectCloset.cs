/*
 * Lists the local player's closets as cells in a horizontal grid. RefreshUI reloads and sorts the
 * closets, then adds one prefab copy for each closet with any item set and sizes the scroll
 * content to fit. Closing through the OK button or a back press hands control back to the game
 * scene and sends a closet-effect-off message. OnDestroy also sends that message while the game
 * scene exists.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class Panel_SelectCloset : PopupPanel
{
    [SerializeField]
    private GameObject _prefab;
    [SerializeField]
    private GridLayoutGroup _scrollLayout;
    [SerializeField]
    private GameObject _emptyString;

    private List<TCloset> _closets = null;

    void ReloadClosets()
    {
        _prefab.SetActive(false);
        _closets = GameManager.Get().myPlayer.tplayer.@private.closets;
        // Sorts the list it got from the player data in place, by ascending closet id.
        _closets.Sort((a, b) =>
        {
            return a.closetID.CompareTo(b.closetID);
        });
    }

    void AddClosetsToScrollView()
    {
        float scrollX = 0;
        bool isEmpty = true;
        for (int index = 0; index < _closets.Count; ++index)
        {
            TCloset closet = _closets[index];

            // A closet with all five item ids at -1 holds nothing and gets no cell.
            if (closet.auraID == -1 && closet.chatBalloonID == -1 && closet.nameTagID == -1 &&
                closet.skinID == -1 && closet.wingID == -1)
                continue;

            GameObject go = GameObject.Instantiate(_prefab);
            go.GetComponent<ClosetPrefab>().Init(this, closet);
            go.transform.SetParent(_scrollLayout.transform);
            go.SetActive(true);

            // SetParent keeps world scale by default, so local scale is reset to keep the cell at
            // prefab size.
            go.transform.localScale = Vector3.one;
            
            // Each cell adds one cell width plus spacing: three cells of width 200 with spacing 10
            // give 630.
            scrollX += _scrollLayout.cellSize.x + _scrollLayout.spacing.x;
            isEmpty = false;
        }

        RectTransform rectTransform = _scrollLayout.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(scrollX, 0);

        _emptyString.SetActive(isEmpty);
    }

    public void OnClickOKBtn()
    {
        OnClose(true);
    }

    void OnDestroy()
    {
        if(Scene_Game.Get() != null)
        {
            Scene_Game.Get().SendUseClosetEffect(false);
        }
    }

    public void OnClose(bool sendEffectPacket)
    {
        Scene_Game.Get().SetController(true);

        Utility.SetActive(this, false);

        Scene_Game.Get().refresh();

        if (sendEffectPacket)
            Scene_Game.Get().SendUseClosetEffect(false);
    }

    public void RefreshUI()
    {
        ReloadClosets();

        AddClosetsToScrollView();
    }

    public override bool OnBack()
    {
        // Returns false when closed so the back press is handled elsewhere; true means this panel
        // consumed it.
        if (!isOpen)
            return false;
        
        OnClose(true);
        return true;
    }
}
