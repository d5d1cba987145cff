/*
 * Popup that shows a friend's profile. ShowInfo stores the player in Player and fills each label
 * from its public and detail data. It hides the ladder rows unless the personal ladder is enabled,
 * and it activates the GameObject last. OnBack closes the panel only when isOpen is true, and it
 * returns whether it handled the back press.
 */
using UnityEngine;
using System;

using lesiam;


public class Panel_FriendInfo : PopupPanel
{
    public UILabel myName;
    public UISprite myMedal;
    public UILabel myLevel;
    public UILabel myClan;

    public UILabel myKda;
    public UILabel myAllRanking;

    public UILabel myLadderRanking;
    public UILabel myLadderScore;

    public UILabel myRecentLogin;

    public UILayoutComponent ladderRanking;
    public UILayoutComponent ladderScore;

    /// <summary>
    /// Holds the player last passed to ShowInfo.
    /// </summary>
    public TPlayer Player
    {
        get;
        set;
    }

    public void ShowInfo(TPlayer player)
    {
        Player = player;

        myName.text = player.@public.name;

        myMedal.atlas = DataManager.get().medalAtlas;
        myMedal.spriteName = Math.Min(100, Math.Max(1, player.@public.level)).ToString();
        myMedal.MarkAsChanged();

        myLevel.text = string.Format(LocalizerUtility.Localized("STR_LEVEL_0"), player.@public.level);
        myClan.text = string.IsNullOrEmpty(player.@public.clanName) ? LocalizerUtility.Localized("STR_JOIN_NO_CLAN") : player.@public.clanName;
        // The template takes label and count pairs in this order: oni kills, human kills,
        // survivals.
        myKda.text = string.Format(LocalizerUtility.Localized("STR_INFO_KDA"), LocalizerUtility.Localized("STR_KILL_0"), player.detailInfo.oniKill, LocalizerUtility.Localized("STR_LIE_DOWN"), player.detailInfo.humanKill, LocalizerUtility.Localized("STR_SURVIVE"), player.detailInfo.survival);
        // A negative rank reads as unranked, while a rank of 0 still prints as 0 with the postfix.
        myAllRanking.text = player.detailInfo.rank < 0 ? LocalizerUtility.Localized("STR_GUILD_RANK_UNRANKED") : player.detailInfo.rank + LocalizerUtility.Localized("STR_NUMBER_POSTFIX");

        // Unlike the list cells, which test for -1, this treats a ladder rank of 0 or below as not
        // in use.
        myLadderRanking.text = player.detailInfo.ladderRank > 0 ? player.detailInfo.ladderRank + LocalizerUtility.Localized("STR_LADDER_RANKING") : LocalizerUtility.Localized("STR_INFO_GUILD_NOT_USE");
        myLadderScore.text = player.@public.ladderScore + LocalizerUtility.Localized("STR_LADDER_POINT");

		DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime pageTime = epochTime.AddMilliseconds(player.@public.lastConnectedAt);
		// The UTC epoch time is converted to local time so that it matches DateTime.Now in the
		// subtraction below.
		DateTime lastTime = pageTime.ToLocalTime();

        myRecentLogin.text = Utility.ToPrettyFormat(DateTime.Now - lastTime);

        Utility.SetActive(ladderRanking, GameManager.Get().PersonalLadderEnabled);
        Utility.SetActive(ladderScore, GameManager.Get().PersonalLadderEnabled);

        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        Utility.SetActive(this, false);
    }

    public override bool OnBack()
    {
        // When the panel is already closed, it reports the back press as not handled.
        if (isOpen == false)
        {
            return false;
        }

        OnClose();

        return true;
    }
}
