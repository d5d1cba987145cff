// Stand-in for the game server: rooms, the waiting room and a round. A join by mode finds or makes a waiting
// room; in a round each move, attack, skill and touch is passed on to the room as the events the client waits for.
using System;
using System.Collections.Generic;
using System.Threading;
using lesiam;
using ProtoBuf;

public partial class Handlers
{
	private const Packet.Type SELF_ATTACKED = Packet.Type.SelfAttacked, CHANGE_PLAYER_MODE = (Packet.Type)252, CHANGE_ALLOW_OBSERVATION = (Packet.Type)263,
		ROOM_ALERT = (Packet.Type)160, PLAYER_UPDATED = Packet.Type.PlayerUpdated, FOLLOW_FRIEND_RESULT = (Packet.Type)203, SEND_INVITE_ROOM_RESULT = (Packet.Type)210;
	private const int GAME_SCENE = 4, KICK = 178, KICK_VOTE = 15, CREDITS = 41, PLAY_ANIMATION = 60, DIALOG_CLOSED = 0;
	// The result stays on screen this long before the room waits again; between rounds the room waits this long too.
	private const double RESULT_SECONDS = 5;
	private Timer _clock;

	partial void AddRoomRoutes()
	{
		_routes[Packet.Type.JOIN_ROOM] = (c, p) => OnJoinRoom(c, p.GetExtensible<JoinRoom>());
		_routes[Packet.Type.START_GAME] = (c, p) => OnStartGame(c);
		_routes[Packet.Type.UnitMove] = (c, p) => OnMove(c, p.GetExtensible<UnitMove>().unit);
		_routes[Packet.Type.SkillAttacked] = (c, p) => OnSkillAttacked(c, p.GetExtensible<SkillAttacked>());
		_routes[SELF_ATTACKED] = (c, p) => OnSelfAttacked(c, p.GetExtensible<SelfAttacked>());
		_routes[Packet.Type.ShotSkill] = (c, p) => OnShotSkill(c, p.GetExtensible<ShotSkill>());
		_routes[Packet.Type.EventTouched] = (c, p) => OnEventTouched(c, p.GetExtensible<EventTouched>());
		_routes[Packet.Type.LEAVE_GAME_READY] = (c, p) => OnLeave(c, "288 LeaveGameReady");
		_routes[Packet.Type.MSG_LEAVE_ROOM] = (c, p) => OnLeave(c, "147 LeaveRoom");
		_routes[Packet.Type.SET_GAME_SETTING] = (c, p) => OnSetGameSetting(c, p.GetExtensible<SetGameSetting>());
		_routes[Packet.Type.MAKE_PUBLIC] = (c, p) => OnMasterSetting(c, "284 MakePublic", room => room.secret = null);
		_routes[Packet.Type.FIRE_CUSTOM_EVENT] = (c, p) => OnCustomEvent(c, p.GetExtensible<FireCustomEvent>());
		_routes[CHANGE_PLAYER_MODE] = (c, p) => OnChangePlayerMode(c, p.GetExtensible<ChangePlayerMode>().mode);
		_routes[CHANGE_ALLOW_OBSERVATION] = (c, p) =>
		{
			bool allow = p.GetExtensible<ChangeAllowObservation>().allow;
			OnMasterSetting(c, "263 ChangeAllowObservation allow=" + allow, room => room.allowObservation = allow);
		};
		_routes[Packet.Type.FOLLOW_FRIEND] = (c, p) => OnFollowFriend(c, p.GetExtensible<FollowFriend>().playerID);
		_routes[Packet.Type.SEND_ROOM_INVITATION] = (c, p) => OnInvite(c, p.GetExtensible<SendInviteRoom>().playerID);
		_routes[Packet.Type.SpecialActionRequest] = (c, p) => OnSpecialAction(c, p.GetExtensible<SpecialActionRequest>().actionItemID);
		_routes[Packet.Type.DIALOG_ANSWER] = (c, p) => OnDialogAnswer(c, p.GetExtensible<DialogAnswer>());
		_routes[Packet.Type.WEAPON_UPGRADE] = (c, p) => OnWeaponUpgrade(c);
		_commands["playtime"] = words =>
		{
			_state.playTime = float.Parse(words[1]);
			Console.WriteLine("rounds last " + (_state.playTime > 0 ? _state.playTime + " s" : "the mode's PlayTime"));
		};
		_commands["secret"] = words =>
		{
			GameRoom room = _state.FindRoom(long.Parse(words[1]));
			if (room == null)
			{
				Console.WriteLine("no room " + words[1]);
				return;
			}
			room.troom.secret = words.Length > 2 ? words[2] : null;
			Console.WriteLine("room " + room.troom.id + (room.troom.secret != null ? " takes the password " + room.troom.secret : " is open"));
			SendRoomState(room);
			SendRefresh(room);
		};
		_commands["rooms"] = words =>
		{
			foreach (GameRoom room in _state.gameRooms)
				Console.WriteLine("room " + room.troom.id + " mode=" + room.troom.mode + " state=" + room.troom.state + " master=" + room.troom.masterPlayerID
					+ " players=" + room.players.Count + " observers=" + room.observers.Count + " map=" + room.troom.selectedMap + (room.troom.secret != null ? " secret" : ""));
		};
		// Two players (by name) made friends both ways, and an item (a special action) put in a player's hands for a day.
		_commands["friends"] = words =>
		{
			Account one = _state.FindByName(words[1]), other = _state.FindByName(words[2]);
			one.friends.Add(other.player.id);
			other.friends.Add(one.player.id);
			Console.WriteLine(words[1] + " and " + words[2] + " are friends");
		};
		_commands["give"] = words =>
		{
			Account account = _state.FindByName(words[1]);
			account.player.@private.items.Add(new TItem { dataID = int.Parse(words[2]), count = 1, untilAt = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() });
			SendTo(account, PLAYER_UPDATED, new PlayerUpdated { player = account.player }, words[1] + " holds item " + words[2]);
		};
		// What only the server starts: the ending credits, or a cut-scene (Animation.xml), in a room.
		_commands["credits"] = words => RoomEvent(long.Parse(words[1]), CREDITS, 0);
		_commands["cutscene"] = words => RoomEvent(long.Parse(words[1]), PLAY_ANIMATION, int.Parse(words[2]));
		_clock = new Timer(state => { lock (_state) Tick(); }, null, 200, 200);
	}

