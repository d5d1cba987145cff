/*
 * Opens a popup that lists the skins a given lab level can unlock. It copies every resource item,
 * keeps only the two skin types inside the lab's inclusive level range, sorts them by lab level
 * and fills the scroll panel with one LabSkinCell per item.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_GettableSkinList : PopupPanel
{
    public UIDraggablePanel2 draggablePanel;
    public UILabel panelName;

    public void Initialize(int labLevel)
    {
        ResourceLab lab = ResourceManager.Get().GetLabByLevel(labLevel);
        // An unknown level returns before the panel is shown.
        if (lab == null)
            return;

        Utility.SetActive(this, true);

        List<ResourceItem> lst = new List<ResourceItem>(ResourceManager.Get().items.Values);

        // Walks backward so RemoveAt does not shift unvisited entries.
        int index = lst.Count - 1;

        while (index >= 0)
        {
            ResourceItem temp = lst[index];
            if (temp.type != ItemManager.Types.INFINITE_NORMAL_COLOR && temp.type != ItemManager.Types.UNIT_AND_COLOR)
            {
                lst.RemoveAt(index);
            }

            --index;
        }

        int skinLevelFrom = lab.skinLevelFrom;
        int skinLevelTo = lab.skinLevelTo;

        index = lst.Count - 1;

        while (index >= 0)
        {
            ResourceItem temp = lst[index];
            // Range is inclusive: with from 3 and to 5, items at levels 2, 3, 5 and 6 leave 3 and
            // 5.
            if (temp.labLevel < skinLevelFrom || temp.labLevel > skinLevelTo)
            {
                lst.RemoveAt(index);
            }

            --index;
        }

        // Ascending by labLevel; List.Sort is unstable, so equal levels may come in any order.
        lst.Sort((a, b) =>
        {
            if (a.labLevel < b.labLevel)
                return -1;

            else if (a.labLevel == b.labLevel)
                return 0;

            else
                return 1;
        });

        panelName.text = string.Format(LocalizerUtility.Localized("SKIN_LEVEL_LIST"), string.Format("1~{0}", labLevel.ToString()));

        // Clears the previous cells before rebuilding.
        draggablePanel.RemoveAll();

        Utility.SetActive(draggablePanel, true);

        // The callback binds the cell at idx to lst[idx], using the filtered list the lambda
        // captures.
        draggablePanel.Init(lst.Count, (listItem, idx) =>
        {
            ResourceItem test = lst[idx];
            LabSkinCell cell = listItem.Target.GetComponent<LabSkinCell>();
            cell.Init(test, this.draggablePanel);
        }, false);
        draggablePanel.ResetPosition();
    }



    public void OnClickOkButton()
    {
        Utility.SetActive(this, false);
    }

    public override bool OnBack()
    {
        if (!isOpen)
            return false;
        OnClickOkButton();
        return true;
    }
}
