/*
 * Drives a popup that lists emblems as a scrolling grid of cells, shows details of the selected
 * one and sends equip or unequip requests. Initialize must run first: it sends an update request,
 * caches the local player that the other methods read, then selects the current emblem, fills the
 * detail area and builds the list. _lastSelectedEmblem is the shared state: SelectEmblemUpdate
 * sets it, while SetInformation, SetScrollView and OnClickEquip read it. Refresh redraws both the
 * details and the list.
 */
using System.Collections.Generic;
using UnityEngine;
using lesiam;

public class ChallengePanel : PopupPanel {
	public GameObject information;
	public UILabel name;
	public UISprite emblemSprite;
	public UIProgressBar acheiveProgressBar;
	public UILabel acheivePercent;
	public UILabel gettingDate;
	public UILabel explanation;

	public GameObject equipBtn;
	public GameObject unequipBtn;

	public UIDraggablePanel2 scrollView;

	public UIProgressBar gasProgressBar;
	public UILabel gettableGasRemain;

	/// <summary>
	/// Emblem shown in the detail area and marked in the list; null until SelectEmblemUpdate runs.
	/// </summary>
	private ResourceEmblem _lastSelectedEmblem;

	private MyPlayer myPlayer;

	public void Initialize()
	{
		SendUpdatePacket();

		// myPlayer must be set before SetGasGage and the calls after it, which all dereference it.
		myPlayer = GameManager.Get().myPlayer;
		SetGasGage();

		var currentEmblemID = myPlayer.tplayer.@private.currentEmblem.dataID;
		// A dataID of -1 falls back to emblem 200 for the initial selection.
		if (currentEmblemID == -1)
			currentEmblemID = 200;
		
		// Selection must come before SetInformation, which returns early while _lastSelectedEmblem
		// is null.
		SelectEmblemUpdate(currentEmblemID);
		SetInformation();
		SetScrollView();
	}

	private void SendUpdatePacket()
	{
		Packet packet = new Packet();
		// The packet type is set by its raw value 174 and carries a newly constructed UpdateInfo.
		Packet.Type type = (Packet.Type)174;
		packet.type = type;
		UpdateInfo data = new UpdateInfo();
		Utility.AppendValue(packet, data);
		ClientManager.SendPacket(packet, true);
	}

	public void SetInformation()
	{
		ResourceEmblem emblem = this._lastSelectedEmblem;
		if(emblem==null)
			return;
		this.information.SetActive (true);
		name.text = emblem.name;

		emblemSprite.atlas = DataManager.get().newEmblemAtlas;
		emblemSprite.spriteName = GetEmblemSpriteName(emblem);
		emblemSprite.MakePixelPerfect();
		emblemSprite.transform.localScale = new Vector3 (2, 2);

		// Three display states: void emblems hide progress, date and both buttons; unowned ones
		// show achievement progress; owned ones show the acquisition date and offer equip or
		// unequip depending on whether the emblem is current.
		if(emblem.isVoidEmblem)
		{
			name.text = "[acev2]" + GetEmblemIndex(emblem, true) + emblem.name;
			acheiveProgressBar.gameObject.SetActive (false);
			acheivePercent.gameObject.SetActive (false);
			gettingDate.gameObject.SetActive (false);
			unequipBtn.SetActive (false);
			equipBtn.SetActive (false);
		}
		else if(!myPlayer.hasValidEmblem (emblem.id))
		{
			name.text = "[FFF794]" + GetEmblemIndex(emblem, true) + emblem.name;
			acheiveProgressBar.gameObject.SetActive (true);
			acheivePercent.gameObject.SetActive (true);
			gettingDate.gameObject.SetActive (false);
			unequipBtn.SetActive (false);
			equipBtn.SetActive (false);
			float value = myPlayer.getEmblemAcheivRatio(emblem.id);
			acheiveProgressBar.value = value;
			// The percentage is floored, so a ratio of 0.456 shows 45%.
			acheivePercent.text = LocalizerUtility.Localized ("chl_cp_acv") + " : " + Mathf.Floor (value * 100) +"%";
		}
		else
		{
			name.text = GetEmblemIndex(emblem, true) + emblem.name;
			acheiveProgressBar.gameObject.SetActive (false);
			acheivePercent.gameObject.SetActive (true);
			gettingDate.gameObject.SetActive (true);
			gettingDate.text = Utility.ToDateFromJava (myPlayer.getEmblemCreatedAt (emblem.id)) + " " + LocalizerUtility.Localized ("chl_but_own");
			acheivePercent.text = LocalizerUtility.Localized ("chl_cp_acv") + " : 100%";
			var isCurrentEmblem = myPlayer.isCurrentEmblem(emblem.id);
			unequipBtn.SetActive (isCurrentEmblem);
			equipBtn.SetActive (!isCurrentEmblem);
		}

		// For emblem 909 the description is used as a format string, with the player's name and
		// coupleName as arguments; any other emblem shows desc unchanged.
		explanation.text = (emblem.id == 909) ? string.Format (emblem.desc, myPlayer.tplayer.@public.name, myPlayer.tplayer.@public.coupleName) : emblem.desc;
	}