	private void EnterGameScene(Connection c, int scene)
	{
		// The game scene is up: the room's field is sent to the player, and the player's unit to the others.
		GameRoom room = RoomOf(c);
		if (scene != GAME_SCENE || room == null)
			return;
		if (room.players.Contains(c.account))
		{
			TUnit unit = room.MakeUnit(c.account, room.players.IndexOf(c.account));
			room.units[c.account] = unit;
			foreach (Account other in room.members)
				if (other != c.account)
					SendTo(other, Packet.Type.UNIT_JOINED, new UnitJoined { unit = unit }, "unit=" + unit.id);
		}
		SendWelcome(room, c.account);
		Entered(room, c.account);
	}

	// The modes' own rules (Handlers.Modes.cs): a player in the game scene, a round begun, a hit counted, a touch.
	partial void Entered(GameRoom room, Account account);
	partial void RoundStarted(GameRoom room);
	partial void Hit(GameRoom room, TUnit attacker, TUnit target);
	partial void Touched(GameRoom room, Account account, EventTouched touch);
	partial void Waiting(GameRoom room);

	// A player whose last link closed leaves the room.
	partial void LoggedOut(Account account)
	{
		if (account.room != null)
			Leave(account);
	}

	private void OnJoinRoom(Connection c, JoinRoom request)
	{
		c.Log("<- 161 JoinRoom roomID=" + request.roomID + " mode=" + request.mode + " byInvite=" + request.byInvite + (request.secret != null ? " secret=" + request.secret : ""));
		if (c.account == null)
			return;
		GameRoom room = request.roomID > 0 ? _state.FindRoom(request.roomID) : _state.RoomOfMode(request.mode, c.account);
		string refused = null;
		if (room == null)
			refused = "The room is gone.";
		else if (!string.IsNullOrEmpty(room.troom.secret) && room.troom.secret != request.secret && !(request.byInvite && room.invited.Contains(c.account.player.id)))
			refused = "Wrong password.";
		else if (room.players.Count >= room.troom.maxPlayers)
			refused = "The room is full.";
		if (refused != null)
		{
			c.Send(Packet.Type.JoinRoomResult, new JoinRoomResult { status = -1, message = refused }, "status=-1 " + refused, false);
			return;
		}
		if (c.account.room != null)
			Leave(c.account);
		room.Add(c.account, false);
		c.Send(Packet.Type.JoinRoomResult, new JoinRoomResult { status = 0, room = room.troom }, "status=0 room=" + room.troom.id + " mode=" + room.troom.mode + " master=" + room.troom.masterPlayerID, false);
		SendRoomState(room, c.account);
		SendRefresh(room, c.account);
	}

