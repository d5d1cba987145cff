/*
 * Runs single-player story mode for a room: it copies the server's TSingleModeInfo snapshot into a
 * local ModeInfo, then updates the revive-item counters, the trophy label and a row of other
 * inventory icons from it. The constructor calls SetModeInfo once, and later snapshots go through
 * the same method. When the episode changes, that method reloads the revive item list and drops
 * cached UI, so InitReviveItemUI rebuilds the UI on the next RefreshGUI. The overrides hide unit
 * names and change skills once the room has started, and turn touched dialog or checkpoint map
 * objects into NPC dialogs.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using lesiam;
using ProtoBuf;

public class ModeManager39 : ModeManagerBase
{
	public enum Episode
	{
		OLIVIA_EP1 = 0,
	}

	#region Nested type: ModeInfo

	/// <summary>
	/// Local mirror of the server snapshot. Starting episode at -1 means the first SetModeInfo with
	/// any real episode counts as an episode change in Clear.
	/// </summary>
	public class ModeInfo
	{
		public int episode; //point of location

		public bool hasSaveData; //check data exists

		public int waitingFieldID; //waiting field id 

		/// <summary>
		/// Maps item ID to amount. It is emptied and refilled on every SetModeInfo.
		/// </summary>
		public Dictionary<int, int> inventoryItems;

		public int trophy;

		public int needGasAmount;

		public bool normalQuit; //check end game or not

		public float playTime; //play time

		public int startMap = -1;

		public int progressPercent; //clear percent

		public int maxTrophy;

		public bool reviveItemBonus;

		public ModeInfo()
		{
			episode = -1;
			waitingFieldID = -1;
			hasSaveData = false;
			inventoryItems = new Dictionary<int, int>();
			trophy = 0;
			needGasAmount = 0;
			normalQuit = false;
			playTime = 0;
			startMap = -1;
			progressPercent = 0;
			reviveItemBonus = false;
		}
	}

	#endregion

	private const string DIALOG_OBJECT_PREF = "DIALOG_";
	private const string DIALOG_OBJECT_ONCE_PREF = "DIALOG_ONCE_";
	private const string CHECKPOINT_PREF = "CHECKPOINT_";

	private const string STORY_LOAD_ENABLE_ICON = "Story_Icon_Book_B";
	private const string STORY_LOAD_DISABLE_ICON = "Story_Icon_Book_C";

	public const string TROPHY_NAME = "Trophy";
	public const string TROPHY_SPRITE_NAME = "Olivia_Item_03";

	/// <summary>
	/// The bracket tags colour the current count. With trophy 3 and maxTrophy 10, the label text is
	/// [FFFE01]3[-]/10.
	/// </summary>
	private const string TROPHY_UI_STRING = "[FFFE01]{0}[-]/{1}";
		
	private ModeInfo _modeinfo;

	/// <summary>
	/// Tells whether revive item UI has been built for the current reviveItemList. Clear resets it
	/// when the episode changes.
	/// </summary>
	private bool inited = false;

	/// <summary>
	/// Holds one-time dialog objects already shown in this run. Entering READY or START clears it,
	/// so they can show again.
	/// </summary>
	private List<MapData.MapObject> _shownDialogList = new List<MapData.MapObject> ();

	public List<ResourceItem> reviveItemList = new List<ResourceItem> ();
	/// <summary>
	/// Holds one prefab per entry of reviveItemList, built in the same order. otherInventoryItemUI
	/// holds icons for every other inventory item.
	/// </summary>
	private List<InventoryItemPrefab> revivieItemUI = new List<InventoryItemPrefab> ();
	private List<InventoryItemPrefab> otherInventoryItemUI = new List<InventoryItemPrefab> ();

	/// <summary>
	/// The Vector3 is converted to Vector2, dropping z. It is assigned back to a localPosition with
	/// z of 0.
	/// </summary>
	private static readonly Vector2 MISSION_POS = new Vector3 (-170, -120, 0);

	public ModeManager39 (Room room) : base (room)
	{
		_modeinfo = new ModeInfo ();

		SetModeInfo (room.troom.singleModeInfo);
	}



	#region mode info
	public ModeInfo GetModeInfo ()
	{
		return _modeinfo;
	}



	/// <summary>
	/// A null snapshot is ignored. If the inventory repeats an item ID, the last amount wins.
	/// </summary>
	public void SetModeInfo (TSingleModeInfo modeInfo)
	{
		if (modeInfo != null)
		{
			// This must run before episode is overwritten, because Clear compares the stored
			// episode with the incoming one.
			Clear (modeInfo.episode);

			_modeinfo.episode = modeInfo.episode;
			_modeinfo.hasSaveData = modeInfo.hasSaveData;
			_modeinfo.waitingFieldID = modeInfo.waitingField;

			for (int i = 0; i < modeInfo.inventory.Count; i++)
			{
				TSingleItem item = modeInfo.inventory [i];

				if (!_modeinfo.inventoryItems.ContainsKey (item.itemID))
					_modeinfo.inventoryItems.Add (item.itemID, item.amount);
				else
					_modeinfo.inventoryItems [item.itemID] = item.amount;
			}

			_modeinfo.needGasAmount = modeInfo.needGasAmount;
			_modeinfo.normalQuit = modeInfo.normalQuit;
			_modeinfo.trophy = modeInfo.trophy;
			_modeinfo.playTime = modeInfo.playTime;
			_modeinfo.startMap = modeInfo.startMap;
			_modeinfo.progressPercent = modeInfo.progressPercent;
			_modeinfo.maxTrophy = modeInfo.maxTrophy;
			_modeinfo.reviveItemBonus = modeInfo.reviveItemBonus;

			// These refresh the UI from the values just copied. SetReviveItemUI does nothing until
			// InitReviveItemUI has filled revivieItemUI.
			SetReviveItemUI ();
			SetCoinUI ();
			HandleInventoryItemUI ();
		}
	}

	private void Clear (int episode)
	{
		_modeinfo.inventoryItems.Clear ();

		// Only an episode change reloads the revive list and drops cached prefabs. With the same
		// episode, the existing UI is kept and only amounts change.
		if (_modeinfo.episode != episode)
		{
			reviveItemList = ResourceManager.Get ().GetSaveDataItemsWithType (episode, ResourceItem.SaveItemType.Revive);
			revivieItemUI.Clear ();
			otherInventoryItemUI.Clear ();

			inited = false;
		}
	}

	#endregion


	#region overriding 
	public override void HandleBeginState (int state)
	{
		base.HandleBeginState (state);

		if (state == (int)GameState.READY || state == (int)GameState.START)
		{
			if (state == (int)GameState.START)
				scene.FadeOut (1.2f, () => Utility.SetActive (scene.black, false));

			_shownDialogList.Clear ();
		}
	}

	public override bool HandleUnitAttacked (MovableUnit attacker, MovableUnit attacked, int skillId)
	{
		if (attacked.isMe)
		{
			// Stops the local player whenever it is attacked, before the base handling runs.
			attacked.stop ();
		}

		return base.HandleUnitAttacked (attacker, attacked, skillId);
	}

	public override void RefreshGUI ()
	{
		base.RefreshGUI ();

		ResourceMap map = null;

		scene.SingleGamePanelPanel.Init(this, scene);

		scene.singleGameLoadData.Init (this);

		Utility.SetActive (scene.playersPanel, false);

		scene.macroPanel.SetActive (false);
		Utility.SetActive (scene.recordLabel, false);
		Utility.SetActive (scene.modeLabel, false);

		if (Utility.IsActive (scene.SingleGamePanelPanel))
			scene.SingleGamePanelPanel.Refresh (!room.isStarted);

		Utility.SetActive (scene._specialActionButton, !room.isStarted);

		Utility.SetActive (scene.defense2Mission, room.isStarted);
		scene.defense2Mission.transform.localPosition = MISSION_POS;

		// The mission text comes from the current terrain's map. Without a map, the mission is not
		// set and the story menu button stays enabled.
		map = ResourceManager.Get ().getMapByID (scene.terrain.dataID);

		if (map != null)
			scene.defense2Mission.SetMission(map.desc, true);

		scene.singleStoryMenuButton.isEnabled = map == null || !map.disableSingleMenu;

		scene.waitingPanel.SetActive (false);

		Utility.SetActive (scene.chattingManager, !scene.isDuringEffect && (GameManager.Get ().SingleModeChatOn || !room.isStarted));

		// In READY, the map for waitingFieldID is dereferenced without a null check. The start
		// panel then shows the load option according to the save-data flag.
		if (room.state == (int)GameState.READY)
		{
			scene.nameLabel.text = ResourceManager.Get ().getMapByID (_modeinfo.waitingFieldID).name;

			scene.startLoadPanel.SetActive (true);

			HandleStartLoadPanel ();
		}

		scene.inventoryPanel.SetActive (room.state == (int)GameState.INPLAY);

		// This is called on every refresh, but it builds revive item UI only once per episode.
		InitReviveItemUI ();
	}


    public override bool EnableSkipBtn()
    {
        return scene.isDuringEffect && scene.playingAnimation.skippable;
    }

	public override bool NearZombie (MovableUnit unit)
	{
		return false;
	}

	public override bool ShowUnitName (MovableUnit unit, bool originValue)
	{
		if (room.isStarted)
			return false;

		return originValue;
	}

	/// <summary>
	/// Once started, the skill list becomes a two-slot array: the first slot holds skill ID 3000
	/// and the second is empty.
	/// </summary>
	public override ResourceSkill[] GetSkills ()
	{
		if (room.isStarted)
			return new ResourceSkill[] { ResourceManager.Get ().getSkillByID (3000), null };

		return base.GetSkills();
	}

	/// <summary>
	/// The number after the prefix is parsed with int.Parse, so a non-numeric suffix throws. For
	/// example, DIALOG_ONCE_4 shows dialog 4 once per run, while a CHECKPOINT_ object shows its
	/// dialog on every touch. Names with other prefixes are ignored.
	/// </summary>
	public override void HandleMapObjectTouched (MapData.MapObject mapObject)
	{
		//일회성 
		if(mapObject.name.StartsWith("DIALOG_ONCE_"))
		{
			if (!_shownDialogList.Contains(mapObject))
			{
				_shownDialogList.Add(mapObject);
				int dialogIndex = int.Parse(mapObject.name.Substring("DIALOG_ONCE_".Length));
				Scene_Game.Get ().npcDialog.ShowClientDialog (dialogIndex);
			}
		}
		else if(mapObject.name.StartsWith("CHECKPOINT_"))
		{
			int chapterIndex = int.Parse(mapObject.name.Substring("CHECKPOINT_".Length));
			Scene_Game.Get ().npcDialog.ShowClientDialog (chapterIndex);
		}
	}

	public override void HandleMapLevel (int level)
	{               
		base.HandleMapLevel (level);

		// If the map has no LEVELUP_ROOM object for this level, the map's start music is forced.
		if(scene.terrain.GetMapObjectByName(string.Format("LEVELUP_ROOM{0}", level)) == null)
		{
			scene.forcePlayMusic = ResourceManager.Get ().getMapByID(scene.terrain.dataID).startMusic;
		}
	}

	public override void GetMaskInfo (ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		base.GetMaskInfo (ref range, ref maskType, ref showQuad, ref enableMask);

		// Overrides any range the base call set, whatever the other mask values are.
		range = -1f;
	}

	public override void HandleShowAnimation (ResourceAnimation animation)
	{
		base.HandleShowAnimation (animation);
	}

	public override void OnClickSkipBtn ()
	{
		base.OnClickSkipBtn ();

		// The skip is sent to the server only for a skippable animation that is still playing, and
		// the animation is then ended locally.
		if (scene.playingAnimation == null)
			return;

		if (!scene.playingAnimation.skippable)
			return;

		Packet.Type type = Packet.Type.FireCustomEvent;
		FireCustomEvent data = new FireCustomEvent();
		data.type = (int) FireCustomEvent.Type.SKIP_ANIMATION;
		data.@params.Add(scene.playingAnimation.id);
		ClientManager.SendPacket(type, data);
		
		scene.EndAnimation();
	}
	#endregion

	#region revive item ui
	/// <summary>
	/// Returns true only when the item is in the inventory, is in this episode's revive list, and
	/// has at least amount units. For example, 2 units with amount 3 gives false.
	/// </summary>
	public bool HasEnoughReviveItem (ResourceItem item, int amount = 1)
	{
		if (_modeinfo == null)
			return false;

		if (!_modeinfo.inventoryItems.ContainsKey (item.id))
			return false;

		if (!reviveItemList.Contains (item))
			return false;

		if (_modeinfo.inventoryItems [item.id] >= amount)
			return true;

		return false;
	}
	private void HandleStartLoadPanel()
	{
		bool hasSaveData = _modeinfo.hasSaveData;

		scene.story_LoadIcon.spriteName = hasSaveData ? STORY_LOAD_ENABLE_ICON : STORY_LOAD_DISABLE_ICON;

		// The chained assignment sets the same flag on both isEnabled and textEffect.
		scene.story_LoadButton.isEnabled = scene.story_LoadButton.textEffect = hasSaveData;

		float alpha = hasSaveData ? 1.0f : .5f;

		scene.story_LoadIcon.alpha = alpha;
		scene.story_LoadLabel.alpha = alpha;
		scene.story_LoadButton.target.alpha = alpha;

		// Without save data, the background is fully hidden, while the icon, label and button are
		// half transparent.
		scene.story_LoadBackground.alpha = hasSaveData ? 1.0f : 0.0f;
	}

	public void InitReviveItemUI ()
	{
		if (!inited)
		{
			for (int i = 0; i < reviveItemList.Count; i++)
			{
				ResourceItem item = reviveItemList [i];

				InventoryItemPrefab prefab = scene.InitReviveItemUI (item);

				revivieItemUI.Add (prefab);
			}

			inited = true;

			SetReviveItemUI ();
		}
	}

	public void SetReviveItemUI ()
	{
		for (int i = 0; i < revivieItemUI.Count; i++)
		{
			InventoryItemPrefab item = revivieItemUI [i];

			// Revive items missing from the inventory show 0 instead of keeping an old amount.
			if (_modeinfo.inventoryItems.ContainsKey (item.itemID))
			{
				item.SetAmountText (_modeinfo.inventoryItems [item.itemID]);
			}
			else
			{
				item.SetAmountText (0);
			}
		}
	}

	public void SetLoadDataReviveItemUI (InventoryItemPrefab ui, bool format = false)
	{
		int amount = 0;

		if (_modeinfo.inventoryItems.ContainsKey (ui.itemID))
		{
			amount = _modeinfo.inventoryItems [ui.itemID];
		}

		ui.SetLoadDataAmountText (amount, format);
	}

	/// <summary>
	/// Brings the non-revive icon row in line with inventory keys: icons for items that are gone
	/// are destroyed, and icons for new items are created.
	/// </summary>
	public void HandleInventoryItemUI ()
	{
		if (scene == null)
		{
			return;
		}

		List<int> keyList = _modeinfo.inventoryItems.Keys.ToList ();

		List<InventoryItemPrefab> removeItemUI = new List<InventoryItemPrefab> ();

		//remove
		for (int i = 0; i < otherInventoryItemUI.Count; i++)
		{
			InventoryItemPrefab prefab = otherInventoryItemUI [i];

			if (!_modeinfo.inventoryItems.ContainsKey (prefab.itemID))
			{
				removeItemUI.Add (prefab);
			}
		}

		for (int i = 0; i < removeItemUI.Count; i++)
		{
			scene.DestroyInventoryItemUI(removeItemUI [i]);

			otherInventoryItemUI.Remove (removeItemUI [i]);
		}

		bool needAlign = false;

		for (int i = 0; i < keyList.Count; i++)
		{
			// Unknown IDs and revive items are skipped. Only a newly added icon triggers
			// realignment, so removing icons alone leaves gaps.
			if (!otherInventoryItemUI.Exists (item => item.itemID == keyList [i]))
			{
				ResourceItem item = ResourceManager.Get ().getItemByID (keyList [i]);

				if (item == null)
					continue;

				if (reviveItemList.Contains (item))
					continue;

				InventoryItemPrefab prefab = scene.InitInventoryItemUI (item);

				otherInventoryItemUI.Add (prefab);

				needAlign = true;
			}
		}

		if (needAlign)
		{
			MakeInventryUIAlign ();
		}
	}

	private void MakeInventryUIAlign ()
	{
		// Sorts icons by ascending item ID and lays them out left to right, each x being the sum
		// of the earlier icon widths. For example, widths 40, 40 and 40 give x of 0, 40 and 80.
		otherInventoryItemUI.Sort ((a, b) =>
		{
			if (a.itemID < b.itemID)
				return -1;
			else if (a.itemID > b.itemID)
				return 1;
			else
				return 0;
		});

		float lastX = 0;

		for (int i = 0; i < otherInventoryItemUI.Count; i++)
		{
			otherInventoryItemUI[i].transform.localPosition = new Vector3 (lastX, 0, 0);

			lastX += otherInventoryItemUI [i].icon.width;
		}
	}

	public void SetCoinUI ()
	{

		// This uses Unity's object truth test, so a destroyed scene counts as absent.
		if (scene)
		{
			scene.singleCoinAmount.text = string.Format (TROPHY_UI_STRING, _modeinfo.trophy, _modeinfo.maxTrophy);
		}
	}
	#endregion

	public string GetPlayTime ()
	{
        float playTime = _modeinfo.playTime;

        // Prints whole minutes, whole remaining units, and the first decimal digit, with no zero
        // padding. For example, 125.37 gives 2 from 125.37/60, 5 from 125.37%60, and 3 from
        // 0.37*10, so the result is "2:5:3".
        return string.Format("{0}:{1}:{2}", (int) (playTime / 60f), (int) (playTime % 60f), (int) ((playTime - (int) playTime) * 10f));
	}
}
