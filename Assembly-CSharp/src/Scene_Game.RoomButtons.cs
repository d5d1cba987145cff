/*
 * Handles the game scene's room buttons and first/second skill input. Most handlers build a packet
 * and send it through ClientManager; some only open a panel or alert. room.troom.players,
 * roomPlayerLabels and _playerMute are read by the same index, so one idx names a player, that
 * player's label row and their mute flag. The first skill is driven by a press handler followed by
 * a release handler (OnShotFirstSkill), which share _isPressing, pressTimer and the player's
 * charge state.
 */
using Global;
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using lesiam;
using Random = UnityEngine.Random;


public partial class Scene_Game : Scene_Base
{
    private void refreshPings()
    {
        List<TPlayer> players = room.troom.players;
        // i and j advance together, so player i pairs with label i. The loop stops when either
        // list runs out: extra players get no icon and extra labels keep their old sprite.
        for (int i = 0, j = 0; i < players.Count && j < roomPlayerLabels.Length; i++)
        {
            TPlayer player = players[i];
            UISprite lablePing = roomPlayerLabels[j++].ping;
            lablePing.spriteName = "quality_" + Utility.getPingQuality(player.game.ping);
        }
    }
	public void OnClickPlayerKick(int idx)
    {
        // Once the room has started, this button no longer kicks. It goes through the mute/observe
        // path instead.
        if (room.isStarted)
            OnClickPlayerMute(idx);

        else
        {
            TPlayer target = room.troom.players[idx];
            RequestKickPlayer(target);
        }
    }


    public void OnClickObserverKick(int idx)
    {
        TPlayer target = room.troom.observers[idx];

        RequestKickPlayer(target, true);
    }

    private void RequestKickPlayer(TPlayer target, bool observer = false)
    {
        string description = string.Empty;

        // _kickAlert is set before the alert is shown and is not cleared in this method. While it
        // stays set, later kick requests show no alert and send nothing.
        if (!_kickAlert)
        {
            description = (observer ? "MESSAGE_WARNING_KICK_USER_IN_OBSERVER" : "MESSAGE_WARNING_KICK_USER").Localized();
            description = string.Format(description, target.name.add1Bracket());

            _kickAlert = true;

            // The kick packet is built and sent inside the alert callback, so nothing is sent
            // until the alert returns. The target id is taken from the captured target.
            GameManager.Get().showAlert(description, Panel_Alert.ButtonType.YES_NO, (alert, result) =>
            {
                Packet packet = new Packet(Packet.Type.KICKUSER_UNKNOWN38);

                FireCustomEvent customEvent = new FireCustomEvent {type = 178};

                customEvent.@params.Add((int) target.id);

                packet.AppendValue(customEvent);

                ClientManager.SendPacket(packet);
            });
        }
    }

    public void OnClickPlayerMute(int idx)
    {
        List<TPlayer> players = room.troom.players;

        // An idx at or past the end of the player list is ignored.
        if (idx < players.Count)
        {
            var target = players[idx];

            // While the next-observe button is visible, the click points the follow camera at that
            // player and records them as the observe target instead of toggling mute. It does
            // nothing while a camera move effect is running.
            if (Utility.IsActive(nextObserveButton))
            {
                if (!_duringCameraMoveEffect)
                {
                    followCamera.SetTarget(GetUnitByPlayerID(target.id).gameObject);

                    _observeTargetIndex = idx;

                    refreshPlayerList(false);
                }

                return;
            }

            // The flip is stored back into _playerMute, and the new value drives the button
            // sprite, the system chat line and the packet's second parameter (1 when muted, 0 when
            // not).
            var muted = _playerMute[idx] = !_playerMute[idx];

            var sprite = roomPlayerLabels[idx].kickButtonSprite;
            sprite.spriteName = muted ? "btn_mute_chat_off" : "btn_mute_chat";

            chattingManager.AddChat("Mute_user".Localized() + target.name.add1Bracket() + (muted ? "Mute_on" : "Mute_off").Localized(), new UnityEngine.Color(0, 255, 0), ChattingManager.Type.System);

            Packet packet = new Packet();

            FireCustomEvent customEvent = new FireCustomEvent();

            customEvent.type = 17;
            customEvent.@params.Add((int) players[idx].id);
            customEvent.@params.Add(_playerMute[idx] ? 1 : 0);

            packet.type = Packet.Type.FIRE_CUSTOM_EVENT;
            packet.AppendValue(customEvent);

            ClientManager.SendPacket(packet);
        }
    }

