/*
 * Enumerations for the shop scene: its screen states, its top-level menus, and the tabs inside the
 * skin, decorate, club and locker menus. GainedItems bundles three integer lists describing items
 * received, and its setters are private, so only the constructor fills them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using lesiam;
using ProtoBuf;
using Global;

#region custom
#endregion // custom

public partial class Scene_Shop : Scene_Base
{
    #region Enums
    public enum SceneUIType
    {
        MAIN_UI,
        ITEM_LIST_VIEW
    }

    public enum Menu
    {
        RECOMMEND,
        SKIN,       //변장 Disguise
        DECORATE,   //치장 Decorate
        CLUB,
        LOCKER,
        EVENT       //이벤트
    }

    #region Skin Menu
    public enum SkinTab
    {
        HUMAN,
        ZOMBIE,
        ACTION
    }
    #endregion // Skin Menu

    #region Decorate Menu
    public enum DecorateTab
    {
        ACC,
        ARROW,
        NAMETAG,
        CHATBALLOON
    }
    #endregion // Decorate Menu

    #region Club Menu
    public enum ClubTab
    {
        PET,
        COMPUTER,
        WITCH,
        FASHION,
        CARPORT
    }
    #endregion // Club Menu

    #region Locker Menu
    public enum LockerTab
    {
        CLOSET,
        GARAGE
    }
    #endregion // Locker Menu
    #endregion // Enums
}

#region Packets
public class GainedItems
{
    public List<int> itemIDs { get; private set; }
    public List<int> dayCounts { get; private set; }
    public List<int> tiers { get; private set; }

    /// <summary>
    /// The lists are stored as given rather than copied; tiers may be omitted and then stays null,
    /// so readers must check it before use.
    /// </summary>
    public GainedItems(List<int> itemIDs, List<int> dayCounts, List<int> tiers = null)
    {
        this.itemIDs = itemIDs;
        this.dayCounts = dayCounts;
        this.tiers = tiers;
    }
}
#endregion // Packets
