/*
 * Client-side handlers for a custom room: each builds a protocol packet for map choice, map size,
 * room settings or game start and sends it through ClientManager. The settings panel is filled
 * with localized display strings built from the room's current values, and saving parses those
 * same strings back into numbers and indices, so both methods must format entries identically. The
 * rest exposes read-only flags for side panels, credits, grayscale and observing.
 */
using UnityEngine;
using System;
using System.Linq;

using lesiam;

using ProtoBuf;

public partial class Scene_Game : Scene_Base 
{
    #region Side panels options

    bool _plazaUIPanelOn
    {
        get
        {
            // A null panel counts as closed, so this is true only when at least one of the four
            // panels exists and is active.
            return (_partyTentPanel != null && _partyTentPanel.IsActive())
                || (_selectPetPanel != null && _selectPetPanel.IsActive())
                || (_selectRidePanel != null && _selectRidePanel.IsActive())
                || (_selectClosetPanel != null && _selectClosetPanel.IsActive());
        }
    }

    #endregion Side panel options

    void OnClickCustom(int idx)
	{
		Packet p = new Packet();
		p.type = Packet.Type.SELECT_CUSTOM_MAP;
		SelectCustomMap sc = new SelectCustomMap ();
		sc.value = idx;
		p.Append (sc);
		ClientManager.SendPacket (p);
	}

	public void OnClickCustomSetting()
	{
		customSettingPanel.SetActive (true);
		customDesc.value = room.customDesc;
		customMaxPlayers.items.Clear ();
		// Offers 2 through 8 players inclusive, each as the number plus the localized "players"
		// word.
		for (int i=2; i <= 8; i++)
			customMaxPlayers.items.Add (i + " " + LocalizerUtility.Localized("players"));
		customMaxPlayers.value = room.customMaxPlayers + " " + LocalizerUtility.Localized("players");
		customHumanSight.items.Clear ();
		for (int i=0; i < _sights.Length; i++)
			customHumanSight.items.Add (_sights[i]);
		// room.customHumanSight is used directly as an index, so it must lie within _sights.
		customHumanSight.value = _sights[room.customHumanSight];
		customAllowArrow.Value = room.customAllowArrow;
		customGameMode.items.Clear ();
		// Two modes, labelled by the localization keys customGameMode0 and customGameMode1.
		for (int i=0; i < 2; i++)
			customGameMode.items.Add (LocalizerUtility.L("customGameMode" + i));
		customGameMode.value = LocalizerUtility.L("customGameMode" + room.customGameMode);
		customGameTime.items.Clear ();
		for (int i=0; i < _mins.Length; i++)
			customGameTime.items.Add(LocalizerUtility.L(_mins[i] + " " + LocalizerUtility.L("min")));
		customGameTime.value = LocalizerUtility.L(room.customGameTime + " " + LocalizerUtility.L("min"));
	}

	public void OnClickSaveCustomSetting()
	{
		customSettingPanel.SetActive (false);
		int count = 0;
		// When "players" localizes to a non-empty word it is stripped first, so "5 players"
		// becomes "5 ", which int.Parse accepts because surrounding whitespace is allowed by
		// default.
		if (!string.IsNullOrEmpty(LocalizerUtility.Localized ("players")))
		{
			count = int.Parse (customMaxPlayers.value.Replace (LocalizerUtility.Localized ("players"), string.Empty));
		}
		else
		{
			count = int.Parse (customMaxPlayers.value);
		}
		int sight = 0;
		// Recovers the index by matching the chosen label against _sights; no match leaves 0, and
		// duplicate labels resolve to the last one.
		for (int i=0; i < _sights.Length; i++)
			if (customHumanSight.value == _sights [i])
				sight = i;
		int mode = 0;
		for (int i=0; i < 2; i++)
			if (customGameMode.value == LocalizerUtility.L("customGameMode" + i))
				mode = i;
		// Same stripping for minutes: "10 min" becomes "10 " before parsing.
		int gameTime = int.Parse (customGameTime.value.Replace (LocalizerUtility.Localized ("min"), string.Empty));
		SetCustomSetting c = new SetCustomSetting ();
		c.customDesc = customDesc.value;
		c.customMaxPlayer = count;
		c.customHumanSight = sight;
		c.customAllowArrow = customAllowArrow.Value;
		c.customGameMode = mode;
		c.customGameTime = gameTime;
		ClientManager.SendPacket (Packet.Type.ADMIN_SET_CUSTOM_SETTING, c);
	}

