/*
 * Shows one team story mode entry, where the name label lists the record's members and the value
 * and stage labels show the score and round through localized formats. If any of the record's four
 * player ids equals the local player's id and the cell is not a first record, the player's name
 * inside the members string is wrapped in a yellow rich-text tag. Refresh then colours the row.
 * For any other ranking type, the base name and refresh are kept.
 */
using UnityEngine.UI;
using UnityEngine;
using lesiam;

public class RankingCellStoryMode : RankingCellBase
{
    #region Constants
    protected const string RANKING = "Scene_Ranking_Score";
    protected const string STAGE_FORMAT = "Scene_Ranking_StoryModeStage";
    protected const string HIGHLIGHT_FORMAT = "<color=yellow>{0}</color>";
    protected static Color FIRST_RECORD_COLOR = new Color(1f, 0.7529412f, 0f);
    #endregion

    #region Private Variables
    [SerializeField]
    private Text _stage;

    [SerializeField]
    private bool _isFirstRecord;
    #endregion

    #region Overrides
    protected override void SetName()
    {
        StoryModeRanking storyModeRanking = _rankingInfo as StoryModeRanking;

        if (storyModeRanking != null)
        {
            string members = storyModeRanking.members;

            if (!_isFirstRecord && IsMyRecord())
            {
                var myName = GameManager.Get().myPlayer.tplayer.@public.name;
                var name = string.Format(HIGHLIGHT_FORMAT, myName);

                // Replace wraps every occurrence of the name, so with members "Ann, Anna" and name
                // "Ann" both substrings get the tag.
                members = members.Replace(myName, name);
            }

            _name.text = members;
        }
        else
        {
            base.SetName();
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        StoryModeRanking stroyModeRanking = _rankingInfo as StoryModeRanking;

        // For other ranking types nothing here runs, so _stage keeps its previous text and colour.
        if (stroyModeRanking != null)
        {
            _value.text = string.Format(LocalizerUtility.Localized(RANKING), stroyModeRanking.score);
            _stage.text = string.Format(LocalizerUtility.Localized(STAGE_FORMAT), stroyModeRanking.round);

            // On first-record cells all three labels share FIRST_RECORD_COLOR and _ranking is left
            // as the base refresh set it.
            if (_isFirstRecord)
            {
                _name.color = FIRST_RECORD_COLOR;
                _value.color = FIRST_RECORD_COLOR;
                _stage.color = FIRST_RECORD_COLOR;
            }
            else
            {
                _name.color = Color.white;

                if (_ranking != null)
                {
                    _ranking.color = Color.white;
                }

                _value.color = Color.green;
                _stage.color = Color.white;
            }
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Checks the four fixed id slots in order, and a match in any one marks the whole team row as
    /// the player's.
    /// </summary>
    protected bool IsMyRecord()
    {
        long playerId = GameManager.Get().myPlayer.tplayer.id;
        StoryModeRanking rankingInfo = _rankingInfo as StoryModeRanking;

        if (rankingInfo != null)
        {
            if(rankingInfo.player1_id == playerId)
            {
                return true;
            }

            if(rankingInfo.player2_id == playerId)
            {
                return true;
            }

            if(rankingInfo.player3_id == playerId)
            {
                return true;
            }

            if(rankingInfo.player4_id == playerId)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