	public void SetScrollView()
	{
		var lst = GetEmbelmList ();
		// Pads with empty slots (id -1) before each emblem whose challengeIndex is 1, so that
		// emblem lands on a multiple of five. At i = 7, (5 - 2) % 5 = 3 slots are inserted and the
		// emblem moves to index 10; at i = 10 nothing is added. i advances with each insert, so it
		// keeps pointing at the same emblem.
		for (int i = 0; i < lst.Count; i++) {
			if (lst [i].challengeIndex != 1)
				continue;
			var emptyCount = (5 - i % 5) % 5;
			while(emptyCount-->0)
			{
				var emptySlot = new ResourceEmblem (-1);
				lst.Insert (i, emptySlot);
				i++;
			}
		}

		scrollView.RemoveAll ();
		// The callback fills the cell for index from lst, which the closure captures.
		scrollView.Init (lst.Count, delegate(UIListItem listItem, int index) {
			ChallengeCell challengeCell = listItem.Target.GetComponent<ChallengeCell> ();
			UISprite background = challengeCell.background;
			UISprite emblemSprite = challengeCell.emblemSprite;
			UILabel challengeNumber = challengeCell.challengeNumber;

			ResourceEmblem emblem = lst [index];

			// Padding slots are initialised with id -1 and get no sprite, label or progress.
			if(emblem.id == -1)
			{
				challengeCell.Init (this, -1, scrollView);
				return;
			}

			UIProgressBar acheiveProgressBar = challengeCell.acheiveRatio;
			if (emblem.isVoidEmblem) {
				challengeNumber.text = "[acev2]Ch." + GetEmblemIndex (emblem, false);
				acheiveProgressBar.gameObject.SetActive (false);
			} else if (!myPlayer.hasValidEmblem (emblem.id)) {
				challengeNumber.text = "[FFF794]" + GetEmblemIndex (emblem, false);
				acheiveProgressBar.gameObject.SetActive (true);
				acheiveProgressBar.value = myPlayer.getEmblemAcheivRatio (emblem.id);
			} else {
				challengeNumber.text ="Ch." + GetEmblemIndex (emblem, false);
				acheiveProgressBar.gameObject.SetActive (false);
			}

			background.spriteName = GetCellBackgroundName (emblem);
			emblemSprite.atlas = DataManager.get().newEmblemAtlas;
			emblemSprite.spriteName = GetEmblemSpriteName(emblem);
			emblemSprite.MakePixelPerfect();
			emblemSprite.transform.localScale = new Vector3 (1.5f, 1.5f);
			challengeCell.Init (this, emblem.id, scrollView);

			// Only the cell matching _lastSelectedEmblem shows its choice box.
			if (_lastSelectedEmblem == null)
				challengeCell.choiceBox.SetActive (false);
			else {
				if (emblem.id == _lastSelectedEmblem.id)
					challengeCell.choiceBox.SetActive (true);
				else
					challengeCell.choiceBox.SetActive (false);
			}
		}, false);
		scrollView.ResetPosition ();
	}

	private List<ResourceEmblem> GetEmbelmList()
	{
		// Works on a copy, so the removal and sorting below leave ResourceManager's list
		// untouched. Emblems with challengeIndex -1 are kept only if the player holds them.
		var emblems = new List<ResourceEmblem>(ResourceManager.Get().emblems);
		emblems.RemoveAll (delegate(ResourceEmblem emblem) {
			return emblem.challengeIndex == -1 && !myPlayer.hasValidEmblem(emblem.id);
		});
		// Orders by challengeIndex; ties, such as the held -1 emblems, are ordered by the player's
		// creation time for each emblem.
		emblems.Sort (delegate(ResourceEmblem a, ResourceEmblem b) {
			if (a.challengeIndex == b.challengeIndex)
				return myPlayer.getEmblemCreatedAt (a.id).CompareTo (myPlayer.getEmblemCreatedAt (b.id));
			return a.challengeIndex.CompareTo (b.challengeIndex);
		});
		return emblems;
	}

	public void SetGasGage()
	{
		var emblems = new List<ResourceEmblem>(ResourceManager.Get().emblems);
		var emblemCount = 0;
		var hasEmblemCount = 0;
		// Counts only emblems whose challengeIndex is not -1. With 40 such emblems and 30 held,
		// the bar reads 0.75 and the label receives (40 - 30) * 2 = 20.
		for(var i=0; i<emblems.Count; ++i)
		{
			if (emblems[i].challengeIndex == -1)
				continue;
			emblemCount++;
			if (myPlayer.hasValidEmblem(emblems[i].id))
				hasEmblemCount++;
		}

		// Guards against division by zero when no emblem qualifies.
		gasProgressBar.value = emblemCount <= 0 ? 0 : (float)hasEmblemCount / (float)emblemCount;
		gettableGasRemain.text = string.Format (LocalizerUtility.Localized ("emb_gettable_gas"), (emblemCount - hasEmblemCount) * 2);
	}

