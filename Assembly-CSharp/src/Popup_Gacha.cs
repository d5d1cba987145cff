/*
 * Reveals gacha results one at a time. Initialize loads an effect sprite, shows it at native size,
 * and displays the first result. Each button click removes and shows the next entry from the same
 * list. Once the list is empty, a click fires the "down" animator trigger and closes the popup. If
 * the list starts empty, nothing is shown and the trigger is not fired.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Popup_Gacha : PopupBase {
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
    private const int MINERAL_ITEM_ID = 1053;
    private const int RAIDBOSS_CALLER_TYPE = 101;

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private GameSprite _sprite;
    [SerializeField]
    private Text _name;
	[SerializeField]
	private Image _fx;

    private List<GainedItems> _results;

    private readonly static Vector2 TWO = new Vector2(2.0f, 2.0f);
    private readonly static Vector2 THREE = new Vector2(3.0f, 3.0f);
    private readonly static Vector2 POSITION = new Vector2(0.0f, -30.0f);

    public void Initialize(List<GainedItems> results, string spriteName = SPRITE_NAME) {
		_results = results;

		// With the default name the path becomes "Data/Sprites/Effect/awesome.png".
		var path = string.Format(SPRITE_PATH, "Effect/" + spriteName);

		var asset = Utility.LoadResource(path, typeof(Sprite), true);

		var sprite = asset as Sprite;

		_fx.sprite = sprite;
		_fx.SetNativeSize();

		// Passing true means an empty list at startup skips the "down" trigger.
		Consume(true);
    }

    /// <summary>
    /// Returns false when nothing is left, which tells OnClickButton to close.
    /// </summary>
    private bool Consume(bool first) {
        if(_results.Count == 0) {
            if(!first) {
                _animator.SetTrigger(DOWN);
            }

            return false;
        }

        var result = _results[0];

        // _results is the caller's own list, so this removal shrinks that list too.
        _results.RemoveAt(0);

        Refresh(result);

        return true;
    }

    private void Refresh(GainedItems result) {
        // Only the first entry of itemIDs and dayCounts is read; any others are ignored.
        var itemData = ResourceManager.Get().getItemByID(result.itemIDs[0]);
        ResourceUnit unitData = null;

        // When unitID is -1, the item ID itself is looked up as a unit ID.
        if(itemData.unitID == -1) {
            unitData = ResourceManager.Get().getUnitByID(result.itemIDs[0]);
        }
        else {
            unitData = ResourceManager.Get().getUnitByID(itemData.unitID);
        }

        _sprite.resourceSprite = unitData.sprite;
        _sprite.actionName = "idle";
        _sprite.SetOriginPosition(POSITION);
        _sprite.Play(-1);
        _sprite.MakePixelPerfect();

        // Label order: the mineral item puts the amount first ("500 name"). A countable item
        // appends the count and the localized word with no space ("name 3Count"). Otherwise the
        // label shows either an infinite marker or a day count, as in "name (7Day)".
        if(result.itemIDs[0] == MINERAL_ITEM_ID) {
            _name.text = string.Format(MINERAL_FORMAT, result.dayCounts[0], Utility.ToUguiFormat(itemData.name));
        }
        else if(itemData.countable) {
            _name.text = string.Format(COUNT_FORMAT, Utility.ToUguiFormat(itemData.name), result.dayCounts[0], LocalizerUtility.Localized(COUNT));
        }
        else if(Utility.IsInfiniteInDays(result.dayCounts[0])) {
            _name.text = string.Format(INFINITE_FORMAT, Utility.ToUguiFormat(itemData.name), LocalizerUtility.Localized(INFINITE));
        }
        else {
            _name.text = string.Format(DAY_FORMAT, Utility.ToUguiFormat(itemData.name), result.dayCounts[0], LocalizerUtility.Localized(DAY));
        }

        // Item type 101 is drawn at three times scale, and all others at twice.
        if((int)itemData.type == RAIDBOSS_CALLER_TYPE) {
            _sprite.SetFixedScale(true, THREE);
        }
        else {
            _sprite.SetFixedScale(true, TWO);
        }
    }

    public void OnClickButton() {
        // Consume already fired the "down" trigger before Close runs.
        if(!Consume(false)) {
            Close();
        }
    }
}
