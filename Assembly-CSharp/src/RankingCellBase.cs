/*
 * Fills one ranking row's texts from a RankingBase record. Initialize stores the record, then
 * Refresh runs SetRanking, SetName and SetValue in that order, and each step reads the stored
 * record. Subclasses override these steps and share the YELLOW highlight colour and the serialized
 * _line separator image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingCellBase : CachedRectTransform
{
    [SerializeField]
    protected Text _ranking;
    [SerializeField]
    protected Text _name;
    [SerializeField]
    protected Text _value;
    [SerializeField]
    protected Image _line;

    protected const string OUT_OF_RANKING = "Scene_Ranking_Out_Of_Rank";
    protected const string RANK = "Scene_Ranking_Rank";
    protected const string LEVEL_AND_NAME = "Scene_Ranking_LevelAndName";

    protected static Color YELLOW = new Color(255f / 255, 254f / 255, 1f / 255);

    protected RankingBase _rankingInfo;

    /// <summary>
    /// Stores the record before refreshing, because every Refresh step reads _rankingInfo.
    /// </summary>
    public virtual void Initialize(RankingBase rankingInfo)
    {
        _rankingInfo = rankingInfo;

        Refresh();
    }
    protected virtual void Refresh()
    {
        SetRanking();
        SetName();
        SetValue();
    }

    protected virtual void SetRanking()
    {
        if (_ranking != null)
        {
            int rank = _rankingInfo.rank;
            // Only ranks 1 to 9999 get a number: rank 42 is formatted into the rank text, while 0,
            // negative ranks and 10000 get the out-of-rank text.
            if (rank > 0 && rank <= 9999)
            {
                _ranking.text = string.Format(LocalizerUtility.Localized("Scene_Ranking_Rank"), rank);
            }
            else
            {
                _ranking.text = LocalizerUtility.Localized("Scene_Ranking_Out_Of_Rank");
            }
        }
    }
    protected virtual void SetName()
    {
        if (_name == null)
            return;
        string name = _rankingInfo.name;
        _name.text = name;
    }
    /// <summary>
    /// Empty hook, so a base cell leaves _value untouched.
    /// </summary>
    protected virtual void SetValue() { }
}
