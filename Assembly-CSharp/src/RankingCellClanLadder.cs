/*
 * Extends the base row for clan ladder entries. After the base fills rank and name, Refresh shows
 * the clan's background and mark sprites, the score, the tier name, and a highlight when the clan
 * name equals the local player's clan name. A record of any other type only hides the two clan
 * images.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingCellClanLadder : RankingCellBase
{
    [SerializeField]
    private Image _clanBg;
    [SerializeField]
    private Image _clanMark;
    [SerializeField]
    private Image _myClan;
    [SerializeField]
    private Text _tier;

    private bool _isMyClan;

    protected const string CLAN_BACKGROUND_PREFIX = "Data/Sprites/ClanMarkUGUI/Background_{0}.png";
    protected const string CLAN_MARK_PREFIX = "Data/Sprites/ClanMarkUGUI/Mark_{0}.png";
    protected const string SCORE = "Scene_Ranking_Score";

    protected override void Refresh()
    {
        base.Refresh();

        ClanLadderRanking clanLadderRanking = _rankingInfo as ClanLadderRanking;
        if (clanLadderRanking != null)
        {
            SetClanMark(clanLadderRanking);
            _value.text = string.Format(LocalizerUtility.Localized("Scene_Ranking_Score"), clanLadderRanking.value);
            SetMyClan(clanLadderRanking.name == GameManager.Get().myPlayer.tplayer.@public.clanName);
            _tier.text = Utility.GetClanLadderRankingName(clanLadderRanking.ladderLevel);
        }
        else
        {
            // With another record type, the score and tier texts keep whatever they already held.
            Utility.SetActive(_clanBg, false);
            Utility.SetActive(_clanMark, false);
        }
    }
    /// <summary>
    /// A highlighted row turns its four texts YELLOW and hides the separator line; otherwise the
    /// score is green and the other texts white.
    /// </summary>
    private void SetMyClan(bool isMyClan)
    {
        _isMyClan = isMyClan;
        Utility.SetActive(_myClan, isMyClan);
        _ranking.color = isMyClan ? YELLOW : Color.white;
        _name.color = isMyClan ? YELLOW : Color.white;
        _value.color = isMyClan ? YELLOW : Color.green;
        _tier.color = isMyClan ? YELLOW : Color.white;
        Utility.SetActive(_line, !isMyClan);
    }
    private void SetClanMark(ClanLadderRanking rankingInfo)
    {
        // mark1 drives the background image and mark0 the foreground mark, and an ID of 0 or less
        // hides that image. For example, mark1ID 3 builds the path
        // Data/Sprites/ClanMarkUGUI/Background_3.png.
        if (rankingInfo.mark1ID > 0)
        {
            Sprite bgSprite = Utility.LoadResource(string.Format(CLAN_BACKGROUND_PREFIX, rankingInfo.mark1ID), typeof(Sprite), true) as Sprite;
            _clanBg.sprite = bgSprite;
            // A failed load hides the image, but the colour below is still applied to it.
            if (bgSprite == null)
                Utility.SetActive(_clanBg, false);
            if (rankingInfo.mark1Color != null)
                _clanBg.color = Utility.ColorFrom(rankingInfo.mark1Color);
        }
        else
        {
            Utility.SetActive(_clanBg, false);
        }

        if (rankingInfo.mark0ID > 0)
        {
            Sprite iconSprite = Utility.LoadResource(string.Format(CLAN_MARK_PREFIX, rankingInfo.mark0ID), typeof(Sprite), true) as Sprite;
            _clanMark.sprite = iconSprite;
            if (iconSprite == null)
                Utility.SetActive(_clanMark, false);
            if (rankingInfo.mark0Color != null)
                _clanMark.color = Utility.ColorFrom(rankingInfo.mark0Color);
        }
        else
        {
            Utility.SetActive(_clanMark, false);
        }
    }
}
