/*
 * Shows one gained item as a sprite with a formatted name. Unlike Popup_InfiniteCube it takes the
 * sprite from the item itself, plays "down", always uses two times scale, and does not pass the
 * name through ToUguiFormat.
 */
using UnityEngine;
using UnityEngine.UI;
using lesiam;
using Global;

public class Popup_NameTag : PopupBase
{
	private const string DOWN = "down";

	private const string INFINITE_FORMAT = "{0} ({1})";

	private const string MINERAL_FORMAT = "{0} {1}";

	private const string INFINITE = "Infinite";

	private const string DAY_FORMAT = "{0} ({1}{2})";

	private const string DAY = "Day";

	private const string COUNT_FORMAT = "{0} {1}{2}";

	private const string COUNT = "Count";

	[SerializeField]
	private GameSprite _sprite;

	[SerializeField]
	private Text _name;

	private static readonly Vector2 TWO = new Vector2(2f, 2f);

	private static readonly Vector2 POSITION = new Vector2(0f, 44f);

	public void Initialize(GainedItems result)
	{
		Refresh(result);
	}

	private void Refresh(GainedItems result)
	{
		// Only the first item ID and day count are used.
		ResourceItem itemByID = ResourceManager.Get().getItemByID(result.itemIDs[0]);
		_sprite.resourceSprite = itemByID.sprite;
		_sprite.actionName = "down";
		_sprite.SetOriginPosition(POSITION);
		_sprite.Play();
		_sprite.MakePixelPerfect();
		_sprite.SetFixedScale(true, TWO);
		// A non-countable, non-infinite item with 7 days shows "Name (7" plus the day suffix and
		// ")".
		if (itemByID.type == ResourceItem.Type.HUMAN_SKIN)
		{
			_name.text = string.Format("{0} {1}", result.dayCounts[0], itemByID.name);
		}
		else if (Utility.IsInfiniteInDays(result.dayCounts[0]))
		{
			_name.text = string.Format("{0} ({1})", itemByID.name, LocalizerUtility.Localized("Infinite"));
		}
		else if (itemByID.countable)
		{
			_name.text = string.Format("{0} {1}{2}", itemByID.name, result.dayCounts[0], LocalizerUtility.Localized("InfiniteCube_Count"));
		}
		else
		{
			_name.text = string.Format("{0} ({1}{2})", itemByID.name, result.dayCounts[0], LocalizerUtility.Localized("InfiniteCube_Day"));
		}
	}
}
