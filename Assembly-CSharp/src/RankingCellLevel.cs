/*
 * Shows level ranking rows the same way as the event cell, but keyed on LevelRanking. The
 * overridden SetName, reached through base Refresh, writes level then name. Refresh then adds the
 * EXP value, the level icon, and a highlight when the entry carries the local player's own name.
 * Other records keep the base name text and hide the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingCellLevel : RankingCellBase
{
    [SerializeField]
    private Image _levelIcon;
    [SerializeField]
    private Image _me;

    protected const string LEVEL_ICON_PREFIX = "Data/Sprites/Icon_Level/Icon_Level_{0}.png";
    protected const string RANKING = "Scene_Ranking_EXP";

    protected override void SetName()
    {
        LevelRanking levelRanking = _rankingInfo as LevelRanking;
        if (levelRanking != null)
        {
            _name.text = string.Format(LocalizerUtility.Localized("Scene_Ranking_LevelAndName"), levelRanking.level, levelRanking.name);
        }
        else
        {
            base.SetName();
        }
    }
    protected override void Refresh()
    {
        base.Refresh();

        LevelRanking levelRanking = _rankingInfo as LevelRanking;
        if (levelRanking != null)
        {
            // Value is formatted with the EXP text key.
            _value.text = string.Format(LocalizerUtility.Localized(RANKING), levelRanking.value);
            SetMyRank(levelRanking.name == GameManager.Get().myPlayer.tplayer.@public.name);
            // For example, level 5 gives Icon_Level_5.png. The icon is activated again because the
            // non-level branch hides it.
            Sprite sprite = Utility.LoadResource(string.Format(LEVEL_ICON_PREFIX, levelRanking.level), typeof(Sprite), true) as Sprite;
            _levelIcon.sprite = sprite;
            Utility.SetActive(_levelIcon, true);
        }
        else
        {
            Utility.SetActive(_levelIcon, false);
        }
    }
    private void SetMyRank(bool isMe)
    {
        Utility.SetActive(_me, isMe);

        _ranking.color = isMe ? YELLOW : Color.white;
        _name.color = isMe ? YELLOW : Color.white;
        _value.color = isMe ? YELLOW : Color.green;
        Utility.SetActive(_line, !isMe);
    }
}
