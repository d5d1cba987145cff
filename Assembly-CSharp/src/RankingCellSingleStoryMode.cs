/*
 * Shows one single-player story mode entry in a ranking list, with the record time as its value.
 * The name label shows the ranking's name, or the local player's name wrapped in a yellow
 * rich-text tag when the record's player id matches and the cell is not marked as a first record.
 * Refresh formats the time and then colours the row, with FIRST_RECORD_COLOR on first-record
 * cells.
 */
using UnityEngine.UI;
using UnityEngine;
using lesiam;

public class RankingCellSingleStoryMode : RankingCellBase
{
    #region Constants
    protected const string HIGHLIGHT_FORMAT = "<color=yellow>{0}</color>";
    protected static Color FIRST_RECORD_COLOR = new Color(1f, 0.7529412f, 0f);
    #endregion

    #region Private Variables
    [SerializeField]
    private bool _isFirstRecord;
    #endregion

    #region Overrides
    public override void Initialize(RankingBase rankingInfo)
    {
        base.Initialize(rankingInfo);
    }

    protected override void SetName()
    {
        string myName = GameManager.Get().myPlayer.tplayer.@public.name;

        // The highlight path returns early, so the text comes from the local player's name, not
        // from the ranking data.
        if (!_isFirstRecord && IsMyRecord())
        {
            _name.text = string.Format(HIGHLIGHT_FORMAT, myName);
            return;
        }

        var singleStoryModeRanking = _rankingInfo as SingleStoryModeRanking;

        if (singleStoryModeRanking != null)
        {
            _name.text = singleStoryModeRanking.name;
        }
    }

    protected override void Refresh()
    {
        base.Refresh();
        SingleStoryModeRanking rankingInfo = _rankingInfo as SingleStoryModeRanking;

        if (rankingInfo == null)
        {
            return;
        }

        // The time is cast to int before formatting, which drops any fractional part.
        _value.text = Utility.beautyTime((int)rankingInfo.time);

        if(_isFirstRecord)
        {
            _name.color = FIRST_RECORD_COLOR;
            _value.color = FIRST_RECORD_COLOR;
            // This returns before _ranking is set, so on first-record cells it keeps the colour
            // the base refresh gave it.
            return;
        }

        _name.color = Color.white;

        if (_ranking != null)
        {
            _ranking.color = Color.white;
        }

        _value.color = Color.green;
    }
    #endregion

    #region Private Methods
    protected bool IsMyRecord()
    {
        // Matching uses the numeric player id, unlike the name match used for the personal ladder.
        long playerId = GameManager.Get().myPlayer.tplayer.id;
        SingleStoryModeRanking rankingInfo = _rankingInfo as SingleStoryModeRanking;

        if(rankingInfo != null)
        {
            return (rankingInfo.player_id == playerId);
        }

        return false;
    }
    #endregion
}
