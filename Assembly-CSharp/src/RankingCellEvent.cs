/*
 * Shows event ranking rows. Base Refresh calls the overridden SetName, so an EventRanking gets its
 * level-and-name text. Refresh then adds the event score, a level icon, and a highlight when the
 * entry's name equals the local player's name. Other record types keep the base name text and hide
 * the level icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingCellEvent : RankingCellBase
{
    [SerializeField]
    private Image _levelIcon;
    [SerializeField]
    private Image _me;

    protected const string LEVEL_ICON_PREFIX = "Data/Sprites/Icon_Level/Icon_Level_{0}.png";
    protected const string RANKING = "Scene_Ranking_Event";

    protected override void SetName()
    {
        EventRanking eventRanking = _rankingInfo as EventRanking;
        if (eventRanking != null)
        {
            // Name uses the same level-and-name format as the level cell, with level first and name
            // second.
            _name.text = string.Format(LocalizerUtility.Localized("Scene_Ranking_LevelAndName"), eventRanking.level, eventRanking.name);
        }
        else
        {
            base.SetName();
        }
    }
    protected override void Refresh()
    {
        base.Refresh();

        EventRanking eventRanking = _rankingInfo as EventRanking;
        if (eventRanking != null)
        {
            SetMyRank(eventRanking.name == GameManager.Get().myPlayer.tplayer.@public.name);
            _value.text = string.Format(LocalizerUtility.Localized("Scene_Ranking_Event"), eventRanking.value);
            // For example, level 12 loads Data/Sprites/Icon_Level/Icon_Level_12.png. The icon is
            // activated here because the other branch may have hidden it on an earlier refresh.
            Sprite sprite = Utility.LoadResource(string.Format(LEVEL_ICON_PREFIX, eventRanking.level), typeof(Sprite), true) as Sprite;
            _levelIcon.sprite = sprite;
            Utility.SetActive(_levelIcon, true);
        }
        else
        {
            Utility.SetActive(_levelIcon, false);
        }
    }
    /// <summary>
    /// Rows that are not the player's show the value in green and keep the separator line.
    /// </summary>
    private void SetMyRank(bool isMe)
    {
        Utility.SetActive(_me, isMe);

        _ranking.color = isMe ? YELLOW : Color.white;
        _name.color = isMe ? YELLOW : Color.white;
        _value.color = isMe ? YELLOW : Color.green;
        Utility.SetActive(_line, !isMe);
    }
}
