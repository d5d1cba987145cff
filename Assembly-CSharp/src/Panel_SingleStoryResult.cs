/*
 * Fills the story result panel from the current room's mode manager: the completed-battle text,
 * the local player's gold and exp, the play time and a vertical list of result rows. initialize
 * must run first, because it caches the room, the mode manager and the mode info that the refresh
 * methods read. Rows are built from one prefab under this transform, with the trophy row first and
 * then one row per revive item. The lower line is then moved below the last row.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;

public class Panel_SingleStoryResult : MonoBehaviour {
	[SerializeField] UILabel _record;
	[SerializeField] UISprite _longLineAbove;
	[SerializeField] UISprite _longLineBottom;
	[SerializeField] SingleStoryResultItem _singleStoryResultItemPrefab;
	[SerializeField] UILabel _clear;
	[SerializeField] UILabel _mineral;
	[SerializeField] UILabel _exp;

	SingleStoryResultItem[] _inventory;

	Room _room;
	TPlayer _myTPlayer;

	ModeManager39.ModeInfo _info;
	ModeManager39 _modeManager;

	static Vector3 DELTA = new Vector3(0, -45);
	static Vector3 SMALL_DELTA = new Vector3(0, -45);

	public void initialize() {
		_room = GameManager.Get().room;
		_modeManager = _room.modeManager as ModeManager39;
		_myTPlayer = _room.myTPlayer;

		_info = _modeManager.GetModeInfo();
		RefreshCommon();
		RefreshRecord();
		RefreshInventory();

		ChattingManager chattingManager = Scene_Game.Get().chattingManager;
		chattingManager.SetOneLineUI();
	}

	void RefreshCommon() {
		_clear.text = LocalizerUtility.Localized("Clear_CompletedBattle");
		_mineral.text = _room.myTPlayer.gameResult.gold.ToString();
		_exp.text = _room.myTPlayer.gameResult.exp.ToString();
	}

	void RefreshRecord() {
		_record.text = _modeManager.GetPlayTime();
	}

	void RefreshInventory() {
		List<ResourceItem> resourceList = _modeManager.reviveItemList;
		int itemCount = resourceList.Count;
		// Slot 0 holds the trophy row, and slots 1 to itemCount hold one row per revive item, in
		// list order.
		_inventory = new SingleStoryResultItem[itemCount + 1];

		var pos = _longLineAbove.transform.localPosition + DELTA;

		var item = Instantiate(_singleStoryResultItemPrefab);
		item.transform.SetParent(transform);
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = pos;
		item.InitializeTrophy(_info.trophy, _info.maxTrophy);

		_inventory[0] = item;
		pos += SMALL_DELTA;

		for (int i = 0; i < resourceList.Count; ++i) {
			ResourceItem resource = resourceList[i];
			int count = 0;
			// An item missing from inventoryItems is shown with a count of 0.
			if (_info.inventoryItems.ContainsKey(resource.id)) count = _info.inventoryItems[resource.id];
			var resourceItem = Instantiate(_singleStoryResultItemPrefab);
			resourceItem.transform.SetParent(transform);
			resourceItem.transform.localScale = Vector3.one;
			resourceItem.Initialize(resource, count);
			resourceItem.transform.localPosition = pos;
			_inventory[i + 1] = resourceItem;
			pos += DELTA;
		}
		// DELTA and SMALL_DELTA both step 45 units down. With two items, the rows sit 45, 90 and
		// 135 below the upper line, and the lower line ends 170 below it.
		pos += new Vector3(0f, 10f);
		_longLineBottom.transform.localPosition = pos;
	}
}
