/*
 * Reads a catalog collection entry from XML: localized texts, a list of item skins each with a
 * blinder sprite and collider offsets, and an exclusion flag. The entry is flagged excluded when a
 * listed item ID is not found through ResourceManager, or when an Exclude node names the current
 * nation. Because the item lookup runs during loading, the result depends on what ResourceManager
 * holds at that time.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
// 사전/카달로그에 사용되는 데이터
public class ResourceCollection : ResourceBase {
    public string name;
    public string spriteName;
    public string desc;
    public string rewardDesc;
    /// <summary>
    /// Set to true by LoadFrom on an unknown item ID or an excluded nation. The object is still
    /// returned, so the flag is the only sign of exclusion.
    /// </summary>
    public bool isExcluded;

    public class Skin {
        public int itemID;
        public string blinderSpriteName;
        /// <summary>
        /// The collider size and position are read with -1 as the fallback for each axis.
        /// </summary>
        public Vector2 blinderColliderSize;
        public Vector2 blinderColliderPos;
    }

    // 같은 아이템도 다른 스킨을 입혀 따로 모으는 경우도 있으므로 List이다
    public List<Skin> skins = new List<Skin>();

    public ResourceCollection(int id)
        : base(id) {
    }

    public static ResourceCollection LoadFrom(XmlNode n) {
        ResourceCollection newData = new ResourceCollection(System.Int32.Parse(n.Attributes["ID"].InnerText));

        newData.name = LocalizerUtility.Localized(Utility.GetChildText(n, "Name", string.Empty));
        newData.spriteName = Utility.GetChildText(n, "SpriteName", null);
        newData.desc = LocalizerUtility.Localized(Utility.GetChildText(n, "Desc", string.Empty));
        newData.rewardDesc = LocalizerUtility.Localized(Utility.GetChildText(n, "RewardDesc", string.Empty));

        XmlNodeList nl = n.SelectNodes("Item");
        for (int i = 0; i < nl.Count; ++i) {
            XmlNode node = nl[i];
            Skin skin = new Skin();
            // An Item node without Item_ID gets -1, which goes to the lookup like any other ID.
            skin.itemID = Utility.GetChildInt(node, "Item_ID", -1);
            if (ResourceManager.Get().getItemByID(skin.itemID) == null) {
                // 없는 ID의 아이템이 있으면 이 컬렉션은 제외한다
                newData.isExcluded = true;
                // The loop stops at the first unknown item, so skins keeps only the entries before
                // it. Example: with three Item nodes where the second is unknown, skins holds one
                // entry.
                break;
            }
            skin.blinderSpriteName = Utility.GetChildText(node, "SpriteName", null);
            skin.blinderColliderSize.x = Utility.GetChildFloat(node, "OffsetSize_x", -1.0f);
            skin.blinderColliderSize.y = Utility.GetChildFloat(node, "OffsetSize_y", -1.0f);
            skin.blinderColliderPos.x = Utility.GetChildFloat(node, "OffsetPos_x", -1.0f);
            skin.blinderColliderPos.y = Utility.GetChildFloat(node, "OffsetPos_y", -1.0f);
            newData.skins.Add(skin);
        }

        XmlNodeList excludeNationNodes = n.SelectNodes("Exclude");
        if (excludeNationNodes != null && excludeNationNodes.Count != 0) {
            Global.Nations currNation = Global.GlobalManager.Get().nation;
            for (int i = 0; i < excludeNationNodes.Count; ++i) {
                // Each Exclude node holds a nation short name. The first one equal to the current
                // nation excludes the collection, and the rest are not checked.
                Global.Nations excludeTargetNation = Global.GlobalUtility.ShortNameToNation(excludeNationNodes[i].InnerText);
                if (currNation == excludeTargetNation) {
                    // 이 컬렉션이 나와서는 안되는 국가
                    newData.isExcluded = true;

                    break;
                }
            }
        }

        return newData;
    }
}