	// The master's map and rounds, from the room's own lists (-1: a map at random).
	private void OnSetGameSetting(Connection c, SetGameSetting setting)
	{
		c.Log("<- 268 SetGameSetting round=" + setting.round + " map=" + setting.map);
		GameRoom room = RoomOf(c);
		if (room == null)
			return;
		string refused = room.troom.masterPlayerID != c.account.player.id ? "Only the master changes the settings."
			: room.troom.state != GameRoom.WAITING ? "The round has started."
			: !room.troom.modeRounds.Contains(setting.round) || (setting.map != -1 && !room.troom.modeMaps.Contains(setting.map)) ? "No such setting." : null;
		if (refused == null)
		{
			room.troom.maxRound = setting.round;
			room.troom.selectedMap = setting.map;
		}
		c.Send(Packet.Type.SET_GAME_SETTING_RESULT, new SetGameSettingResult { status = refused == null ? 0 : -1, message = refused }, refused ?? "status=0", false);
		if (refused == null)
			SendRoomState(room);
	}

	// A setting only the master changes: the room's password dropped, observers let in or not.
	private void OnMasterSetting(Connection c, string request, Action<TRoom> change)
	{
		c.Log("<- " + request);
		GameRoom room = RoomOf(c);
		if (!IsMaster(c, room))
			return;
		change(room.troom);
		SendRoomState(room);
	}

	// The master's kick puts the player out; anyone else's starts a vote of the other players, which puts the player out
	// once more than half of them (and at least two) say yes. Other events go to the room's rules.
	private void OnCustomEvent(Connection c, FireCustomEvent e)
	{
		c.Log("<- 184 FireCustomEvent type=" + e.type + " params=" + string.Join(",", e.@params) + (e.eventIndex.Count > 0 ? " " + e.eventType + " " + string.Join(",", e.eventIndex) : ""));
		GameRoom room = RoomOf(c);
		if (room == null)
			return;
		if (e.type == KICK && e.@params.Count > 0)
		{
			Account target = room.Member(e.@params[0]);
			if (target == null || target == c.account)
				return;
			if (room.troom.masterPlayerID == c.account.player.id)
			{
				Kick(room, target);
				return;
			}
			room.voteTarget = target.player.id;
			room.votes.Clear();
			room.votes[c.account.player.id] = true;
			var vote = new KickPlayerVoteStart { playerID = target.player.id, message = "Put " + target.player.@public.name + " out of the room?" };
			foreach (Account member in room.players)
				if (member != c.account && member != target)
					SendTo(member, Packet.Type.KICK_PLAYER_VOTE_START, vote, "target=" + vote.playerID);
		}
		else if (e.type == KICK_VOTE && e.@params.Count > 0 && room.voteTarget != 0)
		{
			// The answer comes inverted: 0 is yes.
			room.votes[c.account.player.id] = e.@params[0] == 0;
			int yes = 0;
			foreach (bool v in room.votes.Values)
				yes += v ? 1 : 0;
			Account target = room.Member(room.voteTarget);
			if (target != null && yes >= 2 && yes * 2 > room.players.Count - 1)
			{
				room.voteTarget = 0;
				Kick(room, target);
			}
		}
		else
			room.CustomEvent(c.account, e);
	}

