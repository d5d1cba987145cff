/*
 * Plays an opening animation for a pack and then shows the items it holds, one at a time.
 * ShowItems loads the pack texture, stores paired lists of item IDs and day counts, and starts the
 * ShowOpening coroutine. That coroutine scales the image, flashes a white overlay in while the
 * image moves, swaps to the opened view as the flash fades, then shows the first item. Each later
 * OnClose or back action calls ShowItem, which takes the next pair from both lists and hides the
 * panel once either list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Panel_Awesomepack : PopupPanel
{
	[SerializeField] private UISprite _white;
	[SerializeField] private UITexture _awesompackImage;
	[SerializeField] private GameSprite _item;
	[SerializeField] private UILabel _itemInfo;
	[SerializeField] private GameObject _opening;
	[SerializeField] private GameObject _opened;

	private TweenAlpha _whiteTweenAlpha;
	private TweenScale _imageTweenScale;
	private TweenPosition _imageTweenPosition;

	private List<int> _items;
	private List<int> _dayCounts;
	private ResourceItem _curItem;
	private int _curDayCount;

	/// <summary>
	/// Caches the tweens that ShowOpening drives, so this must run before ShowItems starts the
	/// coroutine.
	/// </summary>
	private void Awake()
	{
		_whiteTweenAlpha = _white.GetComponent<TweenAlpha>();
		_imageTweenScale = _awesompackImage.GetComponent<TweenScale>();
		_imageTweenPosition = _awesompackImage.GetComponent<TweenPosition>();
	}

	/// <summary>
	/// The two lists are paired by index and stored by reference, so ShowItem removes entries from
	/// the caller's own lists.
	/// </summary>
	public void ShowItems(List<int> items, List<int> dayCounts, string awesomepackImage = "awesome.png")
	{
		_awesompackImage.mainTexture = Utility.LoadResource($"Texture/Lobby/{awesomepackImage}", typeof(Texture2D), true) as Texture2D;
		_awesompackImage.MakePixelPerfect();

		_items = items;
		_dayCounts = dayCounts;

		ShowItemInner();
	}

	private void ShowItemInner()
	{
		Utility.SetActive(this, true);
		_opening.SetActive(true);
		_opened.SetActive(false);

		StartCoroutine(ShowOpening());
	}

	/// <summary>
	/// Timing is 0.5 s for the scale tween, then 1 s of flash-in with movement, then a 1.5 s
	/// fade-out running while the first item is already shown.
	/// </summary>
	IEnumerator ShowOpening()
	{
		Utility.SetActive(_whiteTweenAlpha, false);

		_awesompackImage.transform.localPosition = new Vector3(0, 0, 1);
		_awesompackImage.transform.localPosition = new Vector3(1.5f, 1.5f);

		_imageTweenScale.ResetToBeginning();
		_imageTweenScale.PlayForward();

		yield return new WaitForSeconds(0.5f);

		Utility.SetActive(_whiteTweenAlpha, true);
		// The same TweenAlpha runs twice in opposite directions, so from, to and duration are
		// rewritten before each ResetToBeginning.
		_whiteTweenAlpha.from = 0;
		_whiteTweenAlpha.to = 1;
		_whiteTweenAlpha.duration = 0.5f;

		// Starts the overlay transparent so the first frame matches from = 0.
		_white.color = new Color(1, 1, 1, 0);
		_whiteTweenAlpha.ResetToBeginning();
		_imageTweenPosition.ResetToBeginning();

		_whiteTweenAlpha.PlayForward();
		_imageTweenPosition.PlayForward();

		yield return new WaitForSeconds(1);

		_opening.SetActive(false);
		_opened.SetActive(true);

		_whiteTweenAlpha.from = 1;
		_whiteTweenAlpha.to = 0;
		_whiteTweenAlpha.duration = 1.5f;

		_whiteTweenAlpha.ResetToBeginning();
		_whiteTweenAlpha.PlayForward();

		ShowItem();
	}

	private void ShowItem()
	{
		// Each call takes the first entry of both lists; a shorter dayCounts list ends the
		// sequence early and hides the panel.
		if (_items.Count > 0 && _dayCounts.Count > 0)
		{
			var item = _items[0];

			_curItem = ResourceManager.Get().getItemByID(item);
			_items.RemoveAt(0);
			_curDayCount = _dayCounts[0];
			_dayCounts.RemoveAt(0);

			// An unknown ID shows nothing new, leaves the previous item on screen and keeps the
			// panel open for the next call.
			if (_curItem == null)
				return;

			var unit = ResourceManager.Get().getUnitByID(_curItem.unitID);

			_item.resourceSprite = unit.sprite;

			_item.actionName = GameConfigure.GABAGool_BlackchickenBottle_ACTION;

			_item.Play();
			_item.MakePixelPerfect();

			var transform = _item.transform;
			// Charge_A_Type items are drawn at twice their pixel-perfect size.
			transform.localScale = _curItem.type == Constants.ResourceType.Charge_A_Type ? Vector3.one * 2f : Vector3.one;

			// Two unit IDs show only the name. Day counts below 3650 use a format with the count,
			// so 30 shows the name and 30. Larger counts use a format without the count.
			if (unit.id == 6015 || unit.id == 6016)
				_itemInfo.text = string.Format("{0}", _curItem.name);
			else if (_curDayCount < 3650)
				_itemInfo.text = string.Format(LocalizerUtility.Localized("6789"), _curItem.name, _curDayCount, LocalizerUtility.Localized("1252"));
			else
				_itemInfo.text = string.Format(LocalizerUtility.Localized("6850"), _curItem.name, LocalizerUtility.Localized("6789"));
		}
		else
		{
			Utility.SetActive(this, false);
			return;
		}
	}

	public void OnClose()
	{
		ShowItem();
	}

	/// <summary>
	/// Returning true keeps the back action here and advances to the next item instead.
	/// </summary>
	public override bool OnBack()
	{
		if (isOpen == false)
			return false;

		OnClose();

		return true;
	}
}