	/// <summary>
	/// Sends the same packet type as OnCustomSizeIncrease, differing only in the increase flag.
	/// </summary>
	public void OnCustomSizeDecrease()
	{
		Packet p = new Packet ();
		p.type = Packet.Type.SET_CUSTOM_MAP_MODIFICATION;
		IncreaseCustomMapSize c = new IncreaseCustomMapSize ();
		c.increase = false;
		p.Append (c);
		ClientManager.SendPacket (p);
	}

	public void OnCustomSizeIncrease()
	{
		Packet p = new Packet ();
		p.type = Packet.Type.SET_CUSTOM_MAP_MODIFICATION;
		IncreaseCustomMapSize c = new IncreaseCustomMapSize ();
		c.increase = true;
		p.Append (c);
		ClientManager.SendPacket (p);
	}

	public void OnCustomClickStartGame()
	{
		Panel_Input_Alert picker = 
			GameManager.Get().showAlert(LocalizerUtility.Localized("Room Name"), Panel_Alert.ButtonType.INPUT, delegate(Panel_Alert sender, int result) {
				if(result == 1) {
					var inputAlert = sender as Panel_Input_Alert;
					Packet p = new Packet();
					
					StartGame sg = new StartGame();
					sg.roomName = inputAlert.text;
					p.Append(sg);

					p.type = Packet.Type.START_GAME;
					ClientManager.SendPacket(p);				
				}
			}) as Panel_Input_Alert;

		// Set after the alert is created, so the input starts pre-filled with the current room
		// name.
		picker.title = LocalizerUtility.Localized("Contest start");
		picker.text = room.name;
	}

	#region Credits control

	public GameObject skipCreditBtn {
		get { return _skipCreditsBtn; }
	}

	public ResourceSkill oneshotSkill { get; private set; }

	public bool enableController { get { return _enableController; } }

	public bool enableSkillBtn { get { return _enableSkillBtn; } }

	public bool isDuringEffect { get { return _isDuringEffect; } }

	public bool duringCredits { get { return _duringCredits; } }

	public bool mustLeaveAtResult { get { return _mustLeaveAtResult; } }

	public bool showGrayscale {
		get {
			// During a started match in modes 19 or 25, grayscale is forced on when bit 8 of the
			// player's flag is set and observer mode is off; otherwise the stored value applies.
			if (room.isStarted
				&& (room.mode == 19 || room.mode == 25)
				&& (player.unitInfo.flag & 8) != 0
				&& !ObserverMode)
			{
				return true;
			}

            return _showGrayscale;
		}
	}

	#endregion

	// in respawn modes, players can observe until match ends
	public bool _observeAtDead 
	{
		get {
			// Observing after death applies only while the room is in the START state.
			if (room.state != Room.State.START)
				return false;

			if (Constants.Mode.IsMedicRespawnMode (room.mode))
				return player != null
					&& player.unitInfo != null
					&& player.Contains (UnitState.UNIT_STATE_DEAD);

			// In modes 34 and 37, having no player at all also allows observing.
			if (room.mode == 34 || room.mode == 37)
				return (player != null
					&& player.unitInfo != null
					&& player.Contains (UnitState.UNIT_STATE_DEAD))
					|| player == null;

			return false;
		} 
	}

	public bool redPanelToggle 
	{
		get { return _redPanelToggle; }
	}
}
