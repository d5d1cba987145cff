/*
 * Builds the item grids for the shop's menus. Most Refresh methods copy a source collection,
 * filter it (usually through DefaultRemove), order it with a menu-specific comparison, and then
 * add one prefab cell per remaining item to layout, passing each cell its item and this scene.
 * ClearOtherRects empties either the tabbed or the full-screen layout, chosen by hasTab, which
 * reads _currentMenu the same way currentTabManager does. Player state is read through myPlayer,
 * which asks GameManager on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene_Shop : Scene_Base
{
    private void RefreshNameTag()
    {
        // ToList gives a new list, so the RemoveAll and Sort calls below leave _nameTags itself
        // unchanged.
        var resourceItems = _nameTags.ToList();
        DefaultRemove(ref resourceItems);
        AccSorting(ref resourceItems);
        RefreshBasicShopCell(resourceItems);
    }

    private void RefreshChatBalloon()
    {
        var resourceItems = _chatBalloons.ToList();
        DefaultRemove(ref resourceItems);
        AccSorting(ref resourceItems);
        RefreshBasicShopCell(resourceItems);
    }

    private void RefreshPet()
    {
        var resourceItems = _pets.ToList();
        DefaultRemove(ref resourceItems);
        PetSorting(ref resourceItems);
        RefreshBasicShopCell(resourceItems);
    }

    private void RefreshComputer()
    {
    }

    private void RefreshWitch()
    {
    }

    private void RefreshFashion()
    {
        var resourceItems = _fashionShows.ToList();
        DefaultRemove(ref resourceItems);
        // Hides a fashion set only when the player has every element of it as an infinite item. A
        // set with an empty setElems list counts as fully owned and is removed.
        resourceItems.RemoveAll(item =>
        {
            for (var i = 0; i < item.setElems.Count; i++)
            {
                if (!myPlayer.hasInfiniteItem(item.setElems[i].id))
                    return false;
            }

            return true;
        });
        FashionShowSorting(ref resourceItems);
        for (var i = 0; i < resourceItems.Count; i++)
        {
            var item = resourceItems[i];
            FashionShopCell fashionShopCell = layout.AddFromPrefab<FashionShopCell>(_fashionShopCellPrefab.rectTransform);
            if (fashionShopCell != null)
            {
                fashionShopCell.Initialize(item, this);
            }
        }
    }

    private void RefreshCloset()
    {
        // Closets are shown in ascending index order. Each cell gets both the 2005 setup and its
        // own closet entry, in that order.
        var tClosets = myPlayer.tplayer.setAccount().setCloset();
        tClosets.Sort((a, b) => a.index.CompareTo(b.index));
        for (var i = 0; i < tClosets.Count; i++)
        {
            var tCloset = tClosets[i];
            ClosetShopCell closetShopCell = layout.AddFromPrefab<ClosetShopCell>(_closetShopCellPrefab.rectTransform);
            if (closetShopCell != null)
            {
                closetShopCell.Initialize(2005, this);
                closetShopCell.Initialize(tCloset);
                closetShopCell.SetPopup(_popupShopCloset);
            }
        }

        // After the owned closets, one extra upgrade cell is appended unless 2005 is already at
        // max level.
        if (!MaxLevelBehaviour.IsMaxLevel(2005))
        {
            ClosetShopCell closetShopCell2 = layout.AddFromPrefab<ClosetShopCell>(_closetShopCellPrefab.rectTransform);
            if (closetShopCell2 != null)
            {
                closetShopCell2.Initialize(2005, this);
                closetShopCell2.InitializeUpgradeCloset();
                closetShopCell2.SetPopup(_popupShopCloset);
            }
        }
    }

    private void RefreshGarage()
    {
        var resourceItems = _etcs.ToList();
        DefaultRemove(ref resourceItems);
        RefreshBasicShopCell(resourceItems);
        // The empty-garage notice is switched on only when filtering leaves nothing. Nothing here
        // switches it off, so clearing it is left to other code.
        if (resourceItems.Count == 0)
        {
            Utility.SetActive(_noItemInGarage, true);
        }
    }

    private void RefreshCarport()
    {
        var resourceItems = _rides.ToList();
        DefaultRemove(ref resourceItems);
        DefaultSorting(ref resourceItems);
        RefreshRideShopCell(resourceItems);
    }

    private void RefreshEvent()
    {
        var resourceItems = _eventItems.ToList();
        // Event items skip DefaultRemove, so every entry in _eventItems gets a cell.
        EventSort(ref resourceItems);
        for (var i = 0; i < resourceItems.Count; i++)
        {
            var resItem = resourceItems[i];
            EventShopCell eventShopCell = layout.AddFromPrefab<EventShopCell>(_eventShopCellPrefab.rectTransform);
            if (eventShopCell != null)
            {
                eventShopCell.Initialize(resItem, this);
            }
        }
    }

    /// <summary>
    /// Returns true, meaning remove, only for an item that is not new, not validly held, not
    /// visible and not a rotation item. Id 1006 is excluded here so that DefaultRemove can apply
    /// its rental-time rule to it instead.
    /// </summary>
    private bool RemoveItemFromList(ResourceItem resItem)
    {
        if (!resItem.isNewItem)
        {
            if (!myPlayer.hasValidItem(resItem.id) && !resItem.visible && !resItem.isRotationItem)
            {
                return resItem.id != 1006;
            }
        }

        return false;
    }

    private void DefaultRemove(ref List<ResourceItem> lst)
    {
        lst.RemoveAll(delegate(ResourceItem item)
        {
            if (RemoveItemFromList(item))
                return true;

            // Id 1006 stays listed until the current time exceeds accRentalTime. For example, with
            // accRentalTime 500, the item is kept at time 500 and removed at time 501.
            if (item.id == 1006)
                return Utility.getTime() > GameManager.Get().gameOptions.accRentalTime;

            return false;
        });
    }

    private void DefaultSorting(ref List<ResourceItem> lst)
    {
        // Priority order: new items, then rotation items, then held items, then higher order, then
        // higher id. Negating a bool CompareTo puts true first: if a is new and b is not,
        // CompareTo returns 1 and the negation gives -1, so a sorts ahead.
        lst.Sort(delegate(ResourceItem a, ResourceItem b)
        {
            var aHeld = myPlayer.hasValidItem(a.id);
            var bHeld = myPlayer.hasValidItem(b.id);
            if (a.isNewItem != b.isNewItem)
                return -a.isNewItem.CompareTo(b.isNewItem);

            if (a.isRotationItem != b.isRotationItem)
                return -a.isRotationItem.CompareTo(b.isRotationItem);

            // Testing only a.isRotationItem is enough here, because the previous step has already
            // returned unless both flags match. Among rotation items, a larger rotationOrder comes
            // first, so 5 sorts ahead of 2.
            if (a.isRotationItem && a.rotationOrder != b.rotationOrder)
                return a.rotationOrder < b.rotationOrder ? 1 : -1;

            if (aHeld != bHeld)
                return -aHeld.CompareTo(bHeld);

            if (a.order != b.order)
                return a.order < b.order ? 1 : -1;

            return -a.id.CompareTo(b.id);
        });
    }

    private void AccSorting(ref List<ResourceItem> lst)
    {
        // Held items come first. Within the same held state, a higher order comes first, and for
        // equal orders a lower accType comes first. Items equal on all three keys compare as 0, so
        // their relative order after sorting is not fixed.
        lst.Sort(delegate(ResourceItem a, ResourceItem b)
        {
            var aHeld = myPlayer.hasValidItem(a.id);
            var bHeld = myPlayer.hasValidItem(b.id);
            if (aHeld == bHeld)
            {
                if (a.order != b.order)
                    return a.order < b.order ? 1 : -1;
                if (a.accType != b.accType)
                    return (a.accType <= b.accType) ? -1 : 1;
                return 0;
            }

            return -aHeld.CompareTo(bHeld);
        });
    }

    private void PetSorting(ref List<ResourceItem> lst)
    {
        var pets = myPlayer.tplayer.setAccount().setPets();
        // bOwned.CompareTo(aOwned) places owned pets before unowned ones. Ties are then broken by
        // descending order, matching the other shop sorts.
        lst.Sort(delegate(ResourceItem a, ResourceItem b)
        {
            var aOwned = IsPossessPet(a);
            var bOwned = IsPossessPet(b);
            if (aOwned != bOwned)
                return bOwned.CompareTo(aOwned);
            if (a.order == b.order)
                return 0;
            return a.order < b.order ? 1 : -1;
        });
    }

    private void EventSort(ref List<ResourceItem> lst)
    {
        lst.Sort(delegate(ResourceItem a, ResourceItem b)
        {
            // Sorted by the event info's order in ascending order, smallest first. This is the
            // reverse of the descending order used for the basic item menus.
            var order = a.GetEventInfo().order;
            var order2 = b.GetEventInfo().order;
            return order.CompareTo(order2);
        });
    }

    private void FashionShowSorting(ref List<ResourceItem> lst)
    {
        lst.Sort(delegate(ResourceItem a, ResourceItem b)
        {
            // Fashion sets sort by ascending order, so a set with order 1 appears before one with
            // order 3.
            var order = a.order;
            var order2 = b.order;
            return order.CompareTo(order2);
        });
    }

    private void RefreshBasicShopCell(List<ResourceItem> lst)
    {
        for (var i = 0; i < lst.Count; i++)
        {
            var item = lst[i];
            // If AddFromPrefab returns null, that item is skipped and no cell is added for it, so
            // the number of cells can be smaller than the list.
            BasicShopCell basicShopCell = layout.AddFromPrefab<BasicShopCell>(_basicShopCellPrefab.rectTransform);
            if (basicShopCell != null)
            {
                basicShopCell.Initialize(item, this);
            }
        }
    }

    private void RefreshRideShopCell(List<ResourceItem> lst)
    {
        for (var i = 0; i < lst.Count; i++)
        {
            ResourceItem item = lst[i];
            RideShopCell rideShopCell = layout.AddFromPrefab<RideShopCell>(_rideShopCellPrefab.rectTransform);
            if (rideShopCell != null)
            {
                rideShopCell.Initialize(item, this);
            }
        }
    }

    /// <summary>
    /// Only the layout for the current menu kind is cleared. Setting verticalNormalizedPosition to
    /// 1 scrolls the ScrollRect back to the top, and passing false keeps the current scroll
    /// position.
    /// </summary>
    private void ClearOtherRects(bool initScrollRectPosition = true)
    {
        if (hasTab)
        {
            _tabRectLayout.Clear();
            if (initScrollRectPosition)
            {
                _tabScrollRect.verticalNormalizedPosition = 1f;
            }
        }
        else
        {
            _fullRectLayout.Clear();
            if (initScrollRectPosition)
            {
                _fullScrollRect.verticalNormalizedPosition = 1f;
            }
        }
    }

    public static Scene_Shop Get()
    {
        return _singleton;
    }

    /// <summary>
    /// Returns null for every menu outside the four that hasTab lists, so callers should check
    /// hasTab first or handle null.
    /// </summary>
    private TabManager currentTabManager
    {
        get
        {
            if (_currentMenu == Menu.SKIN)
            {
                return _skinTabManager;
            }

            if (_currentMenu == Menu.DECORATE)
            {
                return _decorateTabManager;
            }

            if (_currentMenu == Menu.CLUB)
            {
                return _clubTabManager;
            }

            if (_currentMenu == Menu.LOCKER)
            {
                return _lockerTabManager;
            }

            return null;
        }
    }

    public bool hasTab
    {
        get { return _currentMenu == Menu.SKIN || _currentMenu == Menu.DECORATE || _currentMenu == Menu.CLUB || _currentMenu == Menu.LOCKER; }
    }

    /// <summary>
    /// Resolved through GameManager on each access rather than cached, so the sort comparisons
    /// above call GameManager.Get() once per comparison.
    /// </summary>
    public MyPlayer myPlayer
    {
        get { return GameManager.Get().myPlayer; }
    }
}
