/*
 * Shows a fixed set of ladder switch widgets and fills them from server switch records. Show
 * activates the panel and initialises each slot with its index, SetSwitchInfos routes each record
 * to the slot its type selects, and Reset hides every slot and then the panel.
 */
using UnityEngine;

public class Panel_LadderSwitch : MonoBehaviour
{
    [SerializeField]
    private SwitchInfo[]             _switchInfos;

    // Public Basic
    public void                      Show()
    {
        Utility.SetActive(this, true);

        // Assumes _switchInfos holds at least SwitchInfo.Type.COUNT entries.
        for (var i = 0; SwitchInfo.Type.COUNT > i; ++i)
        {
            _switchInfos[i].init(i);
        }
    }

    public void                      SetSwitchInfos(System.Collections.Generic.List<lesiam.TSwitchInfo> infos)
    {
        for (var i = 0; i < infos.Count; ++i)
        {
            var info = infos[i];
            // The record's type is the array index, so it must lie within _switchInfos.
            _switchInfos[info.type].SetInfo(info.hp, info.attacked);
        }
    }

    public void                      Reset()
    {
        for (var i = 0; SwitchInfo.Type.COUNT > i; ++i)
        {
            Utility.SetActive(_switchInfos[i], false);
        }
        Utility.SetActive(this, false);
    }
}
