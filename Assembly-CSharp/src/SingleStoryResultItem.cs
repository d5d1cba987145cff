/*
 * Fills one result row in one of two modes. Initialize shows a resource item's name, icon and
 * count, while InitializeTrophy shows the localized trophy name and icon with a count out of a
 * maximum. Each mode turns on its own labels and hides the other mode's, so a reused row shows
 * only one set.
 */
using UnityEngine;

public class SingleStoryResultItem : MonoBehaviour
{
    /// <summary>
    /// For maxCount 5 the max label reads "/ 5", shown beside the trophy count.
    /// </summary>
    private const string MAX_COUNT_FORMAT = "/ {0}";

    [SerializeField] private UISprite _icon;
    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private UILabel _trophyCount;
    [SerializeField] private UILabel _trophyMaxCount;
    [SerializeField] private UILabel _itemCountX;
    [SerializeField] private UILabel _itemCount;

    private ResourceItem _resItem;

    public void Initialize(ResourceItem resItem, int count)
    {
        // The item is stored before Refresh, which reads its name and icon name.
        _resItem = resItem;
        Refresh(count);
    }

    public void InitializeTrophy(int count, int maxCount)
    {
        RefreshTrophy(count, maxCount);
    }

    private void Refresh(int count)
    {
        _nameLabel.text = _resItem.name;
        _icon.spriteName = _resItem.iconName;
        Utility.SetActive(_itemCountX, true);
        Utility.SetActive(_trophyCount, false);
        Utility.SetActive(_trophyMaxCount, false);

        Utility.SetActive(_itemCount, true);

        _itemCount.text = count.ToString();
    }

    private void RefreshTrophy(int count, int maxCount)
    {
        _nameLabel.text = LocalizerUtility.Localized("Story_Mode_4");
        _icon.spriteName = "icon_trophy";
        Utility.SetActive(_trophyCount, true);
        Utility.SetActive(_trophyMaxCount, true);
        Utility.SetActive(_itemCountX, false);
        Utility.SetActive(_itemCount, false);

        _trophyCount.text = count.ToString();
        _trophyMaxCount.text = string.Format(MAX_COUNT_FORMAT, maxCount);
    }
}