	// In the waiting room a player turns observer (2), when the room allows it and the player is not its master, or
	// player again (1) while there is a place; an observer watches the round without a unit.
	private void OnChangePlayerMode(Connection c, int mode)
	{
		c.Log("<- 252 ChangePlayerMode mode=" + mode);
		GameRoom room = RoomOf(c);
		if (room == null || room.troom.state != GameRoom.WAITING)
			return;
		bool observe = mode == 2;
		string refused = observe && !room.players.Contains(c.account) || !observe && !room.observers.Contains(c.account) ? "" 
			: observe && !room.troom.allowObservation ? "This room allows no observers."
			: observe && room.troom.masterPlayerID == c.account.player.id ? "The master plays."
			: !observe && room.players.Count >= room.troom.maxPlayers ? "The room is full." : null;
		if (refused != null)
		{
			if (refused.Length > 0)
				c.Send(Packet.Type.SHOW_CENTER_LABEL, new ShowCenterLabel { text = refused }, refused, false);
			return;
		}
		TUnit unit;
		if (room.units.TryGetValue(c.account, out unit))
			SendToOthers(c.account, Packet.Type.UNIT_LEFT, new UnitLeft { unit = unit }, "unit=" + unit.id);
		room.Remove(c.account);
		room.Add(c.account, observe);
		SendRoomState(room);
		SendRefresh(room);
		SceneChanged(c, GAME_SCENE);
	}

	// The room a friend (or a member of one's clan) is in: the player follows them there.
	private void OnFollowFriend(Connection c, long playerID)
	{
		c.Log("<- 202 FollowFriend playerID=" + playerID);
		Account friend = _state.FindByPlayerID(playerID);
		if (c.account == null)
			return;
		string refused = friend == null || !(c.account.friends.Contains(playerID) || friend.player.@public.clanID != 0 && friend.player.@public.clanID == c.account.player.@public.clanID) ? "You can follow only your friends."
			: friend.room == null ? friend.player.@public.name + " is not in a room." : null;
		var result = refused != null ? new FollowFriendResult { status = -1, message = refused }
			: new FollowFriendResult { roomID = friend.room.troom.id, mode = friend.room.troom.mode, hasSecret = !string.IsNullOrEmpty(friend.room.troom.secret) };
		c.Send(FOLLOW_FRIEND_RESULT, result, refused ?? "room=" + result.roomID, false);
	}

	// A player in a room invites a friend who is on: the friend gets an alert to follow (type 3: this server, the room)
	// and may come in without the room's password.
	private void OnInvite(Connection c, long playerID)
	{
		c.Log("<- 209 SendInviteRoom playerID=" + playerID);
		Account friend = _state.FindByPlayerID(playerID);
		if (c.account == null)
			return;
		string refused = c.account.room == null ? "You are not in a room."
			: friend == null || !c.account.friends.Contains(playerID) ? "You can invite only your friends."
			: ConnectionOf(friend) == null ? friend.player.@public.name + " is not on." : null;
		if (refused == null)
		{
			GameRoom room = c.account.room;
			room.invited.Add(playerID);
			var alert = new Alert { type = 3, text = c.account.player.@public.name + " invites you to the room " + room.troom.name + ".", param1 = 1, param2 = room.troom.id };
			SendTo(friend, ROOM_ALERT, alert, alert.text);
		}
		c.Send(SEND_INVITE_ROOM_RESULT, new SendInviteRoomResult { status = refused == null ? 0 : -1, message = refused ?? "The invitation is sent." }, refused ?? "status=0", false);
	}

