/*
 * Shows the action animations that belong to one skin as a grid of cells, with a count of owned
 * actions and an animated preview of the skin's unit sprite. Initialize must store the skin before
 * the popup opens, because opening calls Refresh, which reads it at once. Refresh rebuilds every
 * cell, and each cell reports clicks back through OnSelectAction, which updates the highlight on
 * all cells and previews the chosen action. Closing clears the grid so the next open starts from
 * an empty, top-scrolled layout.
 */
using lesiam;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ShopAction : PopupBase
{
    /// <summary>
    /// Filled with the owned count and the length of the filtered action list, each in its own
    /// color span, so 2 owned of 5 reads as 2/5.
    /// </summary>
    private const string COUNT_FORMAT = "<color=#FFFE01>{0}</color><color=#606060>/{1}</color>";
    private const string DOWN = "down";
    private const string DOWN_IDLE = "down_idle";

    [SerializeField] private FreeWidthGridLayout _layout;
    [SerializeField] private ScrollRect          _scrollRect;
    [SerializeField] private GameSprite          _sprite;
    [SerializeField] private Text                _skinName;
    [SerializeField] private Text                _actionCount;
    [SerializeField] private ActionCell          _actionCellPrefab;
    [SerializeField] private Scene_Shop          _scene;

    private ResourceItem _skin;

    private List<ActionCell> _children = new List<ActionCell>();
    private ActionCell       _selected;

    /// <summary>
    /// Sprite scale for skins that are not of the SkinChange type; SkinChange skins get a scale of
    /// 1.
    /// </summary>
    private static readonly Vector2 HUMAN_SCALE = new Vector2(2.5f, 2.5f);

    public void OnSelectAction(ActionCell selected)
    {
        // Clicking the already selected cell does nothing, so its preview is not restarted.
        if (_selected == selected) return;

        _selected = selected;

        for (var i = 0; i < _children.Count; i++)
        {
            var child = _children[i];

            if (child == _selected)
            {
                _selected.RefreshSelected();
                Preview(_selected.resItem.actionName);
            }
            else
            {
                child.RefreshNotSelected();
            }
        }
    }

    public override void OnPopupOpen()
    {
        Refresh();
    }

    public override void OnPopupClose()
    {
        Clear();
    }

    public void Initialize(ResourceItem skin)
    {
        _skin = skin;
    }

    private void Clear()
    {
        _layout.Clear();
        _children.Clear();
        // 1 is the top of the scroll area in Unity's normalized scroll position.
        _scrollRect.verticalNormalizedPosition = 1.0f;
    }

    public void Refresh()
    {
        Clear();

        var actionList  = GetActionList(_skin);
        var actionCount = GetActionCount(actionList);

        _skinName.text   = _skin.name;
        _actionCount.text = string.Format(COUNT_FORMAT, actionCount, actionList.Count);

        var unitItem = ResourceManager.Get().getUnitByID(_skin.unitID);

        if (unitItem != null)
        {
            _sprite.resourceSprite = unitItem.sprite;
            if ((int) _skin.type == ResourceType.SkinChange)
                _sprite.SetFixedScale(true, new Vector2(1, 1));
            else
                _sprite.SetFixedScale(true, HUMAN_SCALE);
        }
        else
            Utility.LogWarning("Scene_Shop.ItemNotExist");

        // Owned actions come first, each group in ascending ID order; for example IDs 5, 3, 9 with
        // only 9 owned sort to 9, 3, 5, since the negated true.CompareTo(false) gives -1 and puts
        // the owned ID ahead.
        actionList.Sort(delegate (int a, int b)
        {
            var myPlayer = GameManager.Get().myPlayer;
            var hasA = myPlayer.hasValidItem(a);
            var hasB = myPlayer.hasValidItem(b);

            if (hasA == hasB)
            {
                if (a < b) return -1;
                if (a > b) return 1;

                return 0;
            }

            return -hasA.CompareTo(hasB);
        });

        for (var i = 0; i < actionList.Count; i++)
        {
            var actionId = actionList[i];

            var resItem = ResourceManager.Get().getItemByID(actionId);

            var cell = _layout.AddFromPrefab<ActionCell>(_actionCellPrefab.rectTransform);
            cell.Initialize(resItem, _scene);
            cell.SetPopup(this);
            _children.Add(cell);
        }

        // Resets the preview to the idle action first, so an empty list leaves the sprite idle;
        // with cells, the first one is then selected and previewed.
        Preview(null);

        if (_children.Count > 0)
        {
            OnSelectAction(_children[0]);
        }
    }

    private void Preview(string actionName)
    {
        if (_sprite.resourceSprite == null)
            return;

        if (Utility.IsNullOrEmpty(actionName))
        {
            _sprite.actionName = GameConstant.IDLE_ACTION;
            _sprite.Play();
        }
        else
        {
            _sprite.actionName = actionName;

            if (_sprite.HasAction(actionName))
                _sprite.Play();
            else
            {
                // If the sprite lacks the action it is stopped, and its action name falls back to
                // the idle-down action when that exists, without playing it.
                _sprite.Stop();

                if (_sprite.HasAction(GameConstant.IDLE_DOWN_ACTION))
                    _sprite.actionName = GameConstant.IDLE_DOWN_ACTION;
            }
        }
    }

    public static List<int> GetActionList(ResourceItem resItem)
    {
        // ToList copies the skin's IDs, so the removal below leaves the skin's own list untouched.
        var idList = resItem.actionIDList.ToList();

        // Drops IDs with no resource entry and hidden actions the player does not own; owned
        // actions stay even when hidden.
        idList.RemoveAll(delegate (int actionId)
        {
            var actionItem = ResourceManager.Get().getItemByID(actionId);

            if (actionItem == null)
                return true;

            var inInventory = GameManager.Get().myPlayer.hasValidItem(actionItem.id);

            if (inInventory == true)
                return false;

            if (actionItem.visible == false)
                return true;

            return false;
        });

        return idList;
    }

    public static int GetActionCount(List<int> actionList)
    {
        // Counts IDs the player validly holds; Refresh passes the filtered list, so the count
        // cannot exceed that list's length.
        var actionCount = 0;

        for (var i = 0; i < actionList.Count; i++)
        {
            if (GameManager.Get().myPlayer.hasValidItem(actionList[i]))
                actionCount++;
        }

        return actionCount;

    }
}