	public void OnClickLeaveRoom()
	{
        // The leave packet is sent and the map cache is reset before the lobby loads. In observer
        // mode the lobby is not loaded here.
        ClientManager.SendPacket(Packet.Type.LEAVE_GAME_READY, new LeaveGameReady());
        terrain.ResetMapCash();

        if (!ObserverMode)
		{
            AwesomeSceneManager.Get().LoadLobby();
        }
	}

	public void OnClickStartGame()
	{
        ClientManager.SendPacket(Packet.Type.START_GAME, new StartGame());
	}

    public void OnClickSingleMenu()
    {
        if (Utility.IsActive(npcDialog)) return;

        SingleGamePanelPanel.OnShow(false, Panel_SingleGamePanel.PanelType.MENU);
    }

	public void OnClickSingleStartGame()
	{
        // This only acts when the mode manager is a ModeManager39. With save data, a panel is
        // shown first; without it, START_GAME is sent at once with isSingleStart set to true.
        if (null != room)
        {
            if (room.modeManager is ModeManager39)
            {
                if (((ModeManager39) room.modeManager).GetModeInfo().hasSaveData)
                {
                    SingleGamePanelPanel.OnShow(true, Panel_SingleGamePanel.PanelType.START_BUT_HAS_LOAD);
                }
                else
                {
                    SendSingleGameStartCondition(true);
                }
            }
        }
	}

    public void LoadGameWithNoCondition()
    {
        // This sends the same START_GAME packet but with isSingleStart false, the flag value used
        // when a save is loaded rather than a fresh start.
        SendSingleGameStartCondition(false);
    }

    public void OnClickSingleLoadGame()
    {
        if (null != room)
        {
            if (room.modeManager is ModeManager39)
            {
                ModeManager39.ModeInfo modeInfo = ((ModeManager39)room.modeManager).GetModeInfo();
                if (modeInfo != null)
                {
                    if (modeInfo.hasSaveData)
                    {
                        // normalQuit picks which load panel appears. Without save data, or with a
                        // null mode info, no panel is shown.
                        if (modeInfo.normalQuit)
                        {
                            SingleGamePanelPanel.OnShow(true, Panel_SingleGamePanel.PanelType.NORMAL_QUIT_LOAD);
                        }
                        else
                        {
                            SingleGamePanelPanel.OnShow(true, Panel_SingleGamePanel.PanelType.COST_NEED_LOAD);
                        }
                    }
                }
            }
        }
    }

    private void SendSingleGameStartCondition(bool isSingleStart)
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.START_GAME;

        StartGame startGameData = new StartGame();
        
        startGameData.isSingleStart = isSingleStart;