	// A special action the player holds is played on the player's unit, for everyone in the room.
	private void OnSpecialAction(Connection c, int itemID)
	{
		c.Log("<- 207 SpecialActionRequest item=" + itemID);
		TUnit unit = UnitOf(c);
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (unit != null && c.account.player.@private.items.Exists(i => i.dataID == itemID && i.count > 0 && i.untilAt > now))
			Broadcast(c.account.room, Packet.Type.SPECIAL_ACTION, new SpecialAction { unitID = unit.id, actionItemID = itemID }, "unit=" + unit.id + " item=" + itemID);
	}

	private void SendDialog(Connection c, int id)
	{
		List<int> next;
		Dialog dialog = DataFiles.Dialog(id, out next);
		dialog.targetID = DataFiles.NPC_UNIT;
		c.account.dialog = id;
		c.Send(Packet.Type.DIALOG, dialog, "dialog=" + id + " type=" + dialog.type, false);
	}

	// The answer (a selection, or -1: the text was read) leads to the next dialog, or closes it.
	private void OnDialogAnswer(Connection c, DialogAnswer answer)
	{
		c.Log("<- 229 DialogAnswer answer=" + answer.answer + " selection=" + answer.selection);
		if (c.account == null || c.account.dialog == 0)
			return;
		List<int> next;
		DataFiles.Dialog(c.account.dialog, out next);
		int to = answer.selection >= 0 && answer.selection < next.Count - 1 ? next[answer.selection] : next[next.Count - 1];
		if (to > 0)
			SendDialog(c, to);
		else
		{
			c.account.dialog = 0;
			c.Send(Packet.Type.DIALOG, new Dialog { type = DIALOG_CLOSED }, "closed", false);
		}
	}

	// Talking to the NPC, the player raises the weapon a level, up to the highest (then the result is -1); that ends the talk.
	private void OnWeaponUpgrade(Connection c)
	{
		c.Log("<- 292 WeaponUpgrade");
		if (c.account == null || c.account.dialog == 0)
			return;
		int result = c.account.weaponLevel < DataFiles.MAX_WEAPON_LEVEL ? ++c.account.weaponLevel : -1;
		c.Send(Packet.Type.WEAPON_UPGRADE_RESULT, new WeaponUpgradeResult { result = result }, "result=" + result, false);
		// The upgrade ends the talk.
		c.account.dialog = 0;
		c.Send(Packet.Type.DIALOG, new Dialog { type = DIALOG_CLOSED }, "closed", false);
	}

	private void RoomEvent(long roomID, int type, int param)
	{
		GameRoom room = _state.FindRoom(roomID);
		var e = new FireCustomEvent { type = type };
		e.@params.Add(param);
		Broadcast(room, Packet.Type.FIRE_CUSTOM_EVENT, e, "type=" + type + " param=" + param);
	}

	private void Kick(GameRoom room, Account target)
	{
		SendTo(target, Packet.Type.PLAYER_KICKED, new KickedByRoom(), "player=" + target.player.id);
		Leave(target);
	}

	private void OnStartGame(Connection c)
	{
		GameRoom room = RoomOf(c);
		c.Log("<- 148 StartGame");
		if (!IsMaster(c, room) || room.troom.state != GameRoom.WAITING)
			return;
		if (room.players.Count < DataFiles.MinPlayers(room.troom.mode))
		{
			c.Send(Packet.Type.SHOW_CENTER_LABEL, new ShowCenterLabel { text = "At least " + DataFiles.MinPlayers(room.troom.mode) + " players start a round." }, "too few players", false);
			return;
		}
		BeginGame(room);
	}

	private void BeginGame(GameRoom room)
	{
		room.troom.round = 0;
		// The role picked in the waiting room stays.
		foreach (TPlayer player in room.troom.players)
			player.game = new TPlayerGame { role = player.game.role };
		StartRound(room);
	}

	// Each player gets a unit on the round's map and the field; the clock runs from the mode's play time.
	private void StartRound(GameRoom room)
	{
		room.troom.round++;
		room.troom.winnerTeam = -1;
		room.troom.state = room.ReadyTime() > 0 ? GameRoom.SELECT_BASE : GameRoom.START;
		room.troom.timer = _state.playTime > 0 ? _state.playTime : room.PlayTime();
		room.next = DateTime.Now.AddSeconds(room.ReadyTime() > 0 ? room.ReadyTime() : room.troom.timer);
		room.units.Clear();
		for (int i = 0; i < room.players.Count; i++)
			room.units[room.players[i]] = room.MakeUnit(room.players[i], i);
		room.Started();
		SendRoomState(room);
		foreach (Account member in room.members)
			SendWelcome(room, member);
		SendSummary(room);
		RoundStarted(room);
	}