	public void SelectEmblemUpdate(int emblemID)
	{
		// IDs 1001 to 1008 are collapsed to 1000, so both the lookup and the highlight below use
		// 1000.
		if (emblemID >= 1001) {
			if (emblemID <= 1008) {
				emblemID = 1000;
			}
		}

		_lastSelectedEmblem = ResourceManager.Get().GetEmblemByID(emblemID);

		var choiceBoxes = new List<ChallengeCell>();
		// Only cells already built in the scroll view are updated; cells with no emblem are
		// skipped.
		this.scrollView.GetComponentsInChildren<ChallengeCell>(choiceBoxes);
		for(var i=0; i<choiceBoxes.Count; ++i)
		{
			if (choiceBoxes [i].emblem == null)
				continue;
			if (choiceBoxes [i].emblem.id != emblemID)
				choiceBoxes [i].choiceBox.SetActive (false);
			else
				choiceBoxes [i].choiceBox.SetActive (true);
		}
	}

	private string GetEmblemSpriteName(ResourceEmblem emblem)
	{
		// Emblem 1000 takes its sprite from the lobby's myCurrentLadderEmblem; other emblems show
		// their own image if held, otherwise a void or lock sprite.
		if (emblem.id == 1000) {
			return Scene_Lobby.Get ().myCurrentLadderEmblem.spriteName;
		} else if (myPlayer.hasValidEmblem (emblem.id)) {
			return emblem.imageName;
		} else if (emblem.isVoidEmblem) {
			return "Emblem_Void";
		} else {
			return "Emblem_Lock";
		}
	}

	private string GetCellBackgroundName(ResourceEmblem emblem) {
		var currentEmblem = myPlayer.tplayer.@private.currentEmblem;
		// Emblem 1000 is highlighted when the equipped dataID is between 1001 and 1008, matching
		// the mapping in SelectEmblemUpdate.
		if (emblem.id == 1000 && currentEmblem.dataID >= 1001 && currentEmblem.dataID <= 1008)
			return "Challenges_Panel_Item_3";
		if (myPlayer.isCurrentEmblem (emblem.id))
			return "Challenges_Panel_Item_3";
		// Entries with challengeIndex -1 get the second background; all others use the default
		// one.
		if (emblem.challengeIndex == -1)
			return "Challenges_Panel_Item_2";
		return "Challenges_Panel_Item";
	}

	private string GetEmblemIndex(ResourceEmblem emblem, bool withDot = false)
	{
		int index = emblem.challengeIndex;
		// An index of zero or less gives an empty string. Others are left-padded to three digits:
		// 7 gives 007, or 007. with withDot, while 1234 stays unpadded.
		if(index <= 0)
			return string.Empty;
		string str = index.ToString();
		string result = str;
		for(int j = 0; j < 3 - str.Length; j++)
		{
			result = "0" + result;
		}
		return withDot ? result + "." : result;
	}

	public void OnClickEquip()
	{
		if (_lastSelectedEmblem == null)
			return;
		
			// Requests equipping the selected emblem; the panel itself is not redrawn here.
			Packet.Type type = Packet.Type.EquipEmblem;
			EquipEmblem data = new EquipEmblem();
			data.emblemID = this._lastSelectedEmblem.id;
			data.unequip = false;
			ClientManager.SendPacket(type, data);
	}

	public void OnClickUnequip()
	{
		var currentEmblem = myPlayer.tplayer.@private.currentEmblem;
		if (currentEmblem == null)
			return;

		// An equipped ID from 1001 to 1008 is unequipped by sending 1000; any other ID is sent
		// unchanged.
		if (currentEmblem.dataID >= 1001 && currentEmblem.dataID <= 1008) {
			Packet.Type type = Packet.Type.EquipEmblem;
			EquipEmblem data = new EquipEmblem ();
			data.emblemID = 1000;
			data.unequip = true;
			ClientManager.SendPacket (type, data);
		} 
		else {
			Packet.Type type = Packet.Type.EquipEmblem;
			EquipEmblem data = new EquipEmblem ();
			data.emblemID = currentEmblem.dataID;
			data.unequip = true;
			ClientManager.SendPacket (type, data);
		}
	}

	public void Refresh()
	{
		SetInformation ();
		SetScrollView ();
	}

	public override bool OnBack ()
	{
		// Returns false when the panel is not open; otherwise asks the lobby to cancel the
		// challenge view and reports the back press as handled.
		if (!base.isOpen)
			return false;
		Scene_Lobby.Get ().OnCancelChallenge();
		return true;
	}
}
