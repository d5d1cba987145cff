/*
 * Fills the save-data panel from the mode manager passed to Init. Init must run before OnShow,
 * which pulls the current mode info. OnShow activates the panel and refreshes the labels only when
 * that info has save data. Refresh rebuilds the revive-item icons from scratch each time: it
 * destroys the old instances, then creates one per item in the manager's list and registers each
 * one back with the manager.
 */
using System.Collections.Generic;

public class Panel_LoadData : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UILabel                 mapName;
    [UnityEngine.SerializeField]
    private UILabel                 progress;
    [UnityEngine.SerializeField]
    private UILabel                 playTime;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject  reviveItems;
    [UnityEngine.SerializeField]
    private UILabel                 coinCurrentAmount;
    [UnityEngine.SerializeField]
    private UILabel                 coinTotalAmount;
    [UnityEngine.SerializeField]
    private InventoryItemPrefab     InventoryItemPrefab;

    private ModeManager39           _modeManager;
    private ModeManager39.ModeInfo  _modeinfo;
    private List<ResourceItem>      _reviveItemList;
    private List<InventoryItemPrefab>
                                    _reviveitems = new List<InventoryItemPrefab>();

    // Public
    public void                     Init(ModeManager39 modeManager)
    {
        _modeManager = modeManager;
    }

    public void                     OnShow(bool isLobby)
    {
        // An already visible panel is left as it is, so showing it again does not rebuild the
        // icons.
        if (Utility.IsActive(this))
            return;

        _modeinfo = _modeManager.GetModeInfo();
        // With no mode info the panel stays hidden.
        if (_modeinfo == null)
            return;

        Utility.SetActive(this, true);

        if (_modeinfo.hasSaveData)
            Refresh();
    }

    // Private
    private void                    Refresh()
    {
        // 진행상황
        ResourceMap map = ResourceManager.Get().getMapByID(_modeinfo.startMap);
        // An unknown start map gives an empty name rather than an exception.
        mapName.text = (map == null ? "" : map.name);
        progress.text = _modeinfo.progressPercent.ToString();

        // 누적 플레이타임
        playTime.text = _modeManager.GetPlayTime();

        // 부활 아이템
        for (int i = 0; i < _reviveitems.Count; ++i)
        {
            InventoryItemPrefab item = _reviveitems[i];
            // DestroyImmediate removes the old icons at once, so they never sit beside the new
            // ones under the container for the rest of the frame.
            DestroyImmediate(item.gameObject);
        }
        _reviveitems.Clear();

        _reviveItemList = _modeManager.reviveItemList;
        if (_reviveItemList != null)
        {
            for (int i = 0; i < _reviveItemList.Count; ++i)
            {
				ResourceItem ritem = _reviveItemList[i];
                var obj = Instantiate<InventoryItemPrefab>(InventoryItemPrefab);
                // SetParent keeps the world transform by default, so the local scale and position
                // are reset afterwards to fit the container.
                obj.transform.SetParent(reviveItems.transform);
                obj.transform.localScale = UnityEngine.Vector3.one;

                var item = obj.GetComponent<InventoryItemPrefab>();
                item.Init(ritem, InventoryItemPrefab.PrefabType.REVIVE_ITEM_UI_IN_LOAD_DATA, true);

                obj.transform.localPosition = UnityEngine.Vector3.zero;
                Utility.SetActive(obj, true);

                _modeManager.SetLoadDataReviveItemUI(item, true);

                _reviveitems.Add(item);
            }
        }

        // 보유 트로피, 최대 트로피
        coinCurrentAmount.text = _modeinfo.trophy.ToString();
        // The best count follows the localized prefix directly, with no separator added here.
        coinTotalAmount.text = Utility.Get(Multilingual.TYPE.LOAD_DATA_BEST) + _modeinfo.maxTrophy;
    }

    public void OnClickCancel()
    {
        Utility.SetActive(this, false);
    }
}
