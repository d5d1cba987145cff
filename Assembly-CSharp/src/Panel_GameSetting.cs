/*
 * Popup for editing the room's game settings: the map and round count, or in mode 22 the episode
 * and difficulty. Show fills both popup lists from the room's mode maps and rounds and keeps a
 * snapshot of the starting selection. OnMapChange and OnRoundChange refresh the map image and the
 * difficulty display as the user picks. OnClickOk compares the lists with the snapshot and sends a
 * SET_GAME_SETTING packet only on a change, using GetMapId to turn the two list values back into a
 * map id.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;

public class Panel_GameSetting : PopupPanel
{
	[SerializeField]
	private UISprite _mapImage;

	[SerializeField]
	private UIScrollablePopupList _mapList;

	[SerializeField]
	private UIPopupList _roundList;

	[SerializeField]
	private UISprite _difficulty;

	private List<string> _mapNames;

	private string _currentMapName;

	private string _currentRound;

	public void Show()
	{
		TRoom troom = GameManager.Get().room.troom;
		// In modes 6, 3 and 15 the panel is never activated, so the lists and snapshot keep
		// whatever an earlier Show left.
		if (troom.mode == 6 || troom.mode == 3 || troom.mode == 15)
		{
			return;
		}
		_mapImage.atlas = DataManager.get().gameSettingAtlas;
		gameObject.SetActive(value: true);
		_mapNames = new List<string>();
		_mapNames.Clear();
		_mapList.items.Clear();
		// The room's current map drives the difficulty sprite and the starting values of both
		// lists.
		ResourceMap selectedMap = ResourceManager.Get().getMapByID(troom.selectedMap);
		if (GameManager.Get().room.troom.mode == 22)
		{
			if (_difficulty != null)
			{
				Utility.SetActive(_difficulty, value: true);
			}
			_difficulty.spriteName = $"lb_DF{selectedMap.df2Difficulty}";
			_difficulty.MakePixelPerfect();
		}
		else
		{
			Utility.SetActive(_difficulty, value: false);
		}
		List<int> modeMaps = troom.modeMaps;
		int i = 0;
		for (int count = modeMaps.Count; i < count; i++)
		{
			ResourceMap map = ResourceManager.Get().getMapByID(modeMaps[i]);
			if (!(map == null))
			{
				string episodeName = map.name;
				if (troom.mode == 22)
				{
					episodeName = map.GetEpisodeName();
				}
				// Entries are deduplicated by name. In mode 22 several maps share one episode
				// name, so, for example, three maps of one episode give a single entry.
				if (!_mapList.items.Contains(episodeName))
				{
					_mapNames.Add(episodeName);
					_mapList.items.Add(episodeName);
				}
			}
		}
		if (troom.mode == 22)
		{
			string selectedEpisode = selectedMap.GetEpisodeName();
			int j = 0;
			// The episode becomes the list value only if it is among the entries; otherwise the
			// list value is left unchanged.
			for (int count2 = _mapList.items.Count; j < count2; j++)
			{
				if (_mapList.items[j].Equals(selectedEpisode))
				{
					_mapList.value = selectedEpisode;
					break;
				}
			}
		}
		else if (troom.mode == 41)
		{
			_mapList.value = selectedMap.name;
		}
		else
		{
			// Outside modes 22 and 41, a localized "None" entry follows the map names. A
			// selectedMap of -1 shows localized "Random" instead of a name.
			_mapList.items.Add(LocalizerUtility.Localized("None"));
			_mapList.value = ((troom.selectedMap != -1) ? selectedMap.name : LocalizerUtility.Localized("Random"));
		}
		_roundList.items.Clear();
		if (troom.mode == 22)
		{
			// In mode 22 the second list holds the difficulties of every mode map in the selected
			// map's episode, not round counts.
			List<int> difficulties = GetAvailableDifficulty(selectedMap);
			int k = 0;
			for (int count3 = difficulties.Count; k < count3; k++)
			{
				_roundList.items.Add(LocalizerUtility.Localized(string.Format("lb_DF{0}", difficulties[k])));
			}
			_roundList.value = LocalizerUtility.Localized($"lb_DF{selectedMap.df2Difficulty}");
		}
		else
		{
			List<int> rounds = troom.modeRounds;
			int l = 0;
			for (int count4 = rounds.Count; l < count4; l++)
			{
				// For example, 5 gives "5/" followed by the localized round label. OnClickOk
				// strips that suffix to parse the number back.
				_roundList.items.Add(string.Format("{0}/{1}", rounds[l], LocalizerUtility.Localized("라운드")));
			}
			_roundList.value = string.Format("{0}/{1}", troom.maxRound, LocalizerUtility.Localized("라운드"));
		}
		// This snapshot is what OnClickOk compares against to detect a change.
		_currentMapName = _mapList.value;
		_currentRound = _roundList.value;
	}

	public void OnClickOk()
	{
		// If both values still match the snapshot, no packet is sent, but the panel closes either
		// way.
		if (!_currentMapName.Equals(_mapList.value) || !_currentRound.Equals(_roundList.value))
		{
			SetGameSetting setGameSetting = new SetGameSetting();
			int round;
			if (GameManager.Get().room.troom.mode == 22)
			{
				// Mode 22 always sends round 0, because the chosen difficulty is encoded in the
				// map id.
				round = 0;
			}
			else
			{
				round = int.Parse(_roundList.value.Replace("/" + LocalizerUtility.Localized("라운드"), string.Empty));
			}
			setGameSetting.round = round;
			setGameSetting.map = GetMapId();
			ClientManager.SendPacket(Packet.Type.SET_GAME_SETTING, setGameSetting);
		}
		gameObject.SetActive(value: false);
	}

	public void OnMapChange()
	{
		// The default of 0 means an unmatched name resolves to id 0 rather than -1. An id with no
		// map shows the none image.
		ResourceMap mapByID = ResourceManager.Get().getMapByID(GetMapId(0));
		_mapImage.spriteName = ((mapByID != null) ? ("Image_Map_" + mapByID.theme) : "UI_Base_Map_None");
		TRoom troom = GameManager.Get().room.troom;
		if (troom.mode == 22)
		{
			_roundList.items.Clear();
			List<int> availableDifficulty = GetAvailableDifficulty(mapByID);
			int i = 0;
			for (int count = availableDifficulty.Count; i < count; i++)
			{
				_roundList.items.Add(LocalizerUtility.Localized($"lb_DF{availableDifficulty[i]}"));
			}
			// The difficulty list is rebuilt for the new episode, and its value is reset to the
			// localized "Random" text.
			_roundList.value = LocalizerUtility.Localized("Random");
		}
	}

	public void OnRoundChange()
	{
		if (GameManager.Get().room.troom.mode == 22)
		{
			ResourceMap mapByID = ResourceManager.Get().getMapByID(GetMapId());
			if (_difficulty != null)
			{
				_difficulty.spriteName = $"lb_DF{mapByID.df2Difficulty}";
				_difficulty.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// In mode 22 this returns the mode map whose episode name equals the map list value and whose
	/// localized difficulty label equals the round list value, and 909 if none matches. Otherwise
	/// the selected name's index in _mapNames picks from troom.modeMaps, and an unmatched value
	/// such as "None" returns defaultValue.
	/// </summary>
	private int GetMapId(int defaultValue = -1)
	{
		TRoom troom = GameManager.Get().room.troom;
		if (troom.mode == 22)
		{
			List<int> modeMaps = GameManager.Get().room.troom.modeMaps;
			int j = 0;
			for (int count2 = modeMaps.Count; j < count2; j++)
			{
				ResourceMap byID = ResourceManager.Get().getMapByID(modeMaps[j]);
				string episodeName = byID.GetEpisodeName();
				if (episodeName == _mapList.value)
				{
					string s = LocalizerUtility.Localized(string.Format("lb_DF{0}", byID.df2Difficulty));
					if (s == _roundList.value)
					{
						return byID.id;
					}
				}
			}
			defaultValue = 909;
		}
		else
		{
			int i = 0;
			for (int count = _mapNames.Count; i < count; i++)
			{
				if (_mapList.value.Equals(_mapNames[i]))
				{
					return troom.modeMaps[i];
				}
			}
		}
		return defaultValue;
	}

	/// <summary>
	/// Returns df2Difficulty for each mode map in resMap's episode, in modeMaps order, with
	/// duplicates kept.
	/// </summary>
	private List<int> GetAvailableDifficulty(ResourceMap resMap)
	{
		List<int> modeMaps = GameManager.Get().room.troom.modeMaps;
		List<int> list = new List<int>();
		int i = 0;
		for (int count = modeMaps.Count; i < count; i++)
		{
			ResourceMap byID = ResourceManager.Get().getMapByID(modeMaps[i]);
			if (byID.episode == resMap.episode)
			{
				list.Add(byID.df2Difficulty);
			}
		}
		return list;
	}

	public override bool OnBack()
	{
		// Returns false while closed so the back press is not consumed; otherwise it hides the
		// panel and reports the press as handled.
		if (!isOpen)
		{
			return false;
		}
		gameObject.SetActive(value: false);
		return true;
	}
}
