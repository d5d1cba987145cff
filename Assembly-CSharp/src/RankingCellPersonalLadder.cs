/*
 * Shows one personal ladder entry in a ranking list by overriding the base cell's name and refresh
 * steps. For PersonalLadderRanking data, the name label combines level and name through a
 * localized format, the value shows the score, and a level icon and tier name are set. Any other
 * ranking type keeps the base output and hides the icon. The local player's row is recoloured and
 * gets the "me" marker.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using lesiam;

public class RankingCellPersonalLadder : RankingCellBase
{
    #region Constants
    private const string CARD_NAME_DECK_NAME_FORMAT = "Ranking_LevelName";
    protected const string LEVEL_ICON_PREFIX = "Data/Sprites/Icon_Level/Icon_Level_{0}.png";
    protected const string SCORE = "Scene_Ranking_Score";
    #endregion

    #region Private Variables
    [SerializeField]
    private Image _levelIcon;

    [SerializeField]
    private Image _me;

    [SerializeField]
    private Text _tier;
    #endregion

    #region Overrides
    protected override void SetName()
    {
        var personalLadderRank = _rankingInfo as PersonalLadderRanking;

        if (personalLadderRank != null)
        {
            _name.text = string.Format(LocalizerUtility.Localized(CARD_NAME_DECK_NAME_FORMAT), personalLadderRank.level, personalLadderRank.name);
        }
        else
        {
            base.SetName();
        }
    }

    protected override void Refresh()
    {
        base.Refresh();

        var personalLadderRank = _rankingInfo as PersonalLadderRanking;

        if (personalLadderRank == null)
        {
            // Only the icon is hidden here, so _me, _line and _tier keep the state they had from
            // earlier data.
            Utility.SetActive(_levelIcon, false);
            return;
        }

        _value.text = string.Format(LocalizerUtility.Localized(SCORE), personalLadderRank.value);

        // The level fills the path format, so level 3 loads Icon_Level_3.png from the Icon_Level
        // folder.
        Sprite sprite = Utility.LoadResource(String.Format(LEVEL_ICON_PREFIX, personalLadderRank.level), typeof(Sprite)) as Sprite;
        // The match is by display name rather than id, so any row with the same name is treated as
        // the player's.
        SetMyRank(personalLadderRank.name == GameManager.Get().myPlayer.tplayer.@public.name);

        Utility.SetActive(_levelIcon, true);

        _levelIcon.sprite = sprite;

        _tier.text = Utility.GetPersonalLadderRankingName(personalLadderRank.ladderLevel);
    }
    #endregion

    #region For Personal Ladder Ranking
    private void SetMyRank(bool isMe)
    {
        Utility.SetActive(_me, isMe);
        Utility.SetActive(_line, !isMe);

        // On the player's row every label is YELLOW; elsewhere labels are white except the value,
        // which is green.
        _tier.color = isMe ? YELLOW : Color.white; 
        _ranking.color = isMe ? YELLOW : Color.white;
        _name.color = isMe ? YELLOW : Color.white;
        _value.color = isMe ? YELLOW : Color.green;
    }
    #endregion
}
