/*
 * Base for cells of owned items. After the shop refresh, it decides whether the item can be topped
 * up and lays out the description to match. An addable item gets a narrower description shifted
 * left. A non-addable item gets a wider, centred description, placed lower in ride cells.
 */
using UnityEngine;

using lesiam;

public class UseBehaviour : ShopBehaviour {

	private const float DESC_CENTER_WIDTH = 130f;
	private const float DESC_ADDABLE_WIDTH = 90f;
	private static readonly Vector2 DESC_CENTER_POSITION = new Vector2(0, -40);
	private static readonly Vector2 DESC_ADDABLE_POSITION = new Vector2(-23, -40f);

	protected const string ONRIDE = "OnRide";
	protected const string OFFRIDE = "OffRide";
	private static readonly Vector2 DESC_RIDE_CENTER_POSITION = new Vector2(0, -70);

	public override void Refresh() {
		base.Refresh();
		if (IsAddable()) RefreshAddable();
		else RefreshNotAddable();
	}

	protected virtual void RefreshAddable() {
		SetDescPosition(DESC_ADDABLE_POSITION);
		SetDescWidth(DESC_ADDABLE_WIDTH);
		SetAddable(true);
	}

	protected virtual void RefreshNotAddable() {
		if (_shopCell is RideShopCell) SetDescPosition(DESC_RIDE_CENTER_POSITION);
		else SetDescPosition(DESC_CENTER_POSITION);
		SetDescWidth(DESC_CENTER_WIDTH);
		SetAddable(false);
	}

	/// <summary>
	/// Only popup, skin, accessory or etc items can qualify, and they must also be buyable, not
	/// default, and owned. Countable items then always qualify. Timed items qualify unless their
	/// remaining time counts as infinite.
	/// </summary>
	private bool IsAddable() {
		if (resItem.type != ResourceItem.Type.POPUP && !ResourceItem.Type.IsSkin(resItem.type)
			&& resItem.type != ResourceItem.Type.ACCESSORY && resItem.type != ResourceItem.Type.ETC) return false;
		if (!resItem.buyable) return false;
		if (Constants.ItemID.IsDefaultItem(resItem.id)) return false; // 기본제공되는 아바타
		TItem item = myPlayer.getItem(resItem.id);
		if (item == null) return false;
		if (isCountable) return true; // 카운팅
		long t = (long)(item.untilAt - Utility.getTime());
		return !Utility.IsInfiniteInSeconds(t); // 기간 있으면
	}
}