	private void SendWelcome(GameRoom room, Account account)
	{
		bool observer = !room.units.ContainsKey(account);
		var welcome = new WelcomeField { field = new TField { dataID = room.field, name = "MAP_NAME_" + room.field }, level = 1, observation = observer };
		// An observer is a unit out of sight.
		welcome.me = observer ? new TUnit { id = -account.player.id, type = 1, playerID = account.player.id, state = 2, @base = new TUnitBase { dataID = 1 } } : room.units[account];
		if (observer)
		{
			welcome.me.position.AddRange(new[] { 0f, 0f });
			welcome.me.direction.AddRange(new[] { 0f, 1f });
		}
		foreach (TUnit unit in room.units.Values)
			if (unit != welcome.me)
				welcome.units.Add(unit);
		if (room.field == DataFiles.WAITING_FIELD)
			welcome.units.AddRange(room.WaitingUnits());
		else
			welcome.units.AddRange(room.mapUnits);
		SendTo(account, Packet.Type.WELCOME, welcome, "field=" + room.field + " me=" + welcome.me.id + " units=" + welcome.units.Count + " observation=" + observer);
		if (room.field != DataFiles.WAITING_FIELD)
		{
			var tiles = new PutMultiItemTiles();
			tiles.itemTiles.AddRange(room.Tiles());
			SendTo(account, Packet.Type.PUT_MULTI_ITEM_TILES, tiles, "tiles=" + tiles.itemTiles.Count);
		}
	}

	private void OnMove(Connection c, TUnit move)
	{
		TUnit unit = UnitOf(c);
		if (unit == null || move == null || move.position.Count < 2)
			return;
		unit.position.Clear();
		unit.position.AddRange(move.position);
		unit.direction.Clear();
		unit.direction.AddRange(move.direction);
		unit.state = (unit.state & GameRoom.DEAD) | move.state;
		var moved = new TUnit { id = unit.id, fieldID = move.fieldID, state = unit.state, moveSpeed = move.moveSpeed, speed = unit.speed };
		moved.position.AddRange(move.position);
		moved.direction.AddRange(move.direction);
		c.Log("<- 108 UnitMove unit=" + unit.id + " at " + move.position[0] + "," + move.position[1]);
		SendToOthers(c.account, Packet.Type.UNIT_MOVE, new UnitMove { unit = moved }, "unit=" + unit.id);
		// Stepping onto the waiting room's NPC starts its dialog.
		GameRoom room = c.account.room;
		if (room.field == DataFiles.WAITING_FIELD && c.account.dialog == 0 && (int)move.position[0] / 32 == (int)room.npc.position[0] / 32 && (int)move.position[1] / 32 == (int)room.npc.position[1] / 32)
			SendDialog(c, DataFiles.NPC_DIALOG);
	}

	private void OnSkillAttacked(Connection c, SkillAttacked attack)
	{
		c.Log("<- 134 SkillAttacked skill=" + attack.skillID + " units=" + string.Join(",", attack.unitIDs));
		TUnit attacker = UnitOf(c);
		if (attacker == null)
			return;
		foreach (long id in attack.unitIDs)
			Attack(c.account.room, attacker, UnitByID(c.account.room, id), attack.skillID);
	}

	private void OnSelfAttacked(Connection c, SelfAttacked attack)
	{
		c.Log("<- 135 SelfAttacked attacker=" + attack.AttackerID + " skill=" + attack.skillID);
		TUnit target = UnitOf(c);
		// A hit of the player's own doing (a barrel bumped into) has no attacker.
		if (target != null)
			Attack(c.account.room, attack.AttackerID == target.id ? null : UnitByID(c.account.room, attack.AttackerID), target, attack.skillID);
	}