        packet.AppendValue(startGameData);
        ClientManager.SendPacket(packet);
    }

    public void OnClickResultContinue()
    {
        var rm = GameManager.Get().room;

        // Ladder modes, or a set mustLeaveAtResult, leave the room entirely. Otherwise the map
        // cache is reset and the result panel is shown with false.
        if (Constants.Mode.IsLadderMode(rm.mode) || mustLeaveAtResult)
        {
            OnClickLeaveRoom();
        }
        else
        {
            terrain.ResetMapCash();
            gameResultPanel.show(this, false);
        }
    }

    public void OnClickFriendInvite()
    {
        GameManager.Get().showCustomAlert(
                "You_have_invited_your_friend_X_Minutes_before", "",
                null, Panel_Alert.ButtonType.NONE, null, null, false);
    }

    public void OnClickMakePublic()
    {
        // The button is hidden before the packet goes out, so it can't be pressed twice.
        Utility.SetActive(makePublicButton, false);

        var packet = new Packet();
        packet.type = Packet.Type.MAKE_PUBLIC;

        MakePublic make = new MakePublic();

        packet.AppendValue(make);

        ClientManager.SendPacket(packet);
    }

    public void ShowCenterLabel(string message)
    {
        Utility.SetActive(centerLabel, true);

        // Both tweens are reset to the beginning on every call, so a new message replays the scale
        // and fade-in even if the previous one is still showing.
        TweenScale scale = centerLabelTweenScale;
        Utility.Enable(scale, true);
        scale.ResetToBeginning();
        scale.PlayForward();

        TweenAlpha alpha = centerLabelTweenAlpha;

        centerLabel.text = message;

        Utility.SetActive(centerLabelBg, true);

        alpha.from = 0f;
        alpha.to = 1f;
        alpha.duration = 0.3f;

        Utility.Enable(alpha, true);
        alpha.ResetToBeginning();
        alpha.PlayForward();

        // The display time is 2 seconds when the language is KO and 3.5 seconds for every other
        // language.
        centerLabelTime = Global.GlobalManager.Get().language == Global.GlobalManager.Language.KO ? 2f : 3.5f;
    }

    public void OnPressFirstSkill()
    {
        // With the NPC dialog open, a press is handled as a release right away. For plain skills
        // that returns without firing, because OnShotFirstSkill also checks the dialog.
        if (Utility.IsActive(npcDialog))
        {
            OnShotFirstSkill();
            return;
        }

        // Dead, stunned or skill-sealed players, and any press during an effect, get no response.
        if (!isDuringEffect &&
            !player.Contains(UnitState.UNIT_STATE_DEAD, true) &&
            !player.Contains(UnitState.UNIT_STATE_STUN, true) &&
            !player.Contains(UnitState.UNIT_STATE_SKILL_SEALED, true))
        {
            var skill = skills[0];

            // A charge skill starts charging once its timer is at or below zero. The duringCharge
            // check stops a second press from restarting it, and _chargeStartAt marks when
            // charging began.
            if ((float)skillTimers[0] <= 0 && IsSkillType(0, ResourceSkill.EffectType.CHARGE))
            {
                if (player.duringCharge)
                    return;

                player.ShootSkill(skill.chargeStartSkill, player.unitInfo.playerID);

                _chargeStartAt = Time.time;
            }

            // A pressing skill fires once pressTimer exceeds the skill's pressingCheckPeriod.
            // _isPressing limits this to one shot until the release in OnShotFirstSkill clears it.
            if ((float)pressTimer > skill.pressingCheckPeriod &&
                IsSkillType(0, ResourceSkill.EffectType.PRESSING))
            {
                if (_isPressing)
                    return;

                _isPressing = true;

                ShotSkill(0);
            }
        }
    }

    public void OnShotFirstSkill()
    {
        // On release, a charge skill fires only if a charge is in progress, and a plain skill
        // fires unless the NPC dialog is open. A pressing skill only resets _isPressing, since it
        // already fired on press.
        if (!IsSkillType(0, ResourceSkill.EffectType.PRESSING))
        {
            if (IsSkillType(0, ResourceSkill.EffectType.CHARGE))
            {
                if (player.duringCharge)
                    ShotSkill(0);
            }
            else
            {
                if(Utility.IsActive(npcDialog)) return;

                ShotSkill(0);
            }
        }
        else
        {
            _isPressing = false;
        }
    }

    public void OnShotSecondSkill()
    {
        // The second skill has no press stage. It fires on release unless the NPC dialog is open.
        if (Utility.IsActive(npcDialog)) return;

        ShotSkill(1);
    }
}
