/*
 * Fills one pending friend-request row from a TPlayer and passes accept or decline to Scene_Friend
 * by player id. Init stores the scene and player, runs refresh, and then links the row's
 * UIDragScrollView to the list so that dragging the row scrolls it.
 */
using UnityEngine;
using System;


using lesiam;


public class FriendRequestCell : MonoBehaviour
{
	public UILabel name;
	public UISprite medal;

    public UILabel ladderLabel;

	private Scene_Friend _scene;
	private TPlayer player;

	public void Init(Scene_Friend scene, UIScrollView scrollView, TPlayer tplayer)
	{
		_scene = scene;
		player = tplayer;
		refresh();
		// GetComponent returns null when the row has no UIDragScrollView, and this assignment then
		// throws.
		GetComponent<UIDragScrollView>().scrollView = scrollView;
	}

	private void refresh()
	{
		if(player == null)
			return;

        name.text = "[" + player.@public.level + "] " + Utility.NickColor(player.@public.name, player.@public.nameColor);

        // A mark ID of -1 means there is no ladder rating. Otherwise a rank other than -1 goes
        // through the RATING2 template and becomes the last argument.
        if (player.@public.ladderMarkID == -1)
        {
            ladderLabel.text = LocalizerUtility.Localized("STR_JOIN_NO_CLAN");
        }
        else
        {
            string rankText;
            if(player.detailInfo.ladderRank != -1)
            {
                rankText = string.Format(LocalizerUtility.Localized("STR_LADDER_RANKING_RATING2"), player.detailInfo.ladderRank, LocalizerUtility.Localized("STR_LADDER_RANKING"));
            }
            else
            {
                rankText = LocalizerUtility.Localized("STR_LADDER_NO_RANK");
            }

            ladderLabel.text = string.Format(LocalizerUtility.Localized("STR_LADDER_RANKING_RATING"), LocalizerUtility.Localized(String.Format("STR_LADDER_RANK_{0}", player.@public.ladderMarkID)), player.@public.ladderScore, LocalizerUtility.Localized("STR_LADDER_POINT"), rankText);
        }

        medal.atlas = DataManager.get().medalAtlas;
        // The level is clamped to 1..100 to match the medal sprite names.
        medal.spriteName = Math.Min(100, Math.Max(1, player.@public.level)).ToString();
        medal.MarkAsChanged();
	}

	public void OnAccept()
	{
		_scene.FriendRequestAccept(player.id);
	}

	public void OnDisaccept()
	{
		_scene.FriendRequestDisaccept(player.id);
	}
}
