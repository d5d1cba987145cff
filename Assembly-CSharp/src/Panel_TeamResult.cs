/*
 * Fills the team result panel from the current room's defense records, one row per record, then
 * shows the player's gold and experience. The records are first cut down to fit the fixed cells,
 * keeping the player's own record. Every cell is then hidden and one is shown for each kept
 * record. Rows belonging to the player are drawn in green and marked with a focus object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_TeamResult: MonoBehaviour {
	public TeamResultCell[] cells;
	public UILabel roundLabel, recordTimeLabel;

	public UILabel goldLabel;
	public UILabel expLabel;
	public UILabel myRankLabel;

	public Panel_TeamResult() {

	}
		
	public void initialize() {
		var room = GameManager.Get().room;

		// Removes entries in place from the room's list until it fits in the cells, so the row
		// loop below never indexes past cells.
		var records = stripRecords(room.troom.defenseRecords, true);

		// When the mode is 22, the headers use other keys and the time column shows the score
		// instead of a formatted time.
		var isSuper = room.mode == 22;
		{
			roundLabel.text = isSuper ? LocalizerUtility.Localized("UI_DEFENCE_STAGE") : LocalizerUtility.Localized("UI_TOWER_FLOOR");
			recordTimeLabel.text = isSuper ? LocalizerUtility.Localized("UI_PLAY_TIME") : LocalizerUtility.Localized("UI_RECORD_TIME");
		}

		for(var i = 0; i < cells.Length; i++) {
			var cell = cells[i];
			Utility.SetActive(cell, false);
		}

		for(var i = 0; i < records.Count; i++) {
			var cell = cells[i];
			var record = records[i];

			Utility.SetActive(cell, true);
			// A medal appears only for a positive rank, and a negative rank is shown as "X".
			cell.medal.SetActive(record.rank > 0);
			{
				cell.rank.text = record.rank < 0 ? "X" : string.Format(LocalizerUtility.Localized("UI_QUEST_RANK_01"), record.rank);

				var members = cell.members;
				members.text = record.members;
				members.color = record.mine ? Color.green : Color.white;

				var round = cell.round;
				round.text = record.round + "";
				round.color = record.mine ? Color.green : Color.white;

				var time = cell.time;
				time.text = isSuper ? record.score + "" : Utility.beautyTime ( (int)record.time);
				time.color = record.mine ? Color.green : Color.white;

				cell.focus.SetActive(record.mine);

				if(record.mine) {
					// This is written only when one of the rows is the player's, so otherwise the
					// label keeps its earlier text.
					myRankLabel.text = record.rank < 0 ? "" : string.Format(LocalizerUtility.Localized("UI_QUEST_RANK_01"), record.rank);
				}
			}
		}

		// In observer mode both rewards read 0.
		goldLabel.text = (Scene_Game.Get().ObserverMode ? 0 : room.myTPlayer.gameResult.gold) + "";
		expLabel.text = (Scene_Game.Get().ObserverMode ? 0 : room.myTPlayer.gameResult.exp) + "";
	}

	/// <summary>
	/// Trims alternately from the front and the back, never removing the player's own record, until
	/// the count is at most cells.Length. If the end being trimmed holds the player's record, only
	/// the direction flips. With 5 cells, 7 records and the player's record first, the front is
	/// skipped and two records are taken from the back.
	/// </summary>
	List<lesiam.TDefenseRecord> stripRecords(List<lesiam.TDefenseRecord> records, bool up = true) {
		if(records.Count <= cells.Length) {
			return records;
		}
		else if((up && !records[0].mine)) {
			records.RemoveAt(0);
			return stripRecords(records, false);
		}
		else if(!up && !records[records.Count - 1].mine) {
			records.RemoveAt(records.Count - 1);
			return stripRecords(records, true);
		}
		else {
			return stripRecords(records, !up);
		}
	}
}
