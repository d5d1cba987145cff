/*
 * Dispatches each incoming server packet by its type, reads the typed payload with
 * Utility.GetExtensible, and applies it to the running scene: the local player, other units, the
 * terrain and its item tiles, skills, buffs, and alerts or panels. Most unit packets look up their
 * target with GetUnitByID and do nothing when the unit is unknown. WELCOME must be handled before
 * the rest, because it resets the player, clears and despawns all units, loads the terrain, and
 * then recreates every other unit. The cases share the player, terrain, room, _observerMode and
 * shotSkills state.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using PathologicalGames;

using lesiam;

public partial class Scene_Game : Scene_Base
{
	/// <summary>
	/// Runs once per received packet. A break inside a case leaves the whole switch, so the steps
	/// after it in that case are skipped.
	/// </summary>
	void handlePacket(Packet p)
	{
		switch(p.type)
		{
			case Packet.Type.WELCOME:
			{
				WelcomeField wf = Utility.GetExtensible<WelcomeField>(p);

				// On a repeat welcome the existing player is reset in place: the valid-position
				// record is cleared, the player is made visible again and the move timer is
				// zeroed. Without an existing player, CreateMPU builds one instead.
				if(player != null)
				{
					player.ClearValidPosition();
					player.SetTransparent(false, false);
					player.lastMoveTime = 0f;
					player.HandleTUnit(wf.me, true);
					player.gamePosition = new Vector2(wf.me.position[0], wf.me.position[1]);
					player.gameDirection = new Vector2(wf.me.direction[0], wf.me.direction[1]);
				}
				else
				{
					CreateMPU();
				}

				SetGrayscale(false);
				// Clears the scene's unit list and then despawns every pooled "GameUnit" object,
				// so nothing from the previous field stays on screen. A clickingKey of -1 drops
				// any click that was in progress.
				ClearUnits();

				PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["GameUnit"];
				pool.DespawnAll();
				GameManager.Get().controller.clickingKey = -1;

				// If the field fails to load, the exception is logged and a popup lets the player
				// leave the room. The return exits handlePacket entirely, so no units are created
				// for a field that failed.
				try
				{
					terrain.Load(wf.field.dataID, wf.level, false, false);
					terrain.HandleTField(wf.field);
				}
				catch(System.Exception ex)
				{
					Utility.LogException(ex);

					Popup_OneBtn.Show(LocalizerUtility.Localized(Party_Constant.fail_field_name),
						() => OnClickLeaveRoom());

					return;
				}

				forcePlayMusic = null;
				room.modeManager.HandleMapLevel(wf.level);

				mapNameLabel.text = LocalizerUtility.Localized(wf.field.name);

				// Room mode 18 also shows the field name on the plaza label.
				if(GameManager.Get().room.mode == 18)
				{
					plazaMapNameLabel.text = LocalizerUtility.Localized(wf.field.name);
				}

				// Applies the welcome unit data to the player a second time. This also covers a
				// player just built by CreateMPU, using Utility.ToVector2 for position and
				// direction.
				player.HandleTUnit(wf.me, true);
				player.gamePosition = Utility.ToVector2(wf.me.position);
				player.gameDirection = Utility.ToVector2(wf.me.direction);

				// The pet is placed 32 units behind its owner along the facing direction. For
				// example, a player at (100,100) facing (1,0) puts the pet at (68,100).
				if(player.pet != null)
				{
					player.pet.gamePosition = player.gamePosition - player.gameDirection * 32f;
					player.pet.gameDirection = player.gameDirection;
				}

				// The unit list includes the local player, so entries whose id matches player.id
				// are skipped to avoid a duplicate unit.
				for(int i=0; i<wf.units.Count; ++i)
				{
					TUnit tunit = wf.units[i];

					if(tunit.id != player.id)
						CreateUnit((UnitType)tunit.type, tunit);
				}

				UpdateCoupleList();

				_observerMode = wf.observation;

				// Observers only start the observe coroutine and never get control. Players hear
				// the gathering sound, except in room mode 18.
				if(_observerMode)
				{
					StartCoroutine(ObserveInit());
				}
				else
				{
					if(room.mode != 18)
						AudioController.Play("audio_action_bus_gathering");

					if(GameData.Get().skinRefreshAtLobby)
					{
						// When skins refresh at the lobby, any mode other than 6 calls refresh()
						// and breaks out before SetController. Mode 6 caches the story mode for
						// this field and then falls through to SetController.
						if(room.mode != 6)
						{
							refresh();
							break;
						}

						CachingStoryMode(wf.field.dataID);
					}

					SetController(true);
				}
			}
			break;

			case Packet.Type.UNIT_SPAWNED:
			{
				// A spawn only refreshes a unit that already exists, passing true for the second
				// HandleTUnit argument. Unknown ids are ignored.
				UnitSpawned us = Utility.GetExtensible<UnitSpawned>(p);

				MovableUnit mu = GetUnitByID(us.unit.id);

				if(mu)
					mu.HandleTUnit(us.unit, true);
			}
			break;

			case Packet.Type.UNIT_MOVE:
			{
				UnitMove um = Utility.GetExtensible<UnitMove>(p);

				int fieldID = um.unit.fieldID;
				// Moves tagged with a positive field id belong to one field and are dropped unless
				// that field is loaded. A field id of 0 or below is always applied.
				if(fieldID > 0 && fieldID != terrain.fieldID)
					break;

				MovableUnit mu = GetUnitByID(um.unit.id);

				if(mu != null)
				{
					mu.handleUnitMove(um.unit);

					// The player list is refreshed in observer mode because it depends on unit
					// state.
					if(_observerMode)
						refreshPlayerList(false);
				}
			}
			break;

			case Packet.Type.UNIT_MOVE_SHORT:
			{
				// Uses the same field filter as UNIT_MOVE, applied to the compact move form.
				UnitMoveShort ums = Utility.GetExtensible<UnitMoveShort>(p);

				int fieldID = ums.move.fieldID;
				if(fieldID > 0 && fieldID != terrain.fieldID)
					break;

				MovableUnit mu = GetUnitByID(ums.move.id);

				if(mu != null)
				{
					mu.handleUnitMoveShort(ums.move);

					if(_observerMode)
						refreshPlayerList(false);
				}
			}
			break;

			case Packet.Type.MULTI_UNIT_MOVE:
			{
				MultiUnitMove mum = Utility.GetExtensible<MultiUnitMove>(p);

				// Each packed entry is parsed into a TMove and goes through the same HandleTMove
				// path as a single skill move.
				for(int i=0; i<mum.moves.Count; ++i)
				{
					TMove move = Utility.parseMovePacket(mum.moves[i]);

					HandleTMove(move);
				}	
			}
			break;

			// Both skill packet types carry a raw move in p.move, so they share one
			// parse-and-handle path.
			case Packet.Type.USE_SKILL:
			case Packet.Type.UNIT_SKILL:
			{
				TMove move = Utility.parseMovePacket (p.move);
				HandleTMove (move);
			}
			break;

			case Packet.Type.UNIT_UPDATED:
			{
				UnitUpdated uu = Utility.GetExtensible<UnitUpdated>(p);

				MovableUnit mu = GetUnitByID(uu.unit.id);

				// The fixPosition flag from the packet decides whether HandleTUnit applies the
				// position.
				if(mu)
				{
					mu.HandleTUnit(uu.unit, uu.fixPosition);

					room.HandleUnitUpdated(uu);

					// For the local player, enemyTag 1 hides secret place mark 0 and human tags
					// show it. Skill buttons and special actions are rebuilt because the player's
					// state may have changed.
					if(mu.id == player.id)
					{
						if(player.unitInfo.enemyTag == 1)
							terrain.HideSecretPlaceMark(0);
						else if(Constants.EnemyTag.IsHuman(player.unitInfo.enemyTag))
							terrain.ShowSecretPlaceMark(0);

						UpdateSkillButtons();
						specialActionList.UpdateActions();
					}

					// A remote unit only updates its own layout. An update to the local player
					// calls UpdateUnitLayouts instead.
					if(!mu.isMe)
						mu.updateLayout(false, false);
					else
						UpdateUnitLayouts(false, false);
				}
			}
			break;

			case Packet.Type.TILE_MOVED:
			{
				MoveItemtileResult result = Utility.GetExtensible<MoveItemtileResult>(p);

				// Finds the item tile at the reported position and pushes it from there in the
				// given direction at the given speed.
				Vector2 from = new Vector2(result.position[0], result.position[1]);
				Terrain2D.ItemTile tile = terrain.GetItemTile(from);

				tile.MakePush(from, new Vector2(result.direction[0], result.direction[1]), result.speed);
			}
			break;

			case Packet.Type.EVENT_TOUCHED:
			{
				EventTouched et = Utility.GetExtensible<EventTouched>(p);
				Vector2 position = new Vector2(et.position[0], et.position[1]);

				// Resolves the touched item tile by its position and passes it to
				// HandleEventTouched.
				Terrain2D.ItemTile it = terrain.GetItemTile(position);

				HandleEventTouched(it);
			}
			break;

			case Packet.Type.PUT_ITEM_TILE:
			{
				lesiam.PutItemTile pit = Utility.GetExtensible<lesiam.PutItemTile>(p);

				// Tile coordinates are scaled by 32 into positions. For example, x=3, y=2 becomes
				// (96,64).
				PutItemTile(new Vector2(pit.x * 32, pit.y * 32), pit.tileID, false, pit.scaleX, pit.scaleY);
			}
			break;

			case Packet.Type.PUT_MULTI_ITEM_TILES:
			{
				PutMultiItemTiles pmit = Utility.GetExtensible<PutMultiItemTiles>(p);

				// The existing item tiles are cleared first, so this packet replaces the whole set
				// instead of adding to it.
				terrain.ClearItemTiles();

				for(int i=0; i<pmit.itemTiles.Count; ++i)
				{
					TItemTile tile = pmit.itemTiles[i];

					PutItemTile(new Vector2(tile.x * 32, tile.y * 32), tile.tileID, false, tile.scaleX, tile.scaleY);
				}
			}
			break;

			case Packet.Type.UNIT_JOINED:
			{
				UnitJoined uj = Utility.GetExtensible<UnitJoined>(p);

				HandleUnitJoined(uj.unit);
			}
			break;

			case Packet.Type.MULTI_UNIT_JOINED:
			{
				MultiUnitJoined muj = Utility.GetExtensible<MultiUnitJoined>(p);

				// Each unit in the batch goes through the same HandleUnitJoined path as a single
				// join.
				List<TUnit> units = muj.units;

				for(int i=0; i<units.Count; ++i)
				{
					TUnit unit = units[i];

					HandleUnitJoined(unit);
				}
			}
			break;

			case Packet.Type.UNIT_LEFT:
			{
				UnitLeft ul = Utility.GetExtensible<UnitLeft>(p);

				MovableUnit mu = GetUnitByID(ul.unit.id);
				if(mu)
				{
					// There are three outcomes. With flag bit 2 set and a respawnable unit, the
					// unit is only hidden. With flag bit 4 clear, the unit is removed from the
					// list and destroyed without effects. Otherwise the death path below runs.
					if((ul.unit.flag & 2) != 0 && mu.Contains(UnitFlag.CAN_RESPAWN))
					{
						mu.hide();
						break;
					}

					if((ul.unit.flag & 4) == 0)
					{
						RemoveUnit(mu);
						mu.destroy();
						break;
					}

					if(mu.id == player.id)
						UpdateCoupleList();

					// Plays the unit's death sound when its resource defines one.
					ResourceUnit ru = ResourceManager.Get().getUnitByID(mu.resourceUnit);
					if(ru != null && ru.soundAtDead != null)
						AudioController.Play(ru.soundAtDead);

					ResourceUnit leftUnit = ResourceManager.Get().getUnitByID(mu.resourceUnit);
					// An exp popup at the unit's position is spawned from the "UI" pool only when
					// state bit 4 is set, the unit is not an item unit, and its enemyTag is 1. The
					// popup is parented to the world canvas and initialised with the resource's
					// exp value.
					if((ul.unit.state & 4) != 0 && !leftUnit.isItemUnit && mu.unitInfo.enemyTag == 1)
					{
						PathologicalGames.SpawnPool uiPool = PathologicalGames.PoolManager.Pools["UI"];
						if(uiPool != null)
						{
							Transform expText = uiPool.Spawn("GetTextUnit");
							GetTextUnit textUnit = expText.GetComponent<GetTextUnit>();

							expText.position = mu.transform.position;
							expText.SetParent(worldCanvas.transform);

							textUnit.Init(leftUnit.exp);
						}
					}

					mu.destroy();

					// The player list is refreshed on death except in mode 18 or during bonus
					// time.
					if(room.mode != 18 && room.state != Room.State.BONUS_TIME)
						refreshPlayerList(false);
				}
			}
			break;

			case Packet.Type.SPECIAL_ACTION:
			{
				lesiam.SpecialAction action = Utility.GetExtensible<lesiam.SpecialAction>(p);

				MovableUnit unit = GetUnitByID(action.unitID);
				if(unit != null)
				{
					// Clears the unit's effect-action flags before starting the special action for
					// the item, so an effect action still running does not block it.
					if(unit.effectAction)
						unit.duringSpecialAction = false;

					unit.effectAction = false;
					unit.isEffectActionStart = false;
					unit.SpecialActionByItem(action.actionItemID);
				}
			}
			break;
			
			case Packet.Type.CATCH_SWITCH_INFO:
			{
				CatchSwitchInfo info = Utility.GetExtensible<CatchSwitchInfo>(p);
				// Forwards the switch infos to the ladder switch panel.
				_ladderSwitchPanel.SetSwitchInfos(info.infos);
			}
			break;
			
			case Packet.Type.ROOM_STATE_CHANGED:
			{
				RoomStateChanged msg = Utility.GetExtensible<RoomStateChanged>(p);

				// Single-mode info is applied only when the room has left WAITING and the mode
				// manager is a ModeManager39.
				if(msg.room.state != Room.State.WAITING && room.modeManager is ModeManager39)
				{
					((ModeManager39)room.modeManager).SetModeInfo(msg.room.singleModeInfo);
				}
			}
			break;

			case Packet.Type.SEND_SINGLE_MODE_INFO:
			{
				SendSingleModeInfo info = Utility.GetExtensible<SendSingleModeInfo>(p);

				// Applies the single-mode info only when the room and its mode manager exist and
				// the manager is a ModeManager39.
				if(room != null && room.modeManager != null && room.modeManager is ModeManager39)
				{
					((ModeManager39)room.modeManager).SetModeInfo(info.singleModeInfo);
				}
			}
			break;

			case Packet.Type.OCCUPATION_STATE:
			{
				OccupationState state = Utility.GetExtensible<OccupationState>(p);
				// Passes the battle flag, current team and both gauges to the occupation panel.
				_occupationPanel.Set(state.inBattle, state.currentTeam, state.redGauge, state.blueGauge);	
			}
			break;

			case Packet.Type.ROOM_SUMMARY_CHANGED:
			{
				RoomSummaryChanged msg = Utility.GetExtensible<RoomSummaryChanged>(p);

				// Shows the summary text on the record label.
				recordLabel.text = msg.summary;
			}
			break;
			
			case Packet.Type.WEAPON_UPGRADE_RESULT:
			{
				WeaponUpgradeResult wur = Utility.GetExtensible<WeaponUpgradeResult>(p);

				// The result is stored before the upgrade panel is opened, so the panel can read
				// it.
				_upgradeResult = wur.result;

				Utility.SetActiveNGUI(upgradePanel, true);
			}
			break;

			case Packet.Type.CLOSET_RESULT:
			{
				ClosetResult cr = Utility.GetExtensible<ClosetResult>(p);
				
				// On success the closet effect is sent with false. On failure the server's message
				// is shown.
				if(LMPacketResult.isSuccess(cr.status))
				{
					SendUseClosetEffect(false);
				}
				else
				{
					Singleton<PopupManager>.Get().ShowOneBtnAlert(cr.message, null);
				}
			}
			break;

			case Packet.Type.REPORT_RESULT:
			{
				ReportPlayerResult reportResult = Utility.GetExtensible<ReportPlayerResult>(p);

				// On success the server's message is shown. On failure a localized generic text is
				// shown instead.
				if(LMPacketResult.isSuccess(reportResult.status))
				{
					GameManager.Get().showAlert(reportResult.message, Panel_Alert.ButtonType.OKAY, null);
				}
				else
				{
					GameManager.Get().showAlert(LocalizerUtility.Localized("report_failed"),
						Panel_Alert.ButtonType.OKAY, null);
				}
			}
			break;

			case Packet.Type.ADD_FRIEND_RESULT:
			{
				AddFriendResult result = Utility.GetExtensible<AddFriendResult>(p);

				// Follows the same rule as the report result: the server's message on success, a
				// localized failure text otherwise.
				if(LMPacketResult.isSuccess(result.status))
				{
					GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
				}
				else
				{
					GameManager.Get().showAlert(LocalizerUtility.Localized("add_friend_failed"),
						Panel_Alert.ButtonType.OKAY, null);
				}
			}
			break;

			case Packet.Type.KICK_PLAYER_VOTE_START:
			{
				KickPlayerVoteStart vote = Utility.GetExtensible<KickPlayerVoteStart>(p);

				// Every player except the one being voted on gets a yes/no prompt. The answer is
				// passed to KickVoteAnswer.
				if(vote.playerID != GameManager.Get().myPlayer.id)
				{
					GameManager.Get().showAlert(vote.message, Panel_Alert.ButtonType.YES_NO,
						(alert, result) => KickVoteAnswer(result));
				}
			}
			break;

			case Packet.Type.PLAYER_KICKED:
			{
				// Leaves the room first, then sets the kicked flag on GameManager.
				OnClickLeaveRoom();
				GameManager.Get().playerKicked = true;
			}
			break;

			case Packet.Type.SET_GAME_SETTING_RESULT:
			{
				SetGameSettingResult result = Utility.GetExtensible<SetGameSettingResult>(p);

				// A successful setting change only redraws the room GUI. A failure shows the
				// server's message.
				if(LMPacketResult.isSuccess(result.status))
				{
					room.RefreshGUI();
				}
				else
				{
					GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY, null);
				}
			}
			break;
			
			case Packet.Type.SEND_CONFESSION_RESULT:
			{
				SendConfessionResult cdres = Utility.GetExtensible<SendConfessionResult>(p);
				// Shows the server's confession message in an OK alert with the confession
				// subject.
				GameManager.Get().showCustomAlert(
					Party_Constant.couple_type_confesstion,
					cdres.message, 
					null, Panel_Alert.ButtonType.OKAY, null, null, false);
			}
			break;
			
			case Packet.Type.RIDE_RESULT:
			{
				RideResult result = Utility.GetExtensible<RideResult>(p);
				// Replaces the local player's data with the copy from the ride result.
				GameManager.Get().myPlayer.tplayer = result.player;
			}
			break;

			case Packet.Type.EQUIP_ONESHOT_SKILL:
			{
				EquipOneShotSkill skill = Utility.GetExtensible<EquipOneShotSkill>(p);

				// Only slot 1 equips the one-shot skill, but the skill buttons are rebuilt for
				// every slot.
				if(skill.slot == 1)
				{
					equipOneshotSkill(skill.skillID, skill.count);
				}

				UpdateSkillButtons();
			}
			break;

			case Packet.Type.DIALOG:
			{
				lesiam.Dialog dialog = Utility.GetExtensible<lesiam.Dialog>(p);
				// Type 1 shows an NPC dialog with selections, type 2 shows one without, type 3
				// handles named prompts, and any other type hides the dialog.
				_dialogReceived = true;

				if(dialog.type == 1)
				{
					npcDialog.ShowDialog(new NPCDialog.Dialog().Init(dialog.name, dialog.image, dialog.content, dialog.selections),
						true, dialog.targetID);
				}
				else if(dialog.type == 2)
				{
					npcDialog.ShowDialog(new NPCDialog.Dialog().Init(dialog.name, dialog.image, dialog.content, null),
						true, dialog.targetID);
				}
				else if(dialog.type == 3)
				{
					// The "horse_available" prompt asks for input text. Text equal to the
					// localized pet name is rejected with an input alert. Otherwise a
					// FIRE_CUSTOM_EVENT of type 29 is sent, and the typed text is not included in
					// it.
					if(dialog.content.Equals("horse_available"))
					{
						GameManager.Get().showCustomAlert(
							Party_Constant.horse_available_subject,
							string.Format(LocalizerUtility.L(Party_Constant.horse_available_message), LocalizerUtility.L(Party_Constant.apply)),
							(alert, result) =>
						{
							if(result > 0)
							{
								string message = ((Panel_Input_Alert) alert).text;
								if(message.Equals(LocalizerUtility.L(Party_Constant.pet_name)))
								{
									GameManager.Get().showAlert(LocalizerUtility.L(Party_Constant.input_please), Panel_Alert.ButtonType.OKAY, null);
									return;
								}

								FireCustomEvent fce = new FireCustomEvent();
								fce.type = 29;
								ClientManager.SendPacket(Packet.Type.FIRE_CUSTOM_EVENT, fce);
							}

						}, Panel_Alert.ButtonType.YES_NO, null, null, false);
					}
				}
				else
				{
					npcDialog.HideDialog();
				}
			}
			break;

			case Packet.Type.FIRE_CUSTOM_EVENT:
			{
				FireCustomEvent fce = Utility.GetExtensible<FireCustomEvent>(p);
				// Passes the event type and its params to HandleFireCustomEvent.
				HandleFireCustomEvent(fce.type, fce.@params);
			}
			break;

			case Packet.Type.FIRE_MULTI_CUSTOM_EVENT:
			{
				FireMultiCustomEvent fmce = Utility.GetExtensible<FireMultiCustomEvent>(p);

				List<TCustomEvent> customEvents = fmce.customEvent;

				// Each event in the batch is handled in order, the same way as a single
				// FIRE_CUSTOM_EVENT.
				for(int i=0; i<customEvents.Count; ++i)
				{
					HandleFireCustomEvent(customEvents[i].type, customEvents[i].@params);
				}
			}
			break;

			case Packet.Type.BUFF_ADDED:
			{
				BuffAdded ba = Utility.GetExtensible<BuffAdded>(p);

				MovableUnit target = GetUnitByID(ba.unitID);

				if(target != null)
				{
					// Starts the buff on the unit for the given time. Skill buttons are rebuilt
					// only when the target is the local player.
					target.shootBuff(ba.buffID, ba.time);

					if(player.id == target.id)
						UpdateSkillButtons();
				}
			}
			break;

			case Packet.Type.BUFF_REMOVED:
			{
				BuffRemoved br = Utility.GetExtensible<BuffRemoved>(p);

				MovableUnit target = GetUnitByID(br.unitID);
				if(null != target)
				{
					// Mirrors BUFF_ADDED: cancels the buff and rebuilds the buttons only for the
					// local player.
					target.cancelBuff(br.buffID);

					if(player.id == target.id)
						UpdateSkillButtons();
				}
			}
			break;
			
			case Packet.Type.UNIT_ATTACKED:
			{
				UnitAttacked attacked = Utility.GetExtensible<UnitAttacked>(p);

				MovableUnit target = GetUnitByID(attacked.attackedID);
				if(!target)
					break;

				target.handleUnitAttacked(attacked.skillID, attacked.backAttacked, attacked.isCritical);

				// The server position is applied only when at least two coordinates are present.
				if(attacked.position.Count >= 2)
				{
					target.gamePosition = new Vector2(attacked.position[0], attacked.position[1]);
				}

				ResourceSkill skill = ResourceManager.Get().getSkillByID(attacked.skillID);
				// A knockback pushes the target only when the skill's push speed is above 100.
				// Without a direction in the packet, the push goes opposite to the target's
				// facing.
				if(skill != null && attacked.knockback && skill.pushSpeed > 100f)
				{
					Vector2 pushDirection;
					if(attacked.direction.Count >= 2)
						pushDirection = new Vector2(attacked.direction[0], attacked.direction[1]);
					else
						pushDirection = -target.gameDirection;

					target.Push(pushDirection, skill.pushSpeed, skill.pushLength);
				}
			}
			break;

			case Packet.Type.FIELD_UPDATED:
			{
				FieldUpdated fu = Utility.GetExtensible<FieldUpdated>(p);
				terrain.HandleFieldUpdated(fu.field);
			}
			break;

			case Packet.Type.PET_UPDATED:
			{
				PetUpdated petinfo = Utility.GetExtensible<PetUpdated>(p);

				// Only a pet whose owner is a known PlayerUnit with a pet is updated. An action of
				// -1 updates closeness without showing an emotion.
				PlayerUnit owner = GetUnitByID(petinfo.pet.master) as PlayerUnit;
				if(owner != null && owner.pet != null)
				{
					PetUnit pet = owner.pet;
					pet.closenessLevel = petinfo.pet.closenessLevel;
					if(petinfo.action != -1)
					{
						pet.ShowEmotion(petinfo.action, petinfo.dialog);
					}
				}
			}
			break;

			case Packet.Type.PET_RESULT:
			{
				PetResult result = Utility.GetExtensible<PetResult>(p);

				if(LMPacketResult.isSuccess(result.status))
				{
					// Type 1 replaces the local player data and refreshes the summon UI if that
					// panel exists. Type 2 records the feed time and plays the feed.
					if(result.type == 1)
					{
						GameManager.Get().myPlayer.tplayer = result.player;

						if(_selectPetPanel != null)
							_selectPetPanel.RefreshSummonUI();
					}
					else if(result.type == 2)
					{
						player.lastPetFeedAt = Time.time;
						player.pet.Feed();
					}
				}
				else
				{
					Utility.Log("PetResult failed: " + result.message);
				}
			}
			break;

			case Packet.Type.SHOW_DAMAGE:
			{
				ShowDamage damage = Utility.GetExtensible<ShowDamage>(p);

				MovableUnit unit = GetUnitByID(damage.unitID);

				if(unit)
				{
					// The damage label is placed at the unit's x,y with z fixed at -550. Critical
					// hits recolor it. Over 0.75 seconds it fades to alpha 0 and rises 50 units.
					GameObject damageObject = UnityEngine.Object.Instantiate<GameObject>(damagePrefab);
					damageObject.transform.position = new Vector3(unit.transform.position.x, unit.transform.position.y, -550f);

					GameLabel damageLabel = Utility.Search(damageObject, "Label").GetComponent<GameLabel>();
					damageLabel.text = damage.value.ToString();

					if(damage.critical)
						damageLabel.color = new Color(255f, 0f, 0f);

					damageObject.SetActive(true);

					damageObject.transform.localScale = new Vector3(1f, 1f, 1f);
					iTween.FadeTo(damageObject, iTween.Hash("time", 0.75f, "alpha", 0, "easetype", "linear"));
					iTween.ScaleTo(damageObject, iTween.Hash("time", 0.75f, "x", 1f, "y", 1f));
					iTween.MoveTo(damageObject, iTween.Hash("time", 0.75f, "y", damageObject.transform.position.y + 50f));
				}
			}
			break;

			case Packet.Type.SHOW_EFFECT:
			{
				lesiam.ShowEffect effect = Utility.GetExtensible<lesiam.ShowEffect>(p);

				// The sound plays when it is not empty. Only effect ids 0 and 1 start a bomb
				// effect, and other ids are ignored.
				if(!Utility.IsNullOrEmpty(effect.sound))
					AudioController.Play(effect.sound);

				for(int i=0; i<effect.effects.Count; ++i)
				{
					lesiam.TEffect te = effect.effects[i];

					if(te.effectID == 0 || te.effectID == 1)
						StartCoroutine(ShowBombEffect(te.x, te.y, te.effectID));
				}
			}
			break;

			case Packet.Type.SHOT_SKILL:
			{
				ShotSkill skill = Utility.GetExtensible<ShotSkill>(p);

				// Fires the skill from its source unit, using the packet's position, direction,
				// arrow skin and special value.
				MovableUnit source = GetUnitByID(skill.unitID);

				if(source)
				{
					source.ShootSkill(skill.skillID, Utility.ToVector2(skill.position),
						Utility.ToVector2(skill.direction), skill.arrowSkinID, skill.special);
				}
			}
			break;
			
			case Packet.Type.SHOT_MULTI_SKILL:
			{
				ShotMultiSkill skill = Utility.GetExtensible<ShotMultiSkill>(p);

				// Each shot is matched to its own source unit, and shots from unknown units are
				// skipped.
				for(int i=0; i<skill.skills.Count; ++i)
				{
					TShotSkill shot = skill.skills[i];

					MovableUnit source = GetUnitByID(shot.unitID);

					if(source)
					{
						source.ShootSkill(shot.skillID, Utility.ToVector2(shot.position),
							Utility.ToVector2(shot.direction), shot.arrowSkinID, shot.special);
					}
				}
			}
			break;

			case Packet.Type.STOP_SKILL:
			{
				StopSkill stop = Utility.GetExtensible<StopSkill>(p);

				// shotSkills is keyed by unit id, so only a unit with an active shot skill gets
				// the stop.
				if(shotSkills.ContainsKey(stop.unitID))
				{
					ShotSkillUnit source = shotSkills[stop.unitID];
					source.OnStopSkill();
				}
			}
			break;

			case Packet.Type.REMOVE_SKILL_AND_ALL_EFFECT:
			{
				RemoveSkillAndAllEffect remove = Utility.GetExtensible<RemoveSkillAndAllEffect>(p);

				MovableUnit unit = GetUnitByID(remove.unitID);
				if(unit != null)
				{
					// Removes the unit's skill effects and also stops its shot skill if one is
					// active.
					unit.RemoveAllSkillEffect();

					if(shotSkills.ContainsKey(remove.unitID))
					{
						ShotSkillUnit source = shotSkills[remove.unitID];
						source.OnStopSkill();
					}
				}
			}
			break;

			case Packet.Type.FIXED_DIRECTION:
			{
				FixedDirection fixedDirection = Utility.GetExtensible<FixedDirection>(p);

				MovableUnit unit = GetUnitByID(fixedDirection.unitID);
				// Passes the set flag and the x and y direction to the unit.
				if(unit != null)
					unit.SetFixedDirection(fixedDirection.@set, fixedDirection.directionX, fixedDirection.directionY);
			}
			break;

			case Packet.Type.SEND_STOP_DASH:
			{
				SendStopDash stopDash = Utility.GetExtensible<SendStopDash>(p);

				MovableUnit unit = GetUnitByID(stopDash.unitID);
				// Stops the dash only when the unit is known.
				if(unit != null)
					unit.StopDash();
			}
			break;
			
			case Packet.Type.SHOW_CENTER_LABEL:
			{
				lesiam.ShowCenterLabel info = Utility.GetExtensible<lesiam.ShowCenterLabel>(p);
				// Shows the text from the packet in the center label.
				ShowCenterLabel(string.Format("{0}", info.text));
			}
			break;

			case Packet.Type.UNIT_EMOTICON:
			{
				lesiam.Say say = Utility.GetExtensible<lesiam.Say>(p);
				MovableUnit mu = GetUnitByID(say.unitID);
				if(mu != null)
				{
					// An empty emoticon name means plain speech text. Otherwise the named emoticon
					// is shown with 3. A unitID of -1 with no matching unit shows the mute alert
					// instead.
					if(string.IsNullOrEmpty(say.emoticonName))
						mu.Say(say.text);
					else
						mu.Emoticon(say.emoticonName, 3);
				}
				else if(say.unitID == -1)
				{
					GameManager.Get().showCustomAlert(Party_Constant.emoticon_mute, string.Empty, null,
						Panel_Alert.ButtonType.NONE, null, null, false);
				}
			}
			break;
		}
	}
}
