/*
 * Holds the local player's server state (player record, clan, friends, RPG data and discount
 * items) and answers questions about owned items, emblems and closets from it. A login-result
 * packet reaches handleEvent, which passes it to HandleLoginResult, which assigns tplayer. The
 * tplayer setter merges any missing public or private section from the previous record, runs the
 * achievement check on old versus new, stores the result, then calls HandleLevelUp to compare
 * levels. The item, emblem and closet queries read the stored record's private section directly,
 * so a player with that section must have been set first.
 */
using lesiam;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyPlayer : EventListener
{
    /// <summary>
    /// Previous record, kept so the setter can borrow missing sections from it and HandleLevelUp
    /// can compare levels.
    /// </summary>
    private TPlayer oldTPlayer;
    private TPlayer mTPlayer;

    public TClan mTClan;

    public List<TPlayer> mTFriends;

    public TPlayerRPG mTRpg;
    
    public List<TItem> discountItems;

    public long id
    {
        get
        {
            return this.mTPlayer.id;
        }
    }

    public TPlayer tplayer
    {
        get
        {
            return this.mTPlayer;
        }
        set
        {
            this.oldTPlayer = this.mTPlayer;
            TPlayer player = value;
            // A null value keeps the previous record instead of clearing it. A partial record
            // borrows whichever section it lacks, so an update carrying only one section keeps the
            // other.
            if (player != null)
            {
                if (player.@public == null)
                    player.@public = this.oldTPlayer.@public;
                if (player.@private == null)
                    player.@private = this.oldTPlayer.@private;
            }
            else
                player = this.oldTPlayer;
            // Runs before mTPlayer is replaced, comparing the previous record with the merged new
            // one.
            SocialAchievementManager.Get().CheckAchievement(oldTPlayer, player);
            this.mTPlayer = player;
            // Must follow the assignment because it compares oldTPlayer with the new mTPlayer.
            this.HandleLevelUp();
        }
    }

    public TClan tclan
    {
        get
        {
            return this.mTClan;
        }
        set
        {
            this.mTClan = value;
        }
    }

    public List<TPlayer> tfriends
    {
        get
        {
            return this.mTFriends;
        }
        set
        {
            this.mTFriends = value;
        }
    }

    public TPlayerRPG trpg
    {
        get
        {
            return this.mTRpg;
        }
        set
        {
            this.mTRpg = value;
        }
    }

    public bool isClanMaster
    {
        get
        {
            return (this.tclan != null && this.tclan.ownerID == this.tplayer.id);
        }
    }

    public bool hasClanAdmin
    {
        get
        {
            // A sub-owner counts as an admin as well as the owner.
            return (this.tclan != null && (this.tclan.ownerID == this.tplayer.id || Utility.IsSubOwner(this.tplayer.id, this.tclan) == true));
        }
    }

    public bool hasClan
    {
        get
        {
            return (this.tclan != null);
        }
    }

    public void handleEvent(GameEvent e)
    {
        if (e.type == GameEventType.SOCKET_GOT_PACKET)
        {
            Packet packet = e.args[0] as Packet;
            if (packet.type == Packet.Type.LoginResult)
            {
                LoginResult lr = Utility.GetExtensible<LoginResult>(packet);
                HandleLoginResult(lr);
            }
        }
    }

    public void HandleLoginResult(LoginResult lr)
    {
        this.tplayer = lr.player;
        this.tclan = lr.clan;
        this.discountItems = lr.discountItems;
    }

    /// <summary>
    /// Fires on any level change, up or down, when both records and both public sections exist. For
    /// example, going from level 4 to 5 stores 5 under the updateVersion key and saves immediately.
    /// </summary>
    private void HandleLevelUp()
    {
        if (this.oldTPlayer != null && this.mTPlayer != null)
        {
            if(this.oldTPlayer.@public != null && this.mTPlayer.@public != null)
            {
                if (this.oldTPlayer.@public.level != this.mTPlayer.@public.level) // 레벨업
                {
                    PlayerPrefs.SetInt(Constants.PrefsKey.updateVersion, this.mTPlayer.@public.level);
                    PlayerPrefs.Save();
                }
            }
        }
    }

    /// <summary>
    /// Only the first entry with a matching ID and a positive count decides the result, and later
    /// duplicates are not checked. That entry is valid only while untilAt is later than now, so
    /// untilAt 1000 at time 1000 is already expired.
    /// </summary>
    public bool hasValidItem(int itemID)
    {
        if (Constants.ItemID.IsDefaultItem(itemID))  // 기본 아이템은 항상 가진 상태.
            return true;
        List<TItem> items = this.mTPlayer.@private.items;
        if (items == null)
            return false;
        long time = (long)Utility.getTime();
        for (int i = 0; i < items.Count; i++)
        {
            TItem tItem = items[i];
            if (tItem.dataID == itemID && tItem.count > 0)
            {
                if ((long)tItem.untilAt <= time)
                    return false;
                else
                    return true;
            }
        }
        return false;
    }

    public bool hasInfiniteItem(int itemID)
    {
        if (Constants.ItemID.IsDefaultItem(itemID))
            return true;

        // The item is fetched through GameManager's myPlayer rather than this instance, and its
        // remaining seconds (untilAt minus now) decide infinity.
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if (this.hasValidItem(itemID))
        {
            TItem item = myPlayer.getItem(itemID);
            if (Utility.IsInfiniteInSeconds((long)(item.untilAt - Utility.getTime())))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An emblem counts as earned when createdAt is above -1, and every matching entry is checked.
    /// </summary>
    public bool hasValidEmblem(int id)
    {
        List<TEmblem> emblems = this.mTPlayer.@private.emblems;
        for (int i = 0; i < emblems.Count; i++)
        {
            if (emblems[i].dataID == id)
            {
                if (emblems[i].createdAt > (long)-1)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns 0 when no emblem matches, so a missing emblem and createdAt 0 look the same.
    /// </summary>
    public long getEmblemCreatedAt(int id)
    {
        List<TEmblem> emblems = this.mTPlayer.@private.emblems;
        for (int i = 0; i < emblems.Count; i++)
        {
            if (emblems[i].dataID == id)
            {
                return (long)emblems[i].createdAt;
            }
        }

        return (long)0;
    }

    /// <summary>
    /// ID 1000 matches a range: it is true when the current emblem's ID is 1001 through 1008.
    /// </summary>
    public bool isCurrentEmblem(int id)
    {
        if (id == 1000)
            return (this.mTPlayer.@private.currentEmblem.dataID > 1000
            && this.mTPlayer.@private.currentEmblem.dataID <= 1008);
        else if (this.mTPlayer.@private.currentEmblem.dataID == id)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Progress of the first matching emblem as currValue over condValue; 3 of 10 gives 0.3, and a
    /// missing emblem gives 0.
    /// </summary>
    public float getEmblemAcheivRatio(int id)
    {
        List<TEmblem> emblems = this.mTPlayer.@private.emblems;
        for (int i = 0; i < emblems.Count; i++)
        {
            if (emblems[i].dataID == id)
            {
                return (float)emblems[i].currValue / (float)emblems[i].condValue;
            }
        }

        return (float)0;
    }

    /// <summary>
    /// Returns the first entry with the ID, whatever its count or expiry, or null when the list is
    /// null or nothing matches.
    /// </summary>
    public TItem getItem(int itemID)
    {
        List<TItem> items = this.mTPlayer.@private.items;
        if (items == null)
            return null;
        for (int i = 0; i < items.Count; i++)
        {
            TItem tItem = items[i];
            if (tItem.dataID == itemID)
            {
                return tItem;
            }
        }
        return (TItem)null;
    }

    /// <summary>
    /// Both the item ID and the event ID must match.
    /// </summary>
    public TEventItem GetEventItem(int itemID, int eventID)
    {
        List<TEventItem> eventItems = this.mTPlayer.@private.eventItems;
        if (eventItems == null)
            return null;
        for (int i = 0; i < eventItems.Count; ++i)
        {
            TEventItem tEventItem = eventItems[i];
            if (tEventItem.dataID == itemID && tEventItem.eventID == eventID)
            {
                return tEventItem;
            }
        }

        return (TEventItem)null;
    }

    public TCloset GetClosetByID(long closetID)
    {
        List<TCloset> closets = tplayer.@private.closets;
        for (int i = 0; i < closets.Count; ++i)
        {
            if(closets[i].closetID == closetID)
            {
                return closets[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces the whole friends list rather than merging into it.
    /// </summary>
    public void handleGetFriendsResult(GetFriendsResult ll)
    {
        this.tfriends = ll.players;
    }
}
