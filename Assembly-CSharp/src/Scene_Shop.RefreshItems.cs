/*
 * Rebuilds the shop's scrolling layout for the current menu and tab. It first runs
 * ClearOtherRects, then adds banner cells for the current menu and tab, then hands off to one
 * per-tab method. Each per-tab method copies a cached item list, filters it, sorts it and adds one
 * prefab cell per remaining item to `layout`. All of these methods read the shared `_currentMenu`
 * and `_currentTab` fields, so both must be set before RefreshItems is called. Banner cells are
 * always added before the menu's item cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using lesiam;
using DG.Tweening;

public partial class Scene_Shop : Scene_Base
{
    private void RefreshItems(bool initScrollRectPosition = true)
    {
        // ClearOtherRects runs before any cell is added, and the scroll-position flag is passed
        // straight through to it.
        this.ClearOtherRects(initScrollRectPosition);
        this.RefreshBanners();

        // `_currentTab` is a plain int that is cast to a different tab enum in each menu. A tab
        // value that matches no branch adds only the banners.
        switch (_currentMenu)
        {
        case Menu.RECOMMEND:
            this.RefreshRecommend();
            break;
        case Menu.SKIN: 
            {
                SkinTab skinTab = (SkinTab)_currentTab;
                if (skinTab == SkinTab.HUMAN)
                    this.RefreshHumanSkin();
                else if (skinTab == SkinTab.ZOMBIE)
                    this.RefreshZombieSkin();
                else if (skinTab == SkinTab.ACTION)
                    this.RefreshAction();
            }
            break;
        case Menu.DECORATE:
            {
                DecorateTab decorateTab = (DecorateTab)_currentTab;
                if      (decorateTab == DecorateTab.ACC)
                    this.RefreshAcc();
                else if (decorateTab == DecorateTab.ARROW)
                    this.RefreshArrowSkin();
                else if (decorateTab == DecorateTab.NAMETAG)
                    this.RefreshNameTag();
                else if (decorateTab == DecorateTab.CHATBALLOON)
                    this.RefreshChatBalloon();
            }
            break;
        case Menu.CLUB:
            {
                ClubTab clubTab = (ClubTab)_currentTab;
                if (clubTab == ClubTab.PET)
                    this.RefreshPet();
                else if (clubTab == ClubTab.FASHION)
                    this.RefreshFashion();
                else if (clubTab == ClubTab.COMPUTER)
                    this.RefreshComputer();
                else if (clubTab == ClubTab.WITCH)
                    this.RefreshWitch();
                else if (clubTab == ClubTab.CARPORT)
                    this.RefreshCarport();
            }
            break;
        case Menu.LOCKER:
            {
                LockerTab lockerTab = (LockerTab)_currentTab;
                if (lockerTab == LockerTab.CLOSET)
                    this.RefreshCloset();
                else if (lockerTab == LockerTab.GARAGE)
                    this.RefreshGarage();
            }
            break;
        case Menu.EVENT:
            this.RefreshEvent();
            break;
        }
    }

    private void RefreshBanners()
    {
        // The list is a copy, so RemoveAll and Sort below leave `_banners` untouched.
        List<ResourceItem> list = _banners.ToList();
    
        // An item is kept only if one of its positions has the current menu and a matching tab. A
        // tab of -1 on either side matches any tab. For example, a position with this menu and
        // tabIdx -1 shows on every tab, while a null or empty position list removes the item.
        list.RemoveAll(item =>
            {
                List<ResourceItem.ShopPosition> bannerPosition = item.bannerPosition;

                if(bannerPosition == null)
                    return true;

                if(bannerPosition.Count <= 0)
                    return true;

                for(int i = 0; i < bannerPosition.Count; i++)
                {
                    ResourceItem.ShopPosition bp = bannerPosition[i];

                    if(bp.menuIdx != (int)_currentMenu)
                        continue;

                    if(bp.tabIdx == -1 || _currentTab == -1 || bp.tabIdx == _currentTab)
                        return false;
                }

                return true;
            });

        // sort
        list.Sort((a, b) =>
            {
                // 1. type
                int typeA = (int)a.type;
                int typeB = (int)b.type;

                // The effective type is uiType whenever uiType is not -1, so an item can be sorted
                // and drawn as a different type than its own.
                if ((int)a.uiType != -1)
                    typeA = (int)a.uiType;

                if ((int)b.uiType != -1)
                    typeB = (int)b.uiType;

                // When effective types differ, NPC and other-shop items come first, and any other
                // mix falls back to a higher order first. With equal types, a higher order wins,
                // then a higher id. For example, orders 5 and 3 put the order-5 item first.
                if (typeA != typeB)
                {
                    bool isNPCShopA = typeA == (int)TYPE.NPCSHOP || typeA == (int)TYPE.OTHER_SHOP;
                    bool isNPCShopB = typeB == (int)TYPE.NPCSHOP || typeB == (int)TYPE.OTHER_SHOP;

                    if (isNPCShopA != isNPCShopB)
                        return isNPCShopB.CompareTo(isNPCShopA);

                    return b.order.CompareTo(a.order);
                }

                // 2. order
                if (a.order != b.order)
                    return b.order.CompareTo(a.order);

                // 3. id
                return b.id.CompareTo(a.id);
            }
            );
        
        for (int i = 0; i < list.Count; i++)
        {
            ResourceItem item = list[i];

            // Banner cells are chosen by either type or uiType, but NPC and description cells are
            // chosen by type only. An item that matches none of the three branches gets no cell.
            if(item.type == TYPE.BANNER || item.type == TYPE.EVENT_BANNER
                || (int)item.uiType == (int)TYPE.BANNER || (int)item.uiType == (int)TYPE.EVENT_BANNER)
            {
                BannerShopCell cell = layout.AddFromPrefab<BannerShopCell>(_bannerShopCellPrefab.rectTransform);
                if(cell != null)
                    cell.Initialize(item, this);
            }
            else if(item.type == TYPE.NPCSHOP)
            {
                NPCShopCell cell = layout.AddFromPrefab<NPCShopCell>(_npcShopCellPrefab.rectTransform);
                if(cell != null)
                    cell.Initialize(item, this);
            }
            else if(item.type == TYPE.OTHER_SHOP)
            {
                DescShopCell cell = layout.AddFromPrefab<DescShopCell>(_descShopCellPrefab.rectTransform);
                if(cell != null)
                    cell.Initialize(item, this);
            }
        }
    }

    private void RefreshRecommend()
    {
        List<ResourceItem> list = _recommendItems.ToList();

        // An item is removed if RemoveItemFromList rejects it or if the player already holds any
        // of its skin sets. While the current time is at or before the trial time, every other
        // item stays. After the trial time, only the HOMEOPEN item is also removed.
        list.RemoveAll(item =>
            {
                if (RemoveItemFromList(item))
                    return true;

                List<int> skinSetIds = item.skinSetIds;

                for(int i = 0; i < skinSetIds.Count; i++)
                {
                    if(myPlayer.hasValidItem(skinSetIds[i]) == false)
                        continue;

                    return true;
                }

                if (Utility.getTime() <= GameManager.Get().gameOptions.GetTrailTime())
                    return false;

                // 홈으로 유도하는 게 탭 좌표 등과 연동되어있어 홈버튼만 추후 관리
                if (item.id == (int)ITEM.HOMEOPEN)
                    return true;

                return false;
            }
            );
            
        // 아이템별로 Index 강제로 지정
        list.Sort((a, b) =>
            {
                // Items are sorted by descending order. List.Sort is not stable, so items with
                // equal order have no fixed position relative to each other.
                if (a.order == b.order)
                    return 0;

                return a.order < b.order ? 1 : -1;
            }
            );
   
        for (int i = 0; i < list.Count; i++)
        {
            RecommendShopCell cell = layout.AddFromPrefab<RecommendShopCell>(_recommendShopCellPrefab.rectTransform);
            if (cell != null)
                cell.Initialize(list[i], this);
        }
    }

    private void RefreshHumanSkin()
    {
        List<ResourceItem> list = this._humanSkins.ToList();

        // On top of the shared rejection rule, this drops items whose unitID resolves to no
        // ResourceUnit. The zombie tab below repeats the same filter on its own list.
        list.RemoveAll(item =>{
                if (RemoveItemFromList(item))
                    return true;

                ResourceUnit unit = ResourceManager.Get().getUnitByID(item.unitID);

                if (unit == null)
                    return true;
           
                return false;
            }
            );

        DefaultSorting(ref list);
        RefreshBasicShopCell(list);
    }

    private void RefreshZombieSkin()
    {
        List<ResourceItem> list = this._zombieSkins.ToList();

        list.RemoveAll(item =>{
                if (RemoveItemFromList(item))
                    return true;

                ResourceUnit unit = ResourceManager.Get().getUnitByID(item.unitID);

                if (unit == null)
                    return true;
                
                return false;
            }
            );

        DefaultSorting(ref list);
        RefreshBasicShopCell(list);
    }

    private void RefreshArrowSkin()
    {
        List<ResourceItem> list = _arrowSkins.ToList();

        // The arrow and accessory tabs use the shared DefaultRemove filter, which edits the local
        // copy through ref.
        DefaultRemove(ref list);
        DefaultSorting(ref list);
        RefreshBasicShopCell(list);
    }


    private void RefreshAction()
    {
        List<ResourceItem> list = _actionSkins.ToList();

        list.RemoveAll(item =>
            {
                // Unlike the recommend filter, this keeps only actions the player already holds.
                return myPlayer.hasValidItem(item.id) == false;
            }
            );


        // Sorts by ascending type, then by ascending id. The >= only runs once the types are known
        // to differ, so it acts as a strict comparison.
        list.Sort((a,b) =>
            {
                if(a.type != b.type)
                    return (int)a.type >= (int)b.type ? 1 : -1;

                if(a.id != b.id)
                    return a.id > b.id? 1 : -1;

                return 0;
            }
            );

        for (int i = 0; i < list.Count; i++)
        {
            ResourceItem item = list[i];

            ActionShopCell cell = layout.AddFromPrefab<ActionShopCell>(_actionShopCellPrefab.rectTransform);
            if (cell != null)
            {
                cell.Initialize(item, this);
                // The action popup is attached after Initialize, and only to cells that were
                // created.
                cell.SetPopup(_popupShopAction);
            }
        }
    }

    private void RefreshAcc()
    {
        List<ResourceItem> list = _accs.ToList();
        DefaultRemove(ref list);
        // Accessories use AccSorting instead of DefaultSorting, but they share the same removal
        // rule and the same basic cell builder.
        AccSorting(ref list);
        RefreshBasicShopCell(list);
    }
}
