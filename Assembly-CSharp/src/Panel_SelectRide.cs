/*
 * Lists the player's mounts in a horizontal layout. RefreshUI sets the title, and then ReloadRides
 * destroys the old rows and sorts the player's ride list so that rides in state 1 come first.
 * AddRidesToScrollView then builds a row for each ride whose item is a mount the player holds as
 * valid. Closing always restores scene control and refreshes the scene.
 */
using lesiam;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class Panel_SelectRide : PopupPanel
{
	private List<RidePrefab> _rideItems = new List<RidePrefab>();

	[SerializeField]
	private Text _title;

	[SerializeField]
	private GameObject _prefab;

	[SerializeField]
	private GridLayoutGroup _scrollLayout;

	[SerializeField]
	private GameObject _emptyString;

	private List<TRide> rides;

	private void ReloadRides()
	{
		for (int i = 0; i < this._rideItems.Count; i++)
		{
			RidePrefab ridePrefab = this._rideItems[i];
			UnityEngine.Object.DestroyImmediate(ridePrefab.gameObject);
		}
		this._rideItems.Clear();
		this._prefab.SetActive(false);
		rides = GameManager.Get().myPlayer.tplayer.@private.rides;
		// Same ordering as the pet panel: state 1 sorts ahead, and this reorders the player's list
		// in place.
		rides.Sort((TRide a, TRide b) => (b.state == 1).CompareTo(a.state == 1));
	}

	private void AddRidesToScrollView()
	{
		bool noneShown = true;
		float contentWidth = 0.0f;
		GameObject gameObject;
		RidePrefab ridePrefab;
		for (int i = 0; i < this.rides.Count; i++)
		{
			ResourceItem item = ResourceManager.Get().getItemByID(this.rides[i].unitID);
			// Rides with no resource item, or whose item is not a mount, get no row.
			if (item != null && item.type == ItemType.Mount)
			{
				MyPlayer myPlayer = GameManager.Get().myPlayer;
				// A mount must also pass hasValidItem to be shown.
				if (myPlayer != null && myPlayer.hasValidItem(this.rides[i].unitID))
				{
					noneShown = false;
					gameObject = UnityEngine.Object.Instantiate<GameObject>(this._prefab);
					gameObject.transform.SetParent(this._scrollLayout.transform);
					gameObject.transform.localScale = Vector3.one;
					gameObject.SetActive(true);
					ridePrefab = gameObject.GetComponent<RidePrefab>();
					ridePrefab.Init(this, this.rides[i], item);
					// Width grows by one cell plus spacing per shown row: cellSize.x 100 and
					// spacing.x 10 with three rows gives 330.
					contentWidth += this._scrollLayout.cellSize.x + this._scrollLayout.spacing.x;
					this._rideItems.Add(ridePrefab);
				}
			}
		}
		RectTransform layoutRect = this._scrollLayout.GetComponent<RectTransform>();
		// Only the width is set; the height delta is zero.
		layoutRect.sizeDelta = new Vector2(contentWidth, 0f);
		// noneShown stays true unless at least one ride passed both checks, so the placeholder
		// shows when every ride was filtered out.
		this._emptyString.SetActive(noneShown);
	}

	public void OnClickOKBtn()
	{
		this.OnClose();
	}

	public void OnClose()
	{
		// Unlike the pet panel, closing always gives control back to the scene.
		Scene_Game.Get().SetController(true);
		base.gameObject.SetActive(false);
		Scene_Game.Get().refresh();
	}

	public void RefreshUI()
	{
		this._title.text = LocalizerUtility.Localized("UnitEquipMountTitle");
		this.ReloadRides();
		this.AddRidesToScrollView();
	}

	public override bool OnBack()
	{
		if (!base.isOpen)
		{
			return false;
		}
		this.OnClose();
		return true;
	}
}
