/*
 * Fills one friend-list row from a TPlayer and handles a tap on it. init stores the scene, player
 * and info panel and then runs refresh, which leaves the row untouched if that panel is null.
 * refresh uses player.friend.biFriend to choose between the full row and the waiting state. OnInfo
 * reads the same flag: it either opens Panel_FriendInfo or offers to delete the entry through the
 * scene.
 */
using UnityEngine;
using System;


using lesiam;


public class FriendMemberCell : MonoBehaviour
{
	public UILabel name;
	public UILabel coupleName;
	public UISprite medal;
	public UILabel recentTime;
	public UILabel comment;
	public GameObject ladder;
    public GameObject clan;

    public UILabel ladderLabel;
    public UILabel clanLabel;

	public GameObject waiting;

	private Scene_Friend scene;
	private TPlayer player;

	public Panel_FriendInfo friendInfo;

	public void init(Scene_Friend scene, UIScrollView scrollView, TPlayer tplayer, Panel_FriendInfo friendInfo)
	{
		this.scene = scene;
        this.player = tplayer;
		this.friendInfo = friendInfo;
		refresh();
	}

	private void refresh()
	{
		if(friendInfo == null)
			return;

        name.text = "[" + player.@public.level + "] " + Utility.NickColor(player.@public.name, player.@public.nameColor);
		float nameWidth = name.printedSize.x;
		// The couple label sits 10 units right of the name's rendered width, so this has to run
		// after name.text is set.
		this.coupleName.transform.localPosition = name.transform.localPosition + new Vector3(nameWidth + 10f, 0f, 0f);

		// This local shadows the label field, which is why the label is reached as
		// this.coupleName.
		string coupleName = player.friend.coupleName;
		if(!string.IsNullOrEmpty(coupleName))
		{
            this.coupleName.text = string.Format("{0}{1}", LocalizerUtility.Localized("STR_COUPLE_NAME"), coupleName);
			Utility.SetActive(this.coupleName, true);
		}
		else
		{
			Utility.SetActive(this.coupleName, false);
		}

		medal.atlas = DataManager.get().medalAtlas;
		// Medal sprite names run from "1" to "100", so level 0 maps to "1" and level 150 maps to
		// "100".
		medal.spriteName = Math.Min(100, Math.Max(1, player.@public.level)).ToString();
		medal.MarkAsChanged();

		comment.text = player.detailInfo.comment;

		DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// lastConnectedAt is in milliseconds since the Unix epoch in UTC, so 86,400,000 gives
		// 1970-01-02 00:00 UTC before the local conversion.
		DateTime pageTime = epochTime.AddMilliseconds(player.@public.lastConnectedAt);
		DateTime lastTime = pageTime.ToLocalTime();

		// When biFriend is false, only the waiting marker shows. The ladder row also needs the
		// personal ladder to be enabled.
		ladder.SetActive(GameManager.Get().PersonalLadderEnabled && player.friend.biFriend);
		waiting.SetActive(!player.friend.biFriend);
		Utility.SetActive(comment, player.friend.biFriend);
        Utility.SetActive(recentTime, player.friend.biFriend);
		clan.SetActive(player.friend.biFriend);

        // A clanID of 0 counts as joined; only a negative ID shows the no-clan text.
        bool isJoinClan = player.@public.clanID >= 0;
        clanLabel.text = isJoinClan ? player.@public.clanName : LocalizerUtility.Localized("STR_JOIN_NO_CLAN");
        clanLabel.color = isJoinClan ? Color.green : Color.white;

        if(player.@public.ladderMarkID == -1)
        {
            ladderLabel.text = LocalizerUtility.Localized("STR_LADDER_RANKING_RATING_NONE");
        }
        else
        {
            string rankText = player.detailInfo.ladderRank != -1 ? player.detailInfo.ladderRank + LocalizerUtility.Localized("STR_NUMBER_POSTFIX") : LocalizerUtility.Localized("STR_LADDER_NO_RANK");
            // The mark ID selects the tier key, so mark 3 reads "STR_LADDER_RANK_3". A rank of 12
            // shows as 12 followed by the number postfix.
            ladderLabel.text = string.Format(LocalizerUtility.Localized("STR_LADDER_RANKING_RATING"), LocalizerUtility.Localized(String.Format("STR_LADDER_RANK_{0}", player.@public.ladderMarkID)), player.@public.ladderScore, LocalizerUtility.Localized("STR_LADDER_RANKING"), rankText);
        }

        recentTime.text = player.@public.nowAccess ? LocalizerUtility.Localized("STR_JOIN_STATE") : Utility.ToPrettyFormat(DateTime.Now - lastTime);
	}

	public void OnInfo()
	{
        if (player.friend.biFriend == true)
        {
            friendInfo.ShowInfo(player);
        }
        else
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("STR_FRIEND_DELETE_CONFIRM"), Panel_Alert.ButtonType.YES_NO, new Panel_Alert.Callback((Panel_Alert alert, int result) =>
            {
                if (result == 1)
                {
                    scene.PostFriendDelete(player);
                }
            }));
        }
	}
}
