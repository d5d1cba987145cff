/*
 * Compares the player's tier for the previous ladder season with the current one and previews the
 * next tier to aim for. Refresh reads rank and score from the player's ladder data and looks up
 * each season's personal tier list in ResourceManager. It then finds the tiers with FindTier and
 * FindNextTier, and sets text, colours and visibility. If a season's table is missing or no tier
 * matches, NO_TIER is shown in grey. The tier lists are searched in list order, and semiTiers are
 * searched recursively, so every result depends on how each list is ordered.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Ladder : PopupBase
{
    /// <summary>
    /// Grey name colour used when no tier matched.
    /// </summary>
    private static Color DEFAULT_COLOR = new Color(0.5647f, 0.5647f, 0.5647f);
    private static string SCORE_ONLY = Common.STR("CyOK/ys|Npptu");
    private static string SCORE_WITH_RANGE = Common.STR("dszf1+,,,+scotf.scotf");
    private static string SCORE_WITH_RANK = Common.STR("dszf1+,,,+sbol+sbol/sbol+,,,+sbol+sbol.sbol+,,,+sbol+sbol");
    private static string SCORE = Common.STR("dsz");
    private static string RANK = Common.STR("sbol");
    private static string NO_TIER = Common.STR("Opuijoh");

    public Text oldTierName;
    public Image oldTierImage;
    public Text oldTierScore;
    public Text oldTierRank;

    public GameObject currentTierGameObject;
    public Text currentTierName;
    public Image currentTierImage;
    public Text currentTierScore;
    public Text currentTierRank;
    public Text currentTierRange;
    
    public GameObject nextTierGameObject;
    public Text nextTierName;
    public Text nextTierRange;

    public GameObject borderLine;

    public override void OnPopupOpen()
    {
        Refresh();
    }

    public void Refresh()
    {
        // These stay null when the season's table is absent, which leads to the NO_TIER display
        // further down.
        ResourceLadderTier.Tier oldTier = null, currentTier = null, nextTier = null;
        int currentTierRankValue, oldTierRankValue, oldTierScoreValue, currentTierScoreValue;
        ResourceLadderTier ladderOrigin, ladderOrigin2;
        MyPlayer myPlayer = GameManager.Get().myPlayer;
        currentTierRankValue = myPlayer.tplayer.@public.ladder.currentLadderRank;
        int ladderSeason = GameManager.Get().CurrentLadderSeason;
        currentTierScoreValue = myPlayer.tplayer.@public.ladder.currentLadderScore;
        oldTierRankValue = myPlayer.tplayer.@public.ladder.oldLadderRank;
        if (ResourceManager.Get().ladderTiers.ContainsKey(ladderSeason))
        {
            ladderOrigin = ResourceManager.Get().ladderTiers[ladderSeason];
            currentTier = FindTier(ladderOrigin.personal, currentTierRankValue, currentTierScoreValue);
            nextTier = FindNextTier(ladderOrigin.personal, currentTier);
        }
        oldTierScoreValue = myPlayer.tplayer.@public.ladder.oldLadderScore;
        // The previous season is taken to be ladderSeason - 1.
        if (ResourceManager.Get().ladderTiers.ContainsKey(ladderSeason - 1))
        {
            ladderOrigin2 = ResourceManager.Get().ladderTiers[ladderSeason - 1];
            oldTier = FindTier(ladderOrigin2.personal, oldTierRankValue, oldTierScoreValue);
        }
        if (currentTier != null)
        {
            currentTierName.color = currentTier.textColor;
            currentTierName.text = LocalizerUtility.Localized(currentTier.name);
            currentTierImage.color = currentTier.lightColor;
            currentTierRange.text = MakeScoreRangeString(currentTier);
        }
        // The range text is hidden rather than cleared when there is no current tier.
        Utility.SetActive(currentTierRange, currentTier != null);
        currentTierScore.text = string.Format(LocalizerUtility.Localized(Common.STR("SgĜ'4ş")), currentTierScoreValue);
        // A rank of 0 or below is treated as unranked and shows a separate localized string
        // instead of the number.
        currentTierRank.text = (currentTierRankValue <= 0) ? LocalizerUtility.Localized(Common.STR("%!$ŉ")) : string.Format(LocalizerUtility.Localized(Common.STR("#&'រ")), currentTierRankValue);
        Utility.SetActive(currentTierImage, currentTier != null);
        if (oldTier != null)
        {
            oldTierName.color = oldTier.textColor;
            oldTierName.text = LocalizerUtility.Localized(oldTier.name);
            oldTierImage.color = oldTier.lightColor;
        }
        else
        {
            oldTierName.text = LocalizerUtility.Localized(NO_TIER);
            oldTierName.color = DEFAULT_COLOR;
        }
        
        oldTierScore.text = string.Format(LocalizerUtility.Localized(Common.STR("$%ś")), oldTierScoreValue); //@ref 오래된#점수를#보여줌
        oldTierRank.text = (oldTierRankValue <= 0)? LocalizerUtility.Localized(Common.STR("&Ğ'$Ώ")) :string.Format(LocalizerUtility.Localized(Common.STR("%#&'$Η")), oldTierRankValue); //@ref 오래된#랭킹을#보여줌

        Utility.SetActive(oldTierImage, oldTier != null);

        if (currentTier == null)
        {
            currentTierName.color = DEFAULT_COLOR;
            currentTierName.text = LocalizerUtility.Localized(NO_TIER);
        }

        // The border line and the next-tier block are shown only when a next tier was found.
        borderLine.SetActive(nextTier != null);
        nextTierGameObject.SetActive(nextTier != null);
        if (nextTier != null)
        {
            nextTierName.color = nextTier.textColor;
            nextTierName.text = string.Format(Common.STR("*.+"), LocalizerUtility.Localized(nextTier.name));
            nextTierRange.text = MakeScoreRangeString(nextTier);
        }
    }

    /// <summary>
    /// Returns the first tier in list order whose border is at or below the score. For borders
    /// [1000, 500, 0] and a score of 700, the 1000 tier is skipped and the 500 tier matches.
    /// </summary>
    private ResourceLadderTier.Tier FindTier(List<ResourceLadderTier.Tier> inputTiers, int rank, int score)
    {
        ResourceLadderTier.Tier currentTier = null;
        for (int i = 0; i < inputTiers.Count; i++)
        {
            currentTier = inputTiers[i];
            if (score < currentTier.border)
                continue;

            // The result of the semiTiers search is returned as it is, even when null, so later
            // tiers in the outer list are never tried.
            if (currentTier.semiTiers != null && currentTier.semiTiers.Count > 0)
                return FindTier(currentTier.semiTiers, rank, score);

            // A tier with a positive rank cap only matches players ranked at or above that cap; a
            // rank of zero or below, meaning unranked, never matches a capped tier.
            if (currentTier.rank > 0 && (rank <= 0 || rank > currentTier.rank))
                continue;

            return currentTier;
        }
        return null;
    }

    /// <summary>
    /// Finds the first tier whose border is at or below the cursor's border, then returns the tier
    /// just before it in the list. For borders [1000, 500, 0] and a cursor border of 500, the match
    /// is at index 1 and the 1000 tier is returned. With a null cursor, or when the loop finds
    /// nothing, the lowest step of the last list entry is returned.
    /// </summary>
    private ResourceLadderTier.Tier FindNextTier(List<ResourceLadderTier.Tier> inputTiers, ResourceLadderTier.Tier cursor)
    {
        ResourceLadderTier.Tier tier = null;
        ResourceLadderTier.Tier nextTier = null;

        if (cursor != null)
        {
            for (int i = 0; i < inputTiers.Count; i++)
            {
                tier = inputTiers[i];
                if (cursor.border < tier.border)
                    continue;

                nextTier = null;
                if (tier.semiTiers != null && tier.semiTiers.Count > 0)
                {
                    nextTier = FindNextTier(tier.semiTiers, cursor);
                    if (nextTier != null)
                    {
                        return nextTier;
                    }
                }

                // Skips a capped tier when the cursor's rank cap is larger. For example, a cursor
                // capped at 100 passes over a tier capped at 10 and keeps searching.
                if (cursor.rank >= 0 && tier.rank > 0 && cursor.rank > tier.rank)
                    continue;

                // A match at index 0 means the cursor is already in the top tier, so there is no
                // next tier.
                if (i == 0)
                    return null;

                // The entry before the match is the tier above, and its lowest sub-step is the
                // next target.
                return FindNextLowestTier(inputTiers[i - 1]);
            }
        }

        return FindNextLowestTier(inputTiers[inputTiers.Count - 1]);
    }

    /// <summary>
    /// Returns the last of the tier's semiTiers when it has any, and otherwise the tier itself.
    /// </summary>
    private ResourceLadderTier.Tier FindNextLowestTier(ResourceLadderTier.Tier nextTier)
    {
        var semiTiers = nextTier.semiTiers;
        if (semiTiers != null && semiTiers.Count > 0)
        {
            return semiTiers[semiTiers.Count - 1];
        }

        return nextTier;
    }

    private string MakeScoreRangeString(ResourceLadderTier.Tier tier)
    {
        // A tier with a rank cap is shown with its border score and rank. A negative top means
        // there is no upper bound, so only the border is shown; otherwise the text shows border
        // through top.
        if (tier.rank > 0)
        {
            return string.Format(SCORE_WITH_RANK, string.Format(LocalizerUtility.Localized(SCORE), tier.border), string.Format(LocalizerUtility.Localized(RANK), tier.rank));
        }

        if (tier.top < 0)
            return string.Format(SCORE_ONLY, string.Format(LocalizerUtility.Localized(SCORE), tier.border));

        return string.Format(SCORE_WITH_RANGE, string.Format(LocalizerUtility.Localized(SCORE), tier.border), string.Format(LocalizerUtility.Localized(SCORE), tier.top));
    }

    /// <summary>
    /// Maps 0 to 1 and any other id to 9 - id; for example, 3 gives 6, and ids above 9 give
    /// negative results.
    /// </summary>
    public int ToLadderOrigin(int emblemId)
    {
        if (emblemId == 0)
        {
            return 1;
        }

        return 9 - emblemId;
    }

    /// <summary>
    /// Returns true while open without closing the popup here.
    /// </summary>
    public override bool OnBack()
    {
        if (false == isOpen)
        {
            return false;
        }

        return true;
    }
}