	// The skill table's damage comes off the target's life; everyone sees the hit, and the round ends once a side is out.
	private void Attack(GameRoom room, TUnit attacker, TUnit target, int skillID)
	{
		if (target == null || room.troom.state != GameRoom.START || !room.Hit(attacker, target, skillID))
			return;
		var attacked = new UnitAttacked { attackerID = attacker != null ? attacker.id : -1, attackedID = target.id, skillID = skillID };
		Broadcast(room, Packet.Type.UNIT_ATTACKED, attacked, "attacked=" + target.id + " skill=" + skillID);
		Broadcast(room, Packet.Type.SHOW_DAMAGE, new ShowDamage { unitID = target.id, value = DataFiles.SkillDamage(skillID) }, "unit=" + target.id + " damage=" + DataFiles.SkillDamage(skillID));
		Broadcast(room, Packet.Type.UNIT_UPDATED, new UnitUpdated { unit = target }, "unit=" + target.id + " hp=" + target.hp + ((target.state & GameRoom.DEAD) != 0 ? " out" : ""));
		Hit(room, attacker, target);
		SendSummary(room);
		if (room.Winner(false) >= 0)
			EndRound(room, room.Winner(false));
	}

	private void OnShotSkill(Connection c, ShotSkill shot)
	{
		c.Log("<- 139 ShotSkill skill=" + shot.skillID);
		TUnit unit = UnitOf(c);
		if (unit == null)
			return;
		shot.unitID = unit.id;
		SendToOthers(c.account, Packet.Type.SHOT_SKILL, shot, "unit=" + unit.id + " skill=" + shot.skillID);
	}

	// A touched item tile or map object: every client applies an item tile's touch at that place (a map object's is the
	// toucher's own).
	private void OnEventTouched(Connection c, EventTouched touch)
	{
		c.Log("<- 221 EventTouched " + touch.name + " at " + string.Join(",", touch.position));
		if (UnitOf(c) == null)
			return;
		if (touch.name.StartsWith("itemtile_"))
			Broadcast(c.account.room, Packet.Type.EVENT_TOUCHED, touch, touch.name);
		Touched(c.account.room, c.account, touch);
	}

	private void OnLeave(Connection c, string request)
	{
		c.Log("<- " + request);
		if (c.account == null || c.account.room == null)
			return;
		// The one who leaves sees the others' units go too (a ladder player stays on the result).
		foreach (KeyValuePair<Account, TUnit> other in c.account.room.units)
			if (other.Key != c.account)
				SendTo(c.account, Packet.Type.UNIT_LEFT, new UnitLeft { unit = other.Value }, "unit=" + other.Value.id);
		Leave(c.account);
	}

	private void Leave(Account account)
	{
		GameRoom room = account.room;
		TUnit unit;
		bool hadUnit = room.units.TryGetValue(account, out unit);
		room.Remove(account);
		if (room.members.Count == 0)
		{
			_state.RemoveRoom(room);
			return;
		}
		if (hadUnit)
			Broadcast(room, Packet.Type.UNIT_LEFT, new UnitLeft { unit = unit }, "unit=" + unit.id);
		SendRoomState(room);
		SendRefresh(room);
		if (room.troom.state == GameRoom.START && room.Winner(false) >= 0)
			EndRound(room, room.Winner(false));
	}

	// The round is over: the summary goes out with the room, then after a while the next round or the waiting room.
	private void EndRound(GameRoom room, int winner)
	{
		room.troom.winnerTeam = winner;
		room.troom.timer = 0;
		bool last = room.troom.round >= room.troom.maxRound;
		if (last)
			room.Rank(winner);
		room.troom.state = last ? GameRoom.GAME_END : GameRoom.ROUND_END;
		room.next = DateTime.Now.AddSeconds(RESULT_SECONDS);
		SendRoomState(room);
	}

