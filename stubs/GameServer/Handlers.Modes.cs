// Stand-in for the game server: the modes' own rules (issue 18), as far as the client waits for them: the ladder's
// queue, the king's switches, the survivors' weapon, the zombies, the gunfight's score, the roles, the prey, the key.
using System;
using System.Collections.Generic;
using lesiam;

public partial class Handlers
{
	private const int REFRESH = 33, TIME_BONUS = 47, CLOSET_EFFECT = 57;

	partial void AddModeRoutes()
	{
		GameRoom.modes[3] = GameRoom.modes[33] = () => new LadderRoom();
		GameRoom.modes[6] = () => new KingRoom();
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
		_routes[Packet.Type.USE_CLOSET_EFFECT] = (c, p) => OnUseClosetEffect(c, p.GetExtensible<UseClosetEffect>().use);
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
	partial void Entered(GameRoom room, Account account)
	{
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
	}

	partial void Hit(GameRoom room, TUnit attacker, TUnit target)
	{
		// A player out of the round has the game scene's controls redrawn (in modes 34 and 37 the player watches on).
		Account outPlayer = room.Member(target.playerID);
		if ((target.state & GameRoom.DEAD) != 0 && outPlayer != null)
			SendTo(outPlayer, Packet.Type.FIRE_CUSTOM_EVENT, new FireCustomEvent { type = REFRESH }, "refresh");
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
