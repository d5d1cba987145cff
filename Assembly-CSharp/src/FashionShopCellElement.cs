/*
 * Fills one row of a fashion set list. If the player already owns the item permanently, the row
 * shows a check mark with grey owned text. Otherwise it shows yellow text with the item name and
 * day count. Either way, the row then activates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FashionShopCellElement : MonoBehaviour
{
    const string INFINITE_FORMAT = "<color=#838383>{0}({1})</color>";
    const string COMMON_FORMAT = "<color=#FFFE01>{0}({1}{2})</color>";

    [SerializeField] private GameObject _check;
    [SerializeField] private Text _text;

    public void Init(ResourceItem item, int dayCount)
    {
        // 무제한인경우.
        if (GameManager.Get().myPlayer.hasInfiniteItem(item.id))
        {
            _check.SetActive(true);
            _text.text = string.Format(INFINITE_FORMAT, item.name, LocalizerUtility.Localized("이미 보유중"));
        }
        else
        {
            _check.SetActive(false);
            // For a 7-day item this produces the item name followed by "(7" plus the localized day
            // unit and ")", wrapped in the yellow colour tag.
            _text.text = string.Format(COMMON_FORMAT, item.name, dayCount, LocalizerUtility.Localized("일"));
        }

        Utility.SetActive(this, true);
    }
}