	private void Tick()
	{
		foreach (GameRoom room in _state.gameRooms.ToArray())
		{
			if (DateTime.Now < room.next)
				continue;
			room.next = DateTime.MaxValue;
			if (room.startsItself && !room.playing && room.troom.state != GameRoom.GAME_END)
			{
				if (room.players.Count >= DataFiles.MinPlayers(room.troom.mode))
					BeginGame(room);
			}
			else if (room.troom.state == GameRoom.SELECT_BASE)
			{
				room.troom.state = GameRoom.START;
				room.next = DateTime.Now.AddSeconds(room.troom.timer);
				SendRoomState(room);
			}
			else if (room.troom.state == GameRoom.START)
				EndRound(room, room.Winner(true));
			else if (room.troom.state == GameRoom.ROUND_END)
				StartRound(room);
			else if (room.troom.state == GameRoom.GAME_END)
			{
				room.troom.state = GameRoom.WAITING;
				if (room.startsItself)
					room.next = DateTime.Now.AddSeconds(RESULT_SECONDS);
				Waiting(room);
				room.units.Clear();
				for (int i = 0; i < room.players.Count; i++)
					room.units[room.players[i]] = room.MakeUnit(room.players[i], i);
				SendRoomState(room);
				foreach (Account member in room.members)
					SendWelcome(room, member);
			}
		}
	}

	private void SendSummary(GameRoom room)
	{
		string summary = room.Summary();
		Broadcast(room, Packet.Type.ROOM_SUMMARY_CHANGED, new RoomSummaryChanged { summary = summary }, summary);
	}

	// The room as it is now, to its members (but the one named, who has it already).
	private void SendRoomState(GameRoom room, Account except = null)
	{
		foreach (Account member in room.members)
			if (member != except)
			{
				foreach (TDefenseRecord record in room.troom.defenseRecords)
					record.mine = room.recordPlayers.Contains(member.player.id);
				SendTo(member, Packet.Type.RoomStateChanged, new RoomStateChanged { room = room.troom }, "room=" + room.troom.id + " state=" + room.troom.state + " players=" + room.players.Count + " observers=" + room.observers.Count
					+ (room.troom.defenseRecords.Count > 0 ? " mine=" + room.troom.defenseRecords[0].mine : ""));
			}
		// The game scene redraws the king's buttons and the plaza's count of players on the redraw event only (its new
		// field leaves mode 6 out, and a room's update redraws nothing).
		if (room is KingRoom || room is PlazaRoom)
			SendRefresh(room, except);
	}

	// The room's clients draw its rows, count and buttons again (custom event 33): a state update in the same state
	// changes only what the room keeps.
	private void SendRefresh(GameRoom room, Account except = null)
	{
		foreach (Account member in room.members)
			if (member != except)
				SendTo(member, Packet.Type.FIRE_CUSTOM_EVENT, new FireCustomEvent { type = REFRESH }, "refresh");
	}

	private static GameRoom RoomOf(Connection c)
	{
		return c.account != null ? c.account.room : null;
	}

	private static bool IsMaster(Connection c, GameRoom room)
	{
		return room != null && room.troom.masterPlayerID == c.account.player.id;
	}

	private TUnit UnitOf(Connection c)
	{
		TUnit unit;
		return c.account != null && c.account.room != null && c.account.room.units.TryGetValue(c.account, out unit) ? unit : null;
	}

	private static TUnit UnitByID(GameRoom room, long id)
	{
		foreach (TUnit unit in room.units.Values)
			if (unit.id == id)
				return unit;
		return room.mapUnits.Find(u => u.id == id);
	}

	private void SendTo(Account account, Packet.Type type, IExtensible body, string text)
	{
		Connection c = ConnectionOf(account);
		if (c != null)
			c.Send(type, body, text, false);
	}

	private void SendToOthers(Account account, Packet.Type type, IExtensible body, string text)
	{
		foreach (Account member in account.room.members)
			if (member != account)
				SendTo(member, type, body, text);
	}

	private void Broadcast(GameRoom room, Packet.Type type, IExtensible body, string text)
	{
		foreach (Account member in room.members)
			SendTo(member, type, body, text);
	}
}
