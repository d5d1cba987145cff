/*
 * Shows the player's equipped emblem and a grid of owned emblems. Refresh caches the current
 * emblem in myEmblem and fills the top view from the emblem resource table. It then starts the
 * RefreshEmblems coroutine, which rebuilds the grid cells and marks the one matching myEmblem.
 * OnClickUnequip sends an unequip request for the cached emblem, so Refresh must have run before
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lesiam;

public class Panel_Emblem : MonoBehaviour 
{
    public GameObject currentEmblem;
    public GameObject currentNoEmblem;
    public UISprite currentEmblemSprite;
    public UILabel currentEmblemName;
    public UILabel currentEmblemDesc;
    public UILabel currentEmblemCreatedAt;
    public UIButton currentEmblemEquipButton;

    public UILabel emblemCount;
    public GameObject emblemCellPrefab;
    public UIGrid grid;

    /// <summary>
    /// Cached by Refresh; it is null before Refresh runs or when the player has no current emblem
    /// object.
    /// </summary>
    TEmblem myEmblem;

    public void Refresh()
    {
        var myPlayer = GameManager.Get().myPlayer;

        myEmblem = myPlayer.tplayer.@private.currentEmblem;

        // A dataID of -1 means no emblem is equipped, so the empty view is shown.
        bool isOn = myEmblem != null && myEmblem.dataID != -1;

        currentEmblem.SetActive(isOn);
        currentNoEmblem.SetActive(!isOn);

        if (isOn)
        {
            ResourceEmblem emblem = ResourceManager.Get().GetEmblemByID(myEmblem.dataID);

            // Without a resource entry, the emblem view stays active but keeps its previous
            // contents.
            if (emblem != null)
            {
                currentEmblemSprite.atlas = DataManager.get().newEmblemAtlas;
                currentEmblemSprite.spriteName = emblem.imageName;

                currentEmblemName.text = emblem.name;
                // Only emblem 909 has its description formatted with the player's name and couple
                // name.
                currentEmblemDesc.text = (emblem.id == 909 ? string.Format(emblem.desc, myPlayer.tplayer.@public.name, myPlayer.tplayer.@public.coupleName) : emblem.desc);
                currentEmblemCreatedAt.text = string.Format(LocalizerUtility.Localized("TEXT_EMBLEM_DESC") + " {0}", Utility.ToDateFromJava(myEmblem.createdAt));
            }
        }

        // Started by name, so it can be stopped with the same string.
        StartCoroutine("RefreshEmblems");
    }

    public IEnumerator RefreshEmblems()
    {
	    {
            // Resumes on a later frame before building the list.
            yield return new WaitForSeconds(0);

            var myPlayer = GameManager.Get().myPlayer;

            // Copied, so sorting does not reorder the player's own emblem list.
            List<TEmblem> list = new List<TEmblem>(myPlayer.tplayer.@private.emblems);

            // Ascending by createdAt, so the oldest emblem comes first.
            list.Sort((TEmblem a, TEmblem b) =>
            {
                int rst = 0;

                rst = a.createdAt.CompareTo(b.createdAt);

                return rst;
            });

            {
                // Removes the previous cells before rebuilding.
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    var trans = grid.transform.GetChild(i);
                    Destroy(trans.gameObject);
                }
            }

            for (int i = 0; i < list.Count; ++i)
            {
                TEmblem e = list[i];
                ResourceEmblem emblem = ResourceManager.Get().GetEmblemByID(e.dataID);
                UISprite sprite;
                UILabel title;
                UILabel date;
                // Emblems without a resource entry get no cell.
                if (emblem != null)
                {
                    GameObject go = NGUITools.AddChild(grid.transform.gameObject, this.emblemCellPrefab);
                    EmblemCell cell = go.GetComponent<EmblemCell>();

                    cell.Init(e.dataID);
                    go.transform.localPosition = new Vector3(0, 1000, 0);// 떨어져인는 이미지가 그려지지 않게..

                    NGUITools.SetActive(go, true);
                    NGUITools.SetActiveChildren(go, true);

                    sprite = cell.emblemSprite;
                    sprite.atlas = DataManager.get().newEmblemAtlas;
                    sprite.spriteName = emblem.imageName;

                    title = cell.emblemName;
                    title.text = emblem.name;

                    date = cell.createdAt;
                    date.text = string.Format(LocalizerUtility.Localized("TEXT_EMBLEM_DESC") + " {0}", Utility.ToDateFromJava(e.createdAt));

                    // Highlights the cell whose dataID matches the equipped emblem.
                    cell.SetUsing(myEmblem != null && myEmblem.dataID == e.dataID);
                }
            }

            // Asks the grid to lay out the new cells.
            grid.repositionNow = true;
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickUnequip()
    {
        // No request is sent when no emblem is cached.
        if (myEmblem != null) {
            const Packet.Type type = Packet.Type.EquipEmblem;
            EquipEmblem info = new EquipEmblem();
            info.emblemID = myEmblem.dataID;
            info.unequip = true;
            ClientManager.SendPacket(type, info);
        }
    }
}
