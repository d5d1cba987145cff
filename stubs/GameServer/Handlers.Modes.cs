// Stand-in for the game server: the modes' own rules, as far as the client waits for them: the ladder's
// queue, the king's switches, the survivors' weapon, the zombies, the gunfight's score, the roles, the prey, the key.
using System;
using System.Collections.Generic;
using System.Linq;
using lesiam;

public partial class Handlers
{
	private const int REFRESH = 33, TIME_BONUS = 47, CLOSET_EFFECT = 57;

	partial void AddModeRoutes()
	{
		GameRoom.modes[3] = GameRoom.modes[33] = () => new LadderRoom();
		GameRoom.modes[6] = () => new KingRoom();
		GameRoom.modes[38] = () => new MasterRoom();
		GameRoom.modes[10] = () => new SurvivalRoom();
		GameRoom.modes[11] = () => new ZombieRoom();
		GameRoom.modes[23] = () => new GunfightRoom();
		GameRoom.modes[25] = () => new KingTeamRoom();
		GameRoom.modes[36] = () => new PreyRoom();
		GameRoom.modes[37] = () => new EscapeRoom();
		GameRoom.modes[18] = () => new PlazaRoom();
		// The operator's time bonus: a room's clock gets the seconds, and its players see the stamp.
		_commands["timebonus"] = words =>
		{
			GameRoom room = _state.FindRoom(long.Parse(words[1]));
			int seconds = int.Parse(words[2]);
			room.troom.timer += seconds;
			var e = new FireCustomEvent { type = TIME_BONUS };
			e.@params.AddRange(new[] { seconds, seconds });
			Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, e, "time bonus " + seconds + " s");
		};
		GameRoom.modes[CustomRoom.BUILD] = GameRoom.modes[CustomRoom.PUBLISHED] = () => new CustomRoom();
		_routes[Packet.Type.ADMIN_SET_CUSTOM_SETTING] = (c, p) => OnCustomSetting(c, p.GetExtensible<SetCustomSetting>());
		_routes[Packet.Type.SELECT_CUSTOM_MAP] = (c, p) => OnSelectCustomMap(c, p.GetExtensible<SelectCustomMap>().value);
		_routes[Packet.Type.SET_CUSTOM_MAP_MODIFICATION] = (c, p) => OnCustomMapSize(c, p.GetExtensible<IncreaseCustomMapSize>().increase);
		_routes[Packet.Type.PUT_ITEM_TILE] = (c, p) => OnPutItemTile(c, p.GetExtensible<PutItemTile>());
		_routes[Packet.Type.CLEAR_ITEM_TILES] = (c, p) => OnClearItemTiles(c);
		_routes[Packet.Type.CMD_VOTE_CUSTOM_MAP] = (c, p) => OnVoteCustomMap(c, p.GetExtensible<VoteCustomMap>().value);
		// A build room's start publishes it by the name given; a story's starts a new run or loads the save.
		Action<Connection, Packet> start = _routes[Packet.Type.START_GAME];
		_routes[Packet.Type.START_GAME] = (c, p) =>
		{
			var custom = RoomOf(c) as CustomRoom;
			if (custom != null && custom.troom.mode == CustomRoom.BUILD)
				Publish(c, custom, p.GetExtensible<StartGame>().roomName);
			else if (RoomOf(c) is SingleRoom)
				StartSingle(c, (SingleRoom)RoomOf(c), p.GetExtensible<StartGame>().isSingleStart);
			else
				start(c, p);
		};
		// The story's waiting room shows the difficulty of the map the master picked: its clients redraw.
		Action<Connection, Packet> setting = _routes[Packet.Type.SET_GAME_SETTING];
		_routes[Packet.Type.SET_GAME_SETTING] = (c, p) =>
		{
			setting(c, p);
			if (RoomOf(c) is CoopRoom)
				Broadcast(RoomOf(c), Packet.Type.FIRE_CUSTOM_EVENT, new FireCustomEvent { type = REFRESH }, "refresh");
		};
		GameRoom.modes[39] = () => new SingleRoom();
		_routes[Packet.Type.GIVE_ASK] = (c, p) => OnGiveAsk(c, p.GetExtensible<GiveAsk>().askType);
		// The answer to a story's question acts on its save; any answer is kept as before.
		Action<Connection, Packet> answer = _routes[ANSWER_QUESTION];
		_routes[ANSWER_QUESTION] = (c, p) =>
		{
			AnswerQuestion a = p.GetExtensible<AnswerQuestion>();
			answer(c, p);
			if (c.account != null && a.askID == c.account.singleAsk && RoomOf(c) is SingleRoom)
				AnsweredSingle(c, (SingleRoom)RoomOf(c), a.answerButton == 1);
		};
		Action<Connection, Packet> customEvent = _routes[Packet.Type.FIRE_CUSTOM_EVENT];
		_routes[Packet.Type.FIRE_CUSTOM_EVENT] = (c, p) =>
		{
			int type = p.GetExtensible<FireCustomEvent>().type;
			GameRoom room = RoomOf(c);
			if (room is SingleRoom && type == SingleRoom.TO_WAITING_ROOM)
			{
				c.Log("<- 184 FireCustomEvent type=" + type);
				ToWaitingRoom((SingleRoom)room, c.account);
			}
			else if (room is CoopRoom && (type == CoopRoom.RESPAWN || type == CoopRoom.SKIP))
			{
				FireCustomEvent e = p.GetExtensible<FireCustomEvent>();
				c.Log("<- 184 FireCustomEvent type=" + type + " params=" + string.Join(",", e.@params));
				if (type == CoopRoom.RESPAWN && e.@params.Count > 0)
					Respawn(room, UnitByID(room, e.@params[0]));
				else if (type == CoopRoom.SKIP)
				{
					// The skip ends the room's cut-scene for everyone (an animation of no ID ends the one playing).
					var end = new FireCustomEvent { type = CoopRoom.PLAY_ANIMATION };
					end.@params.Add(0);
					Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, end, "cut-scene skipped");
				}
			}
			else if (room is KindergartenRoom && (type == KindergartenRoom.HERO_SELECT_INFO || type == KindergartenRoom.PLAYTIME_SKIP))
			{
				c.Log("<- 184 FireCustomEvent type=" + type);
				// The heroes picked go to the asking player; the master's skip ends the round's play time.
				if (type == KindergartenRoom.HERO_SELECT_INFO)
					SendTo(c.account, Packet.Type.RoomStateChanged, new RoomStateChanged { room = room.troom }, "roles=" + string.Join(",", room.troom.players.ConvertAll(pl => pl.game.role)));
				else if (IsMaster(c, room) && room.troom.state == GameRoom.START)
					EndRound(room, GameRoom.HUMAN);
			}
			else
				customEvent(c, p);
		};
		GameRoom.modes[41] = () => new KindergartenRoom();
		GameRoom.modes[22] = () => new CoopRoom();
		// In the kindergarten's waiting room a command attack on a hero picks it.
		Action<Connection, Packet> skillAttacked = _routes[Packet.Type.SkillAttacked];
		_routes[Packet.Type.SkillAttacked] = (c, p) =>
		{
			GameRoom room = RoomOf(c);
			SkillAttacked attack = p.GetExtensible<SkillAttacked>();
			int role = room == null || room.troom.state != GameRoom.WAITING || attack.unitIDs.Count == 0 ? 0
				: room is KindergartenRoom ? ((KindergartenRoom)room).Role(attack.unitIDs[0])
				: room is CoopRoom ? ((CoopRoom)room).Role(c.account, attack.unitIDs[0]) : 0;
			if (role == 0)
			{
				skillAttacked(c, p);
				return;
			}
			c.Log("<- 134 SkillAttacked skill=" + attack.skillID + " role=" + role);
			room.TPlayerOf(c.account).game.role = role;
			SendRoomState(room);
		};
		// A monster's hit on the player's unit (the client's own AI): no attacker.
		_routes[Packet.Type.UnitAttacked] = (c, p) =>
		{
			UnitAttacked hit = p.GetExtensible<UnitAttacked>();
			c.Log("<- 119 UnitAttacked attacker=" + hit.attackerID + " skill=" + hit.skillID);
			if (UnitOf(c) != null && hit.attackerID == -1)
				Attack(c.account.room, null, UnitOf(c), hit.skillID);
		};
		_routes[Packet.Type.USE_CLOSET_EFFECT] = (c, p) => OnUseClosetEffect(c, p.GetExtensible<UseClosetEffect>().use);
	}

	// The master of a custom room (in the build room, or waiting) sets its settings: the room's size follows.
	private CustomRoom MasterCustomRoom(Connection c)
	{
		var custom = RoomOf(c) as CustomRoom;
		return custom != null && IsMaster(c, custom) && !custom.playing ? custom : null;
	}

	private void OnCustomSetting(Connection c, SetCustomSetting setting)
	{
		c.Log("<- 273 SetCustomSetting desc=" + setting.customDesc + " players=" + setting.customMaxPlayer + " sight=" + setting.customHumanSight + " arrow=" + setting.customAllowArrow
			+ " mode=" + setting.customGameMode + " minutes=" + setting.customGameTime);
		CustomRoom room = MasterCustomRoom(c);
		if (room == null)
			return;
		room.troom.custom = new TRoomCustom { desc = setting.customDesc, maxPlayers = setting.customMaxPlayer, humanSight = setting.customHumanSight, allowArrow = setting.customAllowArrow, gameMode = setting.customGameMode, gameTime = setting.customGameTime };
		room.troom.maxPlayers = Math.Max(room.players.Count, setting.customMaxPlayer);
		SendRoomState(room);
	}

	// One of the master's three custom maps: the room's field is sent again with its tiles.
	private void OnSelectCustomMap(Connection c, int index)
	{
		c.Log("<- 272 SelectCustomMap value=" + index);
		CustomRoom room = MasterCustomRoom(c);
		if (room == null || index < 0 || index >= c.account.customMaps.Length)
			return;
		room.Select(c.account, index);
		foreach (Account member in room.members)
			SendWelcome(room, member);
	}

	// The map's size: the next bigger (or smaller) of the mode's maps.
	private void OnCustomMapSize(Connection c, bool increase)
	{
		c.Log("<- 274 IncreaseCustomMapSize increase=" + increase);
		CustomRoom room = MasterCustomRoom(c);
		if (room == null)
			return;
		int index = room.troom.modeMaps.IndexOf(room.troom.selectedMap) + (increase ? 1 : -1);
		if (index < 0 || index >= room.troom.modeMaps.Count)
			return;
		room.troom.selectedMap = room.troom.modeMaps[index];
		SendRoomState(room);
		foreach (Account member in room.members)
			SendWelcome(room, member);
	}

	private void OnPutItemTile(Connection c, PutItemTile put)
	{
		c.Log("<- 224 PutItemTile tile=" + put.tileID + " at " + put.x + "," + put.y);
		CustomRoom room = MasterCustomRoom(c);
		if (room == null)
			return;
		var tile = new TItemTile { x = put.x, y = put.y, tileID = put.tileID, scaleX = -1, scaleY = -1 };
		room.Put(c.account, tile);
		SendToOthers(c.account, Packet.Type.PUT_ITEM_TILE, new PutItemTile { x = tile.x, y = tile.y, tileID = tile.tileID, scaleX = -1, scaleY = -1 }, "tile=" + tile.tileID + " at " + tile.x + "," + tile.y);
	}

	// The master's reset empties the map; the others get the field again.
	private void OnClearItemTiles(Connection c)
	{
		c.Log("<- 226 ClearItemTiles");
		CustomRoom room = MasterCustomRoom(c);
		if (room == null)
			return;
		room.tiles.Clear();
		c.account.customMaps[room.slot].Clear();
		foreach (Account member in room.members)
			if (member != c.account)
				SendWelcome(room, member);
	}

	// The build room goes public as a mode-13 room by the name given, on the map built.
	private void Publish(Connection c, CustomRoom room, string name)
	{
		c.Log("<- 148 StartGame roomName=" + name);
		if (!IsMaster(c, room) || string.IsNullOrEmpty(name))
			return;
		room.troom.mode = CustomRoom.PUBLISHED;
		room.troom.name = name;
		room.troom.creatorID = c.account.player.id;
		SendRoomState(room);
		foreach (Account member in room.members)
			SendWelcome(room, member);
	}

	// After a round of a published room, each player but its creator says whether the map was good, once.
	private void OnVoteCustomMap(Connection c, bool good)
	{
		c.Log("<- 281 VoteCustomMap value=" + good);
		var room = RoomOf(c) as CustomRoom;
		if (room == null || room.troom.creatorID == c.account.player.id || room.votes.ContainsKey(c.account.player.id))
			return;
		room.votes[c.account.player.id] = good;
		c.Log("room " + room.troom.id + " likes=" + room.votes.Values.Count(v => v));
	}

	private void SendSingleInfo(SingleRoom room, Account account)
	{
		TSingleModeInfo info = room.Info(account);
		SendTo(account, Packet.Type.SEND_SINGLE_MODE_INFO, new SendSingleModeInfo { singleModeInfo = info }, "save=" + info.hasSaveData + " normalQuit=" + info.normalQuit);
	}

	// A new run makes a new save; a load starts the saved run only after the player's own way back (else it is a retry).
	private void StartSingle(Connection c, SingleRoom room, bool newRun)
	{
		c.Log("<- 148 StartGame isSingleStart=" + newRun);
		if (room.troom.state != GameRoom.WAITING || !newRun && (c.account.single == null || !c.account.single.normalQuit))
			return;
		if (newRun)
			c.account.single = new SingleSave();
		c.account.single.normalQuit = false;
		BeginGame(room);
	}

	// Retry (0) a fallen run, for gas, or quit (1) the save: the server asks the player first (320).
	private void OnGiveAsk(Connection c, int type)
	{
		c.Log("<- 291 GiveAsk askType=" + type);
		var room = RoomOf(c) as SingleRoom;
		if (room == null || c.account.single == null)
			return;
		string question = type == SingleRoom.QUIT ? "Quit the story? Its save is lost."
			: c.account.single.revives > 0 ? "Retry with a revive item?"
			: c.account.player.@private.cashMoney < SingleRoom.NEED_GAS ? "Not enough gas to retry."
			: "Retry for " + SingleRoom.NEED_GAS + " gas?";
		c.account.singleAsk = _state.questions.Count + 1;
		c.account.singleAskType = type;
		_state.questions[c.account.singleAsk] = question;
		c.Send(ASK_QUESTION, new AskQuestion { askID = c.account.singleAsk, message = question }, "askID=" + c.account.singleAsk + " " + question, false);
	}

	private void AnsweredSingle(Connection c, SingleRoom room, bool yes)
	{
		Account account = c.account;
		account.singleAsk = 0;
		if (!yes || account.single == null || room.troom.state != GameRoom.WAITING)
			return;
		if (account.singleAskType == SingleRoom.QUIT)
			account.single = null;
		else if (account.single.revives > 0)
		{
			account.single.revives--;
			BeginGame(room);
			return;
		}
		else if (account.player.@private.cashMoney >= SingleRoom.NEED_GAS)
		{
			account.player.@private.cashMoney -= SingleRoom.NEED_GAS;
			SendTo(account, PLAYER_UPDATED, new PlayerUpdated { player = account.player }, "gas=" + account.player.@private.cashMoney);
			BeginGame(room);
			return;
		}
		SendSingleInfo(room, account);
	}

	// The player's own way back to the waiting room (custom event 65) ends the run with the save kept for a free load.
	private void ToWaitingRoom(SingleRoom room, Account account)
	{
		if (!room.playing || account.single == null)
			return;
		account.single.normalQuit = true;
		room.troom.state = GameRoom.WAITING;
		room.next = DateTime.MaxValue;
		room.units.Clear();
		room.units[account] = room.MakeUnit(account, 0);
		SendRoomState(room);
		SendWelcome(room, account);
		SendSingleInfo(room, account);
	}

	partial void Waiting(GameRoom room)
	{
		if (room is SingleRoom)
			foreach (Account player in room.players)
				SendSingleInfo((SingleRoom)room, player);
	}

	// The closet is open (1) or closed (0): the others see its effect on the player's unit.
	private void OnUseClosetEffect(Connection c, int use)
	{
		c.Log("<- 296 UseClosetEffect use=" + use);
		TUnit unit = UnitOf(c);
		if (unit == null)
			return;
		var e = new FireCustomEvent { type = CLOSET_EFFECT };
		e.@params.AddRange(new[] { (int)unit.id, use });
		Broadcast(c.account.room, Packet.Type.FIRE_CUSTOM_EVENT, e, "closet effect unit=" + unit.id + " use=" + use);
	}

	// In a room the player's unit shows a pet summoned or sent back, a ride got on or off, a closet worn.
	private void UnitChanged(Account account)
	{
		TUnit unit;
		if (account.room == null || !account.room.units.TryGetValue(account, out unit))
			return;
		account.room.Outfit(account, unit);
		Broadcast(account.room, Packet.Type.UNIT_UPDATED, new UnitUpdated { unit = unit }, "unit=" + unit.id + " skin=" + unit.@base.dataID
			+ " pet=" + (unit.pet != null ? unit.pet.unitID : 0) + " ride=" + (unit.ride != null ? unit.ride.unitID : 0));
	}

	// The player's pet, fed (its closeness) or showing an emotion, as the room sees it.
	private void PetChanged(Account account, TPet pet, int action)
	{
		TUnit unit;
		if (account.room == null || !account.room.units.TryGetValue(account, out unit))
			return;
		// The room knows the pet by its master's unit.
		var shown = new TPet { petId = pet.petId, unitID = pet.unitID, name = pet.name, state = pet.state, closenessLevel = pet.closenessLevel, master = unit.id };
		Broadcast(account.room, Packet.Type.PET_UPDATED, new PetUpdated { pet = shown, action = action }, "pet=" + pet.unitID + " closeness=" + pet.closenessLevel + " action=" + action);
	}

	// In a room that starts itself, a player who comes in may make the round start; a ladder room queues from then on.
	// A story's player gets the save.
	partial void Entered(GameRoom room, Account account)
	{
		if (room is SingleRoom)
			SendSingleInfo((SingleRoom)room, account);
		if (!room.startsItself || room.playing)
			return;
		if (room.troom.state == GameRoom.IN_QUEUE_SOON)
		{
			room.troom.state = GameRoom.IN_QUEUE;
			SendRoomState(room);
		}
		room.next = DateTime.Now;
	}

	partial void RoundStarted(GameRoom room)
	{
		if (room is SurvivalRoom)
		{
			foreach (KeyValuePair<Account, TUnit> unit in room.units)
				if (unit.Value.enemyTag == GameRoom.HUMAN)
					SendTo(unit.Key, Packet.Type.EQUIP_ONESHOT_SKILL, new EquipOneShotSkill { slot = 1, skillID = SurvivalRoom.ONE_SHOT_SKILL, count = 1 }, "skill=" + SurvivalRoom.ONE_SHOT_SKILL);
		}
		else if (room is PreyRoom)
		{
			var prey = (PreyRoom)room;
			var e = new FireCustomEvent { type = PreyRoom.PREY_EVENT };
			e.@params.AddRange(new[] { (int)prey.predator, (int)prey.prey });
			Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, e, "predator=" + prey.predator + " prey=" + prey.prey);
		}
		else if (room is EscapeRoom)
			foreach (Account player in room.players)
				SendEscapeState((EscapeRoom)room, player);
		else if (room is CoopRoom)
		{
			TUnit boss = ((CoopRoom)room).Boss();
			Broadcast(room, Packet.Type.UNIT_JOINED, new UnitJoined { unit = boss }, "boss=" + boss.id + " hp=" + boss.hp);
		}
	}

	// A fallen player of the co-op story gets up with full life.
	private void Respawn(GameRoom room, TUnit unit)
	{
		if (unit == null || (unit.state & GameRoom.DEAD) == 0 || room.troom.state != GameRoom.START)
			return;
		unit.state &= ~GameRoom.DEAD;
		unit.hp = unit.maxHP;
		var e = new FireCustomEvent { type = CoopRoom.RESPAWN };
		e.@params.Add((int)unit.id);
		Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, e, "respawn unit=" + unit.id);
		Broadcast(room, Packet.Type.UNIT_UPDATED, new UnitUpdated { unit = unit }, "unit=" + unit.id + " hp=" + unit.hp);
		SendSummary(room);
	}

	partial void Hit(GameRoom room, TUnit attacker, TUnit target)
	{
		// A player out of the round has the game scene's controls redrawn (in modes 34 and 37 the player watches on); in
		// the co-op story the fallen player tries to get up.
		Account outPlayer = room.Member(target.playerID);
		if ((target.state & GameRoom.DEAD) != 0 && outPlayer != null)
		{
			SendTo(outPlayer, Packet.Type.FIRE_CUSTOM_EVENT, new FireCustomEvent { type = REFRESH }, "refresh");
			if (room is CoopRoom)
			{
				var e = new FireCustomEvent { type = CoopRoom.TRY_RESPAWN };
				e.@params.Add((int)target.id);
				Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, e, "try respawn unit=" + target.id);
			}
		}
		// The gunfight's scores, and the escape's humans left, change with a hit.
		if (room is GunfightRoom)
			SendRoomState(room);
		else if (room is EscapeRoom)
			foreach (Account player in room.players)
				if (room.units[player].enemyTag == GameRoom.ONI)
					SendEscapeState((EscapeRoom)room, player);
	}

	// Mode 37: a human on the key's tile takes the key; with it, on the exit's tile, gets out (the humans win).
	partial void Touched(GameRoom room, Account account, EventTouched touch)
	{
		var escape = room as EscapeRoom;
		if (escape == null || room.troom.state != GameRoom.START || room.units[account].enemyTag != GameRoom.HUMAN)
			return;
		if (touch.name == "itemtile_" + EscapeRoom.KEY_TILE && !account.hasKey)
		{
			account.hasKey = true;
			SendEscapeState(escape, account);
		}
		else if (touch.name == "itemtile_" + EscapeRoom.EXIT_TILE && account.hasKey)
		{
			account.escaped = true;
			EndRound(room, room.Winner(false));
		}
	}

	private void SendEscapeState(EscapeRoom room, Account player)
	{
		var e = new FireCustomEvent { type = EscapeRoom.ESCAPE_EVENT };
		e.@params.AddRange(room.EscapeState(player));
		SendTo(player, Packet.Type.FIRE_CUSTOM_EVENT, e, "escape " + string.Join(",", e.@params));
	}
}
