/*
 * Shows a list of gained items one entry at a time in a popup. Initialize keeps the caller's list
 * itself, not a copy, loads the effect image from Data/Sprites, and shows the first entry. Each
 * button click removes the next entry from the front of that same list and shows it. When no
 * entries are left, the click closes the popup instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lesiam;

public class Popup_InfiniteCube : PopupBase
{
	private const string DOWN = "down";

	private const string INFINITE_FORMAT = "{0} ({1})";

	private const string MINERAL_FORMAT = "{0} {1}";

	private const string INFINITE = "Infinite";

	private const string DAY_FORMAT = "{0} ({1}{2})";

	private const string DAY = "Day";

	private const string COUNT_FORMAT = "{0} {1}{2}";

	private const string COUNT = "Count";

	private const string NEXT = "NEXT";

	private const string SPRITE_PATH = "Data/Sprites/{0}";

	private const string SPRITE_NAME = "awesome.png";

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private GameSprite _sprite;

	[SerializeField]
	private Text _name;

	[SerializeField]
	private Image _fx;

	private static readonly Vector2 TWO = new Vector2(2f, 2f);

	private static readonly Vector2 THREE = new Vector2(3f, 3f);

	private static readonly Vector2 POSITION = new Vector2(0f, -30f);

	private List<GainedItems> _results;

	public void Initialize(List<GainedItems> results, string spriteName = "awesome.png")
	{
		_results = results;
		Sprite sprite = Utility.LoadResource(string.Format("Data/Sprites/{0}", spriteName), typeof(Sprite), true) as Sprite;
		_fx.sprite = sprite;
		_fx.SetNativeSize();
		// The first entry is shown without the "down" trigger; an empty list shows nothing until
		// the click closes the popup.
		Consume(true);
	}

	/// <summary>
	/// Returns false only when the list is already empty, which OnClickButton takes as the signal
	/// to close.
	/// </summary>
	private bool Consume(bool first)
	{
		if (_results.Count == 0)
		{
			return false;
		}
		if (!first)
		{
			_animator.SetTrigger("down");
		}
		// Entries are taken from the front, so the caller's list shrinks by one per click and ends
		// up empty.
		GainedItems result = _results[0];
		_results.RemoveAt(0);
		Refresh(result);
		return true;
	}

	private void Refresh(GainedItems result)
	{
		// Only the first element of itemIDs and dayCounts is read; any further elements are
		// ignored.
		ResourceItem itemByID = ResourceManager.Get().getItemByID(result.itemIDs[0]);
		ResourceUnit resourceUnit;
		// An item whose unitID is -1 looks up its unit with the item ID itself, otherwise with its
		// unitID.
		if (itemByID.unitID == -1)
		{
			resourceUnit = ResourceManager.Get().getUnitByID(result.itemIDs[0]);
		}
		else
		{
			resourceUnit = ResourceManager.Get().getUnitByID(itemByID.unitID);
		}
		_sprite.resourceSprite = resourceUnit.sprite;
		_sprite.actionName = "stop";
		_sprite.SetOriginPosition(POSITION);
		_sprite.Play();
		_sprite.MakePixelPerfect();
		// Item ID 1053 is drawn at three times scale, every other item at two times.
		if (result.itemIDs[0] == 1053)
		{
			_sprite.SetFixedScale(true, THREE);
		}
		else
		{
			_sprite.SetFixedScale(true, TWO);
		}
		// Skins put the number before the name; an infinite day count shows the localized
		// "Infinite"; countable items append the count suffix, e.g. count 5 gives "Name 5" plus
		// the suffix; anything else shows days in brackets.
		if (itemByID.type == ResourceItem.Type.HUMAN_SKIN)
		{
			_name.text = string.Format("{0} {1}", result.dayCounts[0], Utility.ToUguiFormat(itemByID.name));
		}
		else if (Utility.IsInfiniteInDays(result.dayCounts[0]))
		{
			_name.text = string.Format("{0} ({1})", Utility.ToUguiFormat(itemByID.name), LocalizerUtility.Localized("Infinite"));
		}
		else if (itemByID.countable)
		{
			_name.text = string.Format("{0} {1}{2}", Utility.ToUguiFormat(itemByID.name), result.dayCounts[0], LocalizerUtility.Localized("InfiniteCube_Count"));
		}
		else
		{
			_name.text = string.Format("{0} ({1}{2})", Utility.ToUguiFormat(itemByID.name), result.dayCounts[0], LocalizerUtility.Localized("InfiniteCube_Day"));
		}
	}

	public void OnClickButton()
	{
		if (!Consume(false))
		{
			Close();
		}
	}
}
