/*
 * Lays out child RectTransforms left to right in rows no wider than the width read in Awake,
 * wrapping to a new row when the next item would pass that width, and grows this object's
 * sizeDelta height to hold every row. Adding and removing only edit the _children list and set a
 * dirty flag, and Update calls RefreshAll on the next frame, so positions change a frame later.
 * Sort lays out at once. Removing, clearing, prefab adds and RefreshAll do nothing until Awake has
 * found a RectTransform.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FreeWidthGridLayout : CachedRectTransform
{
	public float xPadding;
	public float yPadding;

	/// <summary>
	/// Layout order: RefreshAll places items in exactly this sequence.
	/// </summary>
	private List<RectTransform>	_children = new List<RectTransform>();

	private bool				_update;
	private bool				_init;
	/// <summary>
	/// Row width limit, set only in Awake and not read again from the rect.
	/// </summary>
	private float				_lineWidth;

	private void Awake()
	{
		RectTransform rect = GetComponent<RectTransform>();

		if (rect != null)
		{
			_init = true;
			_lineWidth = rect.rect.width;
		}
	}

	private void Update()
	{
		if (_update)
		{
			RefreshAll();
		}
	}

	private bool IsItemFit(RectTransform item)
	{
		// Uses the scaled width, so an item 120 wide at scale 0.5 counts as 60.
		return (item.rect.width * item.localScale.x) <= _lineWidth;
	}

	public void Add(RectTransform item)
	{
		if (!IsItemFit(item))
		{
			Utility.LogWarning("Item is not fit to line width.");
			return;
		}

		item.SetParent(transform);
		AddAlreadyAddedToChild(item);
	}

	public void AddAlreadyAddedToChild(RectTransform itemAlreadyChild)
	{
		//rect transform set anchors
		itemAlreadyChild.anchorMin = new Vector2(0f, 1f);
		itemAlreadyChild.anchorMax = new Vector2(0f, 1f);
		// Top-left pivot makes each item's localPosition its top-left corner, matching RefreshAll
		// stepping x rightward and y downward from zero.
		itemAlreadyChild.pivot = new Vector2(0f, 1f);
		//reset local scale
		itemAlreadyChild.localScale = Vector2.one;

		//add new item to list
		_children.Add(itemAlreadyChild);
		// Deferring layout to Update means several adds in one frame cost one pass.
		_update = true;
	}

	public T AddFromPrefab<T>(GameObject prefab) where T : Component
	{
		if (!_init)
		{
			return null;
		}

		RectTransform rect = prefab.GetComponent<RectTransform>();
		if (rect == null)
		{
			return null;
		}

		if (!IsItemFit(rect))
		{
			Utility.LogWarning("Item is not fit to line width.");
			return null;
		}

		return AddFromPrefab<T>(rect);
	}

	public T AddFromPrefab<T>(RectTransform prefab) where T : Component
	{
		if (!_init)
		{
			return null;
		}

		if (!IsItemFit(prefab))
		{
			Utility.LogWarning("Item is not fit to line width.");
			return null;
		}

		RectTransform item = GameObject.Instantiate(prefab);

		// Activating the clone lets an inactive prefab serve as a template.
		item.gameObject.SetActive(true);

		item.SetParent(transform);
		AddAlreadyAddedToChild(item);

		// The item stays added even when it has no T and null is returned.
		return item.GetComponent<T>();
	}

	public void Remove(RectTransform item, bool destroy = true)
	{
		if (!_init)
		{
			return;
		}

		//remove item from list
		_children.Remove(item);

		//destroy object
		if (destroy)
		{
			// Destroy is deferred to the end of the frame, but the item is already out of the
			// list.
			GameObject.Destroy(item.gameObject);
		}

		_update = true;
	}

	public void Remove(int index, bool destroy = true)
	{
		if (!_init)
		{
			return;
		}

		//destroy object
		Transform item = _children[index];
		if (destroy)
		{
			GameObject.Destroy(item.gameObject);
		}

		//remove item from list
		_children.RemoveAt(index);
		_update = true;
	}

	public void Clear()
	{
		if (!_init)
		{
			return;
		}

		//destroy all alive objects
		Utility.ReverseIterator(_children, (RectTransform rt) =>
		{
			GameObject.Destroy(rt.gameObject);
			return true;
		});

		// _update is not set here, so sizeDelta keeps its old height until the next RefreshAll.
		_children.Clear();
	}

	public void RefreshAll()
	{
		// Cleared first so the flag resets even on the early return.
		_update = false;

		if (!_init)
		{
			return;
		}

		Vector2 currentPosition = new Vector2(0f, 0f);
		// Width stays at _lineWidth; only height grows by one row at a time.
		Vector2 currentSize = new Vector2(_lineWidth, 0f);

		int i = 0;
		RectTransform currentItem = null;
		Rect itemRect;
		while (i < _children.Count)
		{
			currentItem = _children[i];

			if (IsItemFit(currentItem))
			{
				// Trailing padding is not counted: with _lineWidth 300, widths 100 and xPadding
				// 10, items sit at x 0 and 110, and the third would end at 320, so it wraps.
				if (currentPosition.x + currentItem.rect.width <= _lineWidth)
				{
					//move anchored position(for local point)
					currentItem.transform.localPosition = currentPosition;

					//increase anchored position x(with new padding between)
					currentPosition += new Vector2(xPadding + currentItem.rect.width, 0f);
				}
				else if (i == 0)
				{
					// Reached when the first item's scaled width fits but its unscaled width does
					// not; it is left where it was.
					Utility.LogWarning("Item error!");
				}
				else
				{
					//set new line(lineWidth always with new last line height(for next new line))
					currentItem = _children[i - 1];
					// Row height comes from the previous item alone, not the tallest item in the
					// row.
					itemRect = currentItem.rect;
					float height = itemRect.height + yPadding;

					//set new anchored to new line hight(height)
					currentPosition = new Vector2(0f, currentPosition.y - height);
					//increase row height(width always with line width)
					currentSize += new Vector2(0f, height);

					// i is not incremented, so the same item is tried again at x 0 on the new row.
					continue;
				}
			}
			else
			{
				Utility.LogWarning("Item is not fit to line width.");
			}

			i++;
		}

		// With no children, sizeDelta is left as it was.
		if (_children.Count > 0)
		{
			RectTransform lastItem = _children[_children.Count - 1];
			// Adds the last row's height, which the loop never adds.
			float lastHeight = lastItem.rect.height + yPadding;
			currentSize += new Vector2(0f, lastHeight);

			rectTransform.sizeDelta = currentSize;
		}
	}

	public void Sort<T>(Comparison<T> comparison)
	{
		// Caches GetComponent results so each child is looked up once per sort, not on every
		// comparison.
		Dictionary<RectTransform, T> tempMap = new Dictionary<RectTransform, T>();
		_children.Sort(delegate(RectTransform a, RectTransform b) {

			T tmpA;
			if (tempMap.ContainsKey(a))
				tmpA = tempMap[a];
			else
				tempMap.Add(a, tmpA = a.GetComponent<T>());

			T tmpB;
			if (tempMap.ContainsKey(b))
				tmpB = tempMap[b];
			else
				tempMap.Add(b, tmpB = b.GetComponent<T>());

			return comparison(tmpA, tmpB);
		});

		RefreshAll();
	}

	public void Map(Action<RectTransform> mapFunction)
	{
		int i = 0;
		RectTransform item;
		while (i < _children.Count)
		{
			item = _children[i];
			mapFunction(item);
			i++;
		}
	}
}
