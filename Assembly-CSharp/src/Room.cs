/*
 * Holds the client-side state of one game room, built from a server TRoom snapshot: its id, mode,
 * state, timer, and the players and observers keyed by id, along with the local player's entry.
 * The constructor and handleEvent copy server packets into these fields, pick a mode manager for
 * the current mode, and run the effects of each state transition. Most gameplay callbacks are
 * passed on unchanged to that manager. Update advances the room clock and countdown each frame
 * before ticking the manager. In some modes and states the room also unloads asset bundles that
 * the mode does not use.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using lesiam;

public class Room
{
	/// <summary>
	/// Last server snapshot of the room; HandleCustom reads its custom block, so it must be
	/// replaced before HandleCustom runs.
	/// </summary>
	public TRoom troom;

	public long id;
	public string name;
	public int mode;
	/// <summary>
	/// Starts at -1 so that the first state from a RoomStateChanged packet counts as a change,
	/// unless the constructor already copied that same value.
	/// </summary>
	public int state = -1;

	/// <summary>
	/// Any value of zero or more is a running timer; Update sets it to -1 once it drops below zero,
	/// and it then stays idle until a RoomStateChanged packet reloads it.
	/// </summary>
	public float timer = 0f;
	/// <summary>
	/// Holds both players and observers; the dictionary's Add throws on a duplicate id, so it must
	/// be cleared before HandlePlayers fills it again.
	/// </summary>
	private Dictionary<long, TPlayer> players = new Dictionary<long, TPlayer>();
	public TPlayer myTPlayer;
	
	/// <summary>
	/// Grows by dt in Update and is overwritten with the server time on each PlayerPingUpdated
	/// packet.
	/// </summary>
	public float roomTime;

	private ModeManagerBase _modeManager;
	
	public int NowSelectedMap = 1;
	
	public Dictionary<long, TPlayer> playersProp
	{
		get
		{
			return players;
		}
	}
	public ModeManagerBase modeManager
	{
		get
		{
			return _modeManager;	
		}
	}
	
	public bool isStarted
	{
		get
		{
			// True for SELECT_BASE, START and ROUND_END (2 to 4) and for BONUS_TIME (10); WAITING,
			// the queue states and the end states count as not started.
			return ((state >= State.SELECT_BASE && state <= State.ROUND_END) || state == State.BONUS_TIME);
		}
	}
	
	public bool disableRoomChatting
	{
		get
		{
			return Constants.Mode.IsTeamMode(mode) || Constants.Mode.IsPVEMode(mode) || mode == (int) Constants.GameMode.Infection;
		}
	}
	
	public bool disableTeamChatting
	{
		get
		{
			return Constants.Mode.RoomChattingMode(mode);
		}
	}
	
    public bool enableClanChatting
    {
        get
        {
            return Constants.Mode.ClanChattingMode(mode);
        }
    }

	public static class State
	{
		public const int WAITING = 0;
		public const int FINAL_READY = 1;
		public const int SELECT_BASE = 2;
		public const int START = 3;
		public const int ROUND_END = 4;
		public const int GAME_WILL_END = 5;
		public const int GAME_END = 6;
		public const int IN_QUEUE = 7;
		public const int START_SOON = 8;
		public const int WILL_BACK_TO_WAITING = 9;
		public const int BONUS_TIME = 10;
        public const int IN_QUEUE_SOON = 11;
	}

    //커스텀 패킷 방에 뿌려줄 것
    public string customDesc;
    public int customMaxPlayers;
    public int customHumanSight;
    public bool customAllowArrow;
    public int customGameMode;
    public int customGameTime;

    //들어올때 설정
    public int gameLevel = 1;//스테이지 난이도.
    /// <summary>
    /// Default value; nothing in this class changes it.
    /// </summary>
    public int boxSkinUnitID = 1003;//박스 기본스킨.

	/// <summary>
	/// Order matters here: troom must be set before HandleCustom reads it, and the mode manager
	/// exists before any packet or Update call forwards to it.
	/// </summary>
	public Room(TRoom troom)
	{
		id = troom.id;
		name = troom.name;
		mode = troom.mode;

		state = troom.state;
		this.troom = troom;

		InitModeManager(mode);

		HandlePlayers( troom );

		HandleCustom();

        AudioController.PlayMusic("bm_start");

		// Plaza-content and Custom rooms unload their unused bundles at once; other modes wait
		// until the START_SOON state.
		if (Constants.Mode.IsPlazaContentsMode(mode) || mode == (int)Constants.GameMode.Custom)
			UnloadUnnecessaryAssets();
	}
	
	public void StartMode()
	{
		_modeManager.Start();
	}

	/// <summary>
	/// Each frame the room clock advances, the countdown timer moves if it is running, and then the
	/// mode manager ticks with the same dt.
	/// </summary>
	public void Update(float dt)
	{
		roomTime += dt;
		
		if (timer >= 0)
		{
			if (!Constants.Mode.IsTimerIncreaseMode(mode) && state == State.START)
			{
				// Fires only on the frame the timer crosses 6: timer 6.02 and dt 0.05 give 5.97 <
				// 6 with 6.02 >= 6, so the sound plays once and not on later frames.
				if(timer - dt < 6 && timer >= 6)
				{
				    AudioController.Play("countdown10seconds");
				}
			}

			// Timer-increase modes count up only during START; in every other state they count
			// down like other modes.
			if (Constants.Mode.IsTimerIncreaseMode(mode) && state == State.START)
				timer += dt;
			else
				timer -= dt;

			if (timer < 0)
				timer = -1f;
		}

		_modeManager.Update(dt);
	}
	
	public void RefreshGUI()
	{
		_modeManager.RefreshGUI();
	}
	
	public void HandleItemTileTouched(Terrain2D.ItemTile itemTile)
	{
		_modeManager.HandleItemTileTouched(itemTile);
	}
	
	public void HandleUnitTouched( MovableUnit unit )
	{
		_modeManager.HandleUnitTouched( unit );
	}
	
	public void HandleMapObjectTouched(MapData.MapObject mapObject)
	{
		_modeManager.HandleMapObjectTouched(mapObject);	
	}
	
	public void HandleUnitAttacked( MovableUnit attacker, MovableUnit attacked, int skillId )
	{
		_modeManager.HandleUnitAttacked( attacker, attacked, skillId );
	}
	
	public void HandleClickUI( int uiType)
	{
		_modeManager.HandleClickUI(uiType);
	}

	public void HandleShootSkill(int skillID, long targetPlayerId, Vector3 pos, Vector3 dir, bool shootSpecial)
	{
        _modeManager.HandleShootSkill(skillID, targetPlayerId, pos, dir, shootSpecial);
	}		

	public void HandleDialogAction(ResourceDialog dialog, int selection = -1)
	{
		_modeManager.HandleDialogAction(dialog, selection);
	}
	
	public void HandleClientGameEvent(Constants.ClientGameEvent eventID, string[] paramList)
	{
		_modeManager.HandleClientGameEvent(eventID, paramList);
	}
	
	public void HandleUnitUpdated(UnitUpdated p)
	{
		_modeManager.HandleUnitUpdated(p);
	}
	
	public void HandleMakeItemTile(ItemTileRenderer itemTile)
	{
		_modeManager.HandleMakeItemTile(itemTile);
	}

	/// <summary>
	/// Maps each game mode to its manager, with ModeManagerBase as the fallback for modes not
	/// listed. The box-skill check runs after the switch and replaces whatever the switch picked
	/// with ModeManager10. Each call builds a new manager, so any state held by the previous one is
	/// dropped.
	/// </summary>
	private void InitModeManager(int mode)
	{
		switch (mode)
		{
			case (int)Constants.GameMode.League:
			case (int)Constants.GameMode.LeagueTeam:
				_modeManager = new ModeManager2(this);
				break;
			case (int)Constants.GameMode.TheKing:
				_modeManager = new ModeManager6(this);
				break;
			case (int)Constants.GameMode.Survival:
				_modeManager = new ModeManager10(this);
				break;
			case (int)Constants.GameMode.Zombie:
				_modeManager = new ModeManager11(this);
				break;
			case (int)Constants.GameMode.Custom:
			case (int)Constants.GameMode.CustomTeam:
				_modeManager = new ModeManagerCustom(this);
				break;
			case (int)Constants.GameMode.MiniTeam: 
				_modeManager = new ModeManager18(this);
				break;
            case (int)Constants.GameMode.Night:
                _modeManager = new ModeManager19(this);
                break;
			case (int)Constants.GameMode.Village:
			case (int)Constants.GameMode.VillageNight:
				_modeManager = new ModeManager21(this);
				break;
			case (int)Constants.GameMode.TreasureBox:
				_modeManager = new ModeManager22(this);
				break;
            case (int)Constants.GameMode.Gunfight:
                _modeManager = new ModeManager23(this);
                break;
			case (int)Constants.GameMode.KingTeam:
                _modeManager = new ModeManager25(this);
				break;
            case (int)Constants.GameMode.Military:
                _modeManager = new ModeManager26(this);
                break;
            case (int)Constants.GameMode.BodyPart:
                _modeManager = new ModeManager34(this);
                break;
            case (int)Constants.GameMode.Mugham_KingCapture:
                _modeManager = new ModeManager36(this);
                break;
			case (int)Constants.GameMode.Desciple:
				_modeManager = new ModeManager37(this);
				break;
			case (int)Constants.GameMode.Master:
				_modeManager = new ModeManager38(this);
				break;
            case (int)Constants.GameMode.Defense4:
                _modeManager = new ModeManager39(this);
                break;
            case (int)Constants.GameMode.Kindergarten_Class:
                _modeManager = new ModeManager41(this);
                break;
            case (int)Constants.GameMode.Tutorial_Infection:
                _modeManager = new ModeManager_Tutorial_Infection(this);
                break;
            case (int)Constants.GameMode.Tutorial_Game_1:
                _modeManager = new ModeManager_Tutorial_Story(this);
                break;

            default:
                _modeManager = new ModeManagerBase(this);
                break;
		}

		if (Constants.Mode.IsBoxSkillMode(mode))
			_modeManager = new ModeManager10(this);
	}


	/// <summary>
	/// Only socket packets are handled; args[0] is cast with as, so a packet type that is not
	/// listed passes through with no effect.
	/// </summary>
	public void handleEvent(GameEvent e)
	{
		if (e.type == GameEventType.SOCKET_GOT_PACKET)
		{
			Packet p = e.args[0] as Packet; 
			
			switch (p.type)
			{
				case Packet.Type.JoinRoomResult:
                    {
                        JoinRoomResult r = Utility.GetExtensible<JoinRoomResult>(p);
                        // Rebuilds the manager from the joined room's mode; the mode field itself
                        // is updated only by RoomStateChanged.
                        InitModeManager(r.room.mode);
                    }
                	break;
        		case Packet.Type.RoomStateChanged:
					{
                        RoomStateChanged r = Utility.GetExtensible<RoomStateChanged>(p);

						id = r.room.id;
						name = r.room.name;

						// ROOM_MODE_CHANGED is sent before troom, players and state are refreshed,
						// so listeners still see the old snapshot.
						if (mode != r.room.mode)
						{
							mode = r.room.mode;

							HandleModeChanged();
						}

						if (mode == (int) Constants.GameMode.TreasureBox)
							Time.fixedDeltaTime = 0.3f;
						else if (mode == (int) Constants.GameMode.MiniTeam)
							Time.fixedDeltaTime = 0.5f;
						else
							Time.fixedDeltaTime = 0.01f;
	        			
                        troom = r.room;
                        timer = r.room.timer;

						// Cleared first because HandlePlayers uses the dictionary's Add, which
						// throws on an id that is already present.
						players.Clear();
                        HandlePlayers(r.room);

						NowSelectedMap = r.room.selectedMap;

						// Runs after troom, the timer, the players and the map are refreshed, so
						// the effects of the transition and HandleBeginState see the new data.
						HandleStateChanged(r.room.state);

						HandleCustom();

                        //모드매니져와 방 상태 체크
                        modeManager.HandleRoomStateChanged(r.room);
					}
					break;
				case Packet.Type.RoomPlayerUpdated:
					{
						RoomPlayerUpdated r = Utility.GetExtensible<RoomPlayerUpdated>(p);

						myTPlayer = r.player;
						Scene_Game.Get().player.updateLayout(false);
					}
					break;	
				case Packet.Type.PlayerPingUpdated:
					{
						PlayerPingUpdated u = Utility.GetExtensible<PlayerPingUpdated>(p);
						
						// playerID and ping are parallel lists read by the same index; ids with no
						// entry in the room are skipped.
						for (int i = 0; i < u.playerID.Count; ++i)
						{
							TPlayer player = GetTPlayerByID(u.playerID[i]);

							if (player != null)
							{
								player.game.ping = u.ping[i];
							}
						}
						
						roomTime = u.time;
					}
					break;
			    case Packet.Type.FireCustomEvent:
			        {
			            FireCustomEvent e2 = Utility.GetExtensible< FireCustomEvent >(p);
			            if (e2.type == (int)Scene_Game.FireCustomEventType.ROUND_LEVEL_CHANGED)
			            {
					        // The new stage difficulty comes from the first event parameter;
					        // QUICK_SKILLS_UPDATED is sent after it is stored.
					        gameLevel = e2.@params[0];
					        GameManager.Get().dispatchEvent(new GameEvent(GameEventType.QUICK_SKILLS_UPDATED));
			            }
			            if (e2.type == (int)Scene_Game.FireCustomEventType.CIRCLE_MASK_FLICKER)
			            {
			                Scene_Game.Get().circleMask.flicker3();
			            }
			        }
			        break;
			}
		}
	}
	
	/// <summary>
	/// The new state is saved even when it equals the old one, but in that case every effect below
	/// is skipped, including the manager's HandleBeginState and the ROOM_STATE_CHANGED event.
	/// </summary>
	private void HandleStateChanged(int state)
	{
		int oldState = this.state;
		
		this.state = state;

		if (oldState == state)
			return;

		if (state == State.WAITING)
		{	
			AudioController.StopMusic();
			Utility.SetActive (Scene_Game.Get().npcDialog, false);
		}

		else if (state == State.SELECT_BASE)
		{
			Scene_Game.Get().equipOneshotSkill(-1, 1);

			Scene_Game.Get().roundResultPanel.Hide();

			if (Scene_Game.Get().player != null)
				Scene_Game.Get().player.OnExitCameraArea();
		}

		else if (state == State.START)
		{
			if (mode != (int)Constants.GameMode.Military)
				AudioController.Play("bm_start");
		}

		else if (state == State.GAME_WILL_END)
		{
			AudioController.StopMusic();

			if (Scene_Game.Get().room.mode != (int)Constants.GameMode.TreasureBox && Scene_Game.Get().room.mode != (int)Constants.GameMode.Kindergarten_Class)
				AudioController.Play("bm_suddendeath");

			Utility.SetActive(Scene_Game.Get().defense2Mission, false);

			Scene_Game.Get().ShowInjuryUI(false);
		}

		else if (state == State.ROUND_END)
		{
			Scene_Game.Get().ShowInjuryUI(false);
		}

		else if (state == State.BONUS_TIME)
		{
			if (Scene_Game.Get() != null)
			{
				Scene_Game.Get().OnBonustime();

				Scene_Game.Get().roundResultPanel.Hide();
			}
		}

		else if (state == State.GAME_END)
		{
			AudioController.StopMusic();

			// 사이드바를 닫음
			Scene_Game.Get().roundResultPanel.Hide();

			if (mode == (int)Constants.GameMode.Defense4 && Scene_Game.Get().player != null)
				Scene_Game.Get().player.OnExitCameraArea();
		}

        else if (state == State.START_SOON)
        {
            UnloadUnnecessaryAssets();
        }

		else if (state == State.IN_QUEUE)
		{
			// The 60-second matching timer starts only when the room moves from IN_QUEUE_SOON into
			// IN_QUEUE, and not on any other path into IN_QUEUE.
			if (oldState == State.IN_QUEUE_SOON)
				Scene_Game.Get().matchingTimer.Play(60);
		}

		// Whenever the room ends up outside the started states, a respawn touch that is still
		// playing is stopped.
		if (!isStarted && Scene_Game.Get().respawnAooni.isPlaying)
			Scene_Game.Get().respawnAooni.StopTouch();

		_modeManager.HandleBeginState(state);

		GameManager.Get().dispatchEvent(new GameEvent(GameEventType.ROOM_STATE_CHANGED));
	}
	
	public void HandleUnitJoined(MovableUnit unit)
	{
		if (mode == (int) Constants.GameMode.TheKing)
		{
			// In TheKing, units tagged 1000 to 1099 always show a green HP bar.
			if (unit.unitInfo.tag >= 1000 && unit.unitInfo.tag < 1100)
			{
				unit.showHPBarAlways = true;
				unit.hpBar.color = Color.green;
			}
		}
		else if (mode == (int) Constants.GameMode.Infection || mode == (int) Constants.GameMode.InfectionTeam)
		{
			if (unit.unitInfo.enemyTag == 1)
			{
				PlayerUnit p = unit as PlayerUnit;

				if (p != null)
					p.SetHostZombie(true); // 시작시 좀비에게는 방장 왕관 표시
			}
		}
	}
	
	private void HandleModeChanged()
	{
		GameManager.Get().dispatchEvent(new GameEvent(GameEventType.ROOM_MODE_CHANGED));
	}

	/// <summary>
	/// Adds players first and then observers. Whichever entry matches the local player's id becomes
	/// myTPlayer, and if none matches, the previous myTPlayer is kept.
	/// </summary>
	private void HandlePlayers(TRoom room)
	{
		MyPlayer myPlayer = GameManager.Get().myPlayer;

		TPlayer p1 = null;
		TPlayer p2 = null;
		for(int i = 0; i < room.players.Count; i++)
		{
			p1 = room.players[i];
			players.Add(p1.id, p1);

			if(myPlayer.id == p1.id)
			{
				myTPlayer = p1;
			}
		}

		for(int i = 0; i < room.observers.Count; i++)
		{
			p2 = room.observers[i];
			players.Add(p2.id, p2);

			if(myPlayer.id == p2.id)
			{
				myTPlayer = p2;
			}
		}
	}
	
	/// <summary>
	/// When the snapshot has no custom block, the custom fields keep their earlier values.
	/// </summary>
	private void HandleCustom()
	{
		if (troom.custom != null)
		{
            // 커스텀 값 설정
            customGameMode = troom.custom.gameMode;            
            customGameTime = troom.custom.gameTime;
            customAllowArrow = troom.custom.allowArrow;
            customMaxPlayers = troom.custom.maxPlayers;
            customDesc = troom.custom.desc;
            customHumanSight = troom.custom.humanSight;
		}
	}
	
	public TPlayer GetTPlayerByID(long playerID)
	{
		// Returns null for an id that is not in the room.
		return players.ContainsKey(playerID) ? players[playerID] : null;
	}

	/// <summary>
	/// Does nothing when the scene manager reports skip-load. The bundles under lesiam and
	/// commonres are unloaded in every mode except MiniTeam, and even MiniTeam unloads them when it
	/// also counts as a party mode.
	/// </summary>
	private void UnloadUnnecessaryAssets()
	{
		if (AwesomeSceneManager.Get().IsSkipLoad())
			return;

		AssetBundleManager.get().Unload("icon_house.assets", true);

		if (mode != (int)Constants.GameMode.MiniTeam || Constants.Mode.IsPartyMode(mode))
		{
			AssetBundleManager.get().Unload("lesiam.assets", true);
			AssetBundleManager.get().Unload(("commonres".GlobalAssetFullName()).ToLower(), true);
		}
		
		UnloadUnnecessaryMap();
	}

	/// <summary>
	/// Starts from a fixed list of bundles, takes out the one that the current mode still needs,
	/// and unloads the rest. Party modes keep only the party icons; every other mode keeps at most
	/// one bundle through the numeric cases below. A mode that has no case unloads the whole list.
	/// </summary>
	private void UnloadUnnecessaryMap()
	{
		List<string> unloadList = new List<string>();

		unloadList.Add("commonres_38_7");
		unloadList.Add("icon_house");
		unloadList.Add("icon_party");

		unloadList.Add (Mode_Street.StreetMapName());
		
		unloadList.Add("map25");
		
		unloadList.Add("icon_event");
		unloadList.Add("icon_magicmarket");

        unloadList.Add("icon_new_year");

		if (Constants.Mode.IsPartyMode(mode))
		{
			unloadList.Remove("icon_party");
		}
		else
		{
			switch (mode)
			{
				case 1:
				case 3:
				case 15:
				case 31:
				case 33:
					unloadList.Remove("commonres_38_7");
					break;

				case 2:
				case 21:
				case 25:
				case 28:
				case 30:
				case 36:
					unloadList.Remove("icon_house");
					break;

				case 6:
				case 22:
					unloadList.Remove("icon_event");
					break;

				case 11:
					unloadList.Remove("map25");
					break;

				case 12:
				case 13:
					unloadList.Remove("icon_magicmarket");
					break;

				case 18:
					unloadList.Remove("icon_party");
					break;

				case 20:
				case 27:
					unloadList.Remove("icon_new_year");
					break;

				case 39:
					unloadList.Remove (Mode_Street.StreetMapName());
					break;
			}
		}

		
		for (int i = 0; i < unloadList.Count; ++i)
		{
			AssetBundleManager.get().Unload(unloadList[i], true);
		}
		
		unloadList.Clear();
	}
}
