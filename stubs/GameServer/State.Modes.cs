// Stand-in for the game server: the rules of the classic modes that the client waits for, each a GameRoom
// of its own, registered by mode in GameRoom.modes (Handlers.Modes.cs).
using System;
using System.Collections.Generic;
using lesiam;

public partial class Account
{
	// Mode 37: the player holds the secret key, and has got out by the exit.
	public bool hasKey, escaped;
	// Modes 12 and 13: the player's three custom maps (the item tiles built on each).
	public readonly List<TItemTile>[] customMaps = { new List<TItemTile>(), new List<TItemTile>(), new List<TItemTile>() };
	// Mode 39: the story's save (null: none), and the question asked about it (its ID and the ask's type).
	public SingleSave single;
	public int singleAsk, singleAskType;
}

public partial class State
{
	// The story modes' records, for the ranking pages: each co-op story round's team record by its stage, and each
	// cleared single-story run by SINGLE_STORY_RECORDS.
	public const int SINGLE_STORY_RECORDS = 10000;
	public readonly List<StoryRecord> storyRecords = new List<StoryRecord>();
}

public class StoryRecord
{
	public int stage;
	public TDefenseRecord record;
	public List<TPlayer> players;
}

public class SingleSave
{
	// The last run ended by the player's own way back to the waiting room (a load is free), not by the player's fall.
	public bool normalQuit;
	public int trophy;
	// Revive items held (the episode's revive item): a fallen run's retry takes one before it takes gas.
	public int revives;
}

// The kindergarten class (41): in the waiting room each player picks a hero by hitting one of the five hero units (data
// 4101 to 4105) with the command attack; the role comes back in the room's players. The master's skip of the play time
// (custom event 72) ends the round.
public class KindergartenRoom : GameRoom
{
	public const int FIRST_HERO = 4101, HEROES = 5, HERO_SELECT_INFO = 71, PLAYTIME_SKIP = 72, NEUTRAL = 2;
	private readonly List<TUnit> _heroes = new List<TUnit>();

	// The heroes stand in a row right of the players' first place, on its line.
	public override List<TUnit> WaitingUnits()
	{
		if (_heroes.Count == 0)
			for (int i = 0; i < HEROES; i++)
			{
				var hero = new TUnit { id = state.NextUnitID(), type = 1, name = "HERO_" + (i + 1), fieldID = DataFiles.WAITING_FIELD, enemyTag = NEUTRAL, team = NEUTRAL, hp = 100, maxHP = 100, @base = new TUnitBase { dataID = FIRST_HERO + i } };
				hero.position.AddRange(new[] { 160f + 96f * i, 64f });
				hero.direction.AddRange(new[] { 0f, 1f });
				_heroes.Add(hero);
			}
		var all = base.WaitingUnits();
		all.AddRange(_heroes);
		return all;
	}

	// The hero a hit unit stands for (0: none).
	public int Role(long unitID)
	{
		TUnit hero = _heroes.Find(h => h.id == unitID);
		return hero != null ? hero.@base.dataID - FIRST_HERO + 1 : 0;
	}
}

// The co-op story (22): the players pick their roles at the ten role units of the waiting room (data 1101 to 1110) with
// a shot; in a room of four a role is one player's. In the round all play together against the stage's boss, who comes
// in after the start; a fallen player gets up again once the revive is done (custom event 19, then 16); the players win
// by bringing the boss down and lose when all are down.
public class CoopRoom : GameRoom
{
	public const int FIRST_ROLE_UNIT = 1101, ROLES = 10, BOSS = 2201, TRY_RESPAWN = 19, RESPAWN = 16, SKIP = 69, PLAY_ANIMATION = 60, NEUTRAL = 2;
	private readonly List<TUnit> _roleUnits = new List<TUnit>();

	// The master picks a stage's difficulty as the room's map; the client sends round 0 with it.
	public override void Opened()
	{
		troom.modeRounds.Clear();
		troom.modeRounds.Add(0);
	}

	// The role units stand in two rows of five below the players' places.
	public override List<TUnit> WaitingUnits()
	{
		if (_roleUnits.Count == 0)
			for (int i = 0; i < ROLES; i++)
			{
				var unit = new TUnit { id = state.NextUnitID(), type = 1, name = "ROLE_" + (i + 1), fieldID = DataFiles.WAITING_FIELD, enemyTag = NEUTRAL, team = NEUTRAL, hp = 100, maxHP = 100, @base = new TUnitBase { dataID = FIRST_ROLE_UNIT + i } };
				unit.position.AddRange(new[] { 160f + 96f * (i % 5), 64f + 160f * (i / 5) });
				unit.direction.AddRange(new[] { 0f, 1f });
				_roleUnits.Add(unit);
			}
		var all = base.WaitingUnits();
		all.AddRange(_roleUnits);
		return all;
	}

	// The role a hit unit stands for (0: none), if the player may take it: in a room of four, one that no other has.
	public int Role(Account account, long unitID)
	{
		TUnit unit = _roleUnits.Find(u => u.id == unitID);
		int role = unit != null ? unit.@base.dataID - FIRST_ROLE_UNIT + 1 : 0;
		bool taken = troom.maxPlayers == 4 && troom.players.Exists(p => p.id != account.player.id && p.game.role == role);
		return taken ? 0 : role;
	}

	// All the players are humans.
	public override TUnit MakeUnit(Account account, int index)
	{
		TUnit unit = base.MakeUnit(account, index);
		unit.enemyTag = unit.team = HUMAN;
		TPlayerOf(account).game.team = HUMAN;
		return unit;
	}

	public TUnit Boss()
	{
		return MapUnit(BOSS, 0, ONI, 448f, 224f);
	}

	public override int Winner(bool timeUp)
	{
		if (mapUnits.Exists(u => u.@base.dataID == BOSS && (u.state & DEAD) != 0))
			return HUMAN;
		if (units.Count > 0 && new List<TUnit>(units.Values).TrueForAll(u => (u.state & DEAD) != 0))
			return ONI;
		return timeUp ? ONI : -1;
	}

	// The players' record: the stage reached and the boss's damage as the score.
	public override void Rank(int winner)
	{
		base.Rank(winner);
		TUnit boss = mapUnits.Find(u => u.@base.dataID == BOSS);
		troom.defenseRecords.Clear();
		troom.defenseRecords.Add(new TDefenseRecord { rank = winner == HUMAN ? 1 : -1, members = string.Join(", ", troom.players.ConvertAll(p => p.@public.name)), round = troom.round, score = boss != null ? boss.maxHP - boss.hp : 0 });
		recordPlayers.Clear();
		recordPlayers.AddRange(troom.players.ConvertAll(p => p.id));
		state.storyRecords.Add(new StoryRecord { stage = troom.selectedMap, record = troom.defenseRecords[0], players = new List<TPlayer>(troom.players) });
	}
}

// Single story (39): one player's own room. A new start makes a save; a run ends when the player falls (the save stays,
// and loading it costs gas), goes back to the waiting room (a load is free) or clears the stage at the end of its time.
public class SingleRoom : GameRoom
{
	public const int EPISODE = 1, NEED_GAS = 10, MAX_TROPHY = 3, TO_WAITING_ROOM = 65, RETRY = 0, QUIT = 1, REVIVE_ITEM = 3901;
	private DateTime _start;

	public TSingleModeInfo Info(Account account)
	{
		SingleSave save = account.single;
		var info = new TSingleModeInfo { episode = EPISODE, hasSaveData = save != null, normalQuit = save != null && save.normalQuit, needGasAmount = NEED_GAS, trophy = save != null ? save.trophy : 0,
			maxTrophy = MAX_TROPHY, startMap = troom.selectedMap, waitingField = DataFiles.WAITING_FIELD };
		if (save != null && save.revives > 0)
			info.inventory.Add(new TSingleItem { itemID = REVIVE_ITEM, amount = save.revives });
		return info;
	}

	public override int Winner(bool timeUp)
	{
		if (units.Count > 0 && new List<TUnit>(units.Values).TrueForAll(u => (u.state & DEAD) != 0))
			return ONI;
		return timeUp ? HUMAN : -1;
	}

	public override void Started()
	{
		base.Started();
		_start = DateTime.Now;
	}

	// A cleared run is the player's record: how long it took.
	public override void Rank(int winner)
	{
		base.Rank(winner);
		if (winner == HUMAN)
			state.storyRecords.Add(new StoryRecord { stage = State.SINGLE_STORY_RECORDS, record = new TDefenseRecord { time = (float)(DateTime.Now - _start).TotalSeconds }, players = new List<TPlayer>(troom.players) });
	}
}

// A custom room: built in mode 12 (its master puts item tiles on one of the master's three custom maps, on the map size
// picked, with the room's own settings), then published by name as a mode-13 room whose rounds are played on that map
// by the custom settings (play time; sight and arrows are the client's); after a round the others vote for the map.
public class CustomRoom : GameRoom
{
	public const int BUILD = 12, PUBLISHED = 13;
	public int slot;
	public readonly List<TItemTile> tiles = new List<TItemTile>();
	public readonly Dictionary<long, bool> votes = new Dictionary<long, bool>();

	public override void Opened()
	{
		troom.custom = new TRoomCustom { desc = string.Empty, maxPlayers = troom.maxPlayers, humanSight = 0, allowArrow = true, gameMode = 0, gameTime = 2 };
	}

	// The builder builds on the room's map while it waits.
	public override int field
	{
		get { return troom.mode == BUILD ? troom.selectedMap : base.field; }
	}

	public override float PlayTime()
	{
		return troom.custom.gameTime * 60f;
	}

	public override List<TItemTile> Tiles()
	{
		return new List<TItemTile>(tiles);
	}

	// The master's custom map of the slot (0 to 2) is the room's.
	public void Select(Account master, int index)
	{
		slot = index;
		tiles.Clear();
		tiles.AddRange(master.customMaps[slot]);
	}

	// A tile put on a cell replaces the one there, on the room's map and the master's custom map alike.
	public void Put(Account master, TItemTile tile)
	{
		foreach (List<TItemTile> list in new[] { tiles, master.customMaps[slot] })
		{
			list.RemoveAll(t => t.x == tile.x && t.y == tile.y);
			list.Add(tile);
		}
	}
}

// The ladder (3, 33): the room queues until the mode's least players are in, then the round starts on its own; each
// player's ladder score (winners +10, the others -5) is kept with the player and shown in the result.
public class LadderRoom : GameRoom
{
	public const int WIN = 10, LOSS = -5;

	public override bool startsItself
	{
		get { return true; }
	}

	public override void Opened()
	{
		troom.state = IN_QUEUE_SOON;
	}

	public override void Rank(int winner)
	{
		base.Rank(winner);
		foreach (TPlayer player in troom.players)
		{
			Account account = Member(player.id);
			player.gameResult.ladderScore = player.game.team == winner ? WIN : LOSS;
			TLadder ladder = account.player.@public.ladder ?? (account.player.@public.ladder = new TLadder());
			ladder.currentLadderScore = Math.Max(0, ladder.currentLadderScore + player.gameResult.ladderScore);
		}
	}
}

// The plaza (18): the players meet on the plaza's map; no round is played there.
public class PlazaRoom : GameRoom
{
	public override int field
	{
		get { return DataFiles.PlayMaps(troom.mode)[0]; }
	}

	public override List<TItemTile> Tiles()
	{
		return new List<TItemTile>();
	}
}

// The king (6): five switches (units tagged 1000 to 1004) that the humans keep; the oni wins by breaking them all (or
// by catching every human), the humans by holding out. The result is the team's record.
public class KingRoom : GameRoom
{
	public const int SWITCHES = 5, SWITCH_TAG = 1000, SWITCH_UNIT = 4;
	private DateTime _start;

	public override void Started()
	{
		base.Started();
		_start = DateTime.Now;
		for (int i = 0; i < SWITCHES; i++)
			MapUnit(SWITCH_UNIT, SWITCH_TAG + i, HUMAN, 64f + 96f * i, 256f);
	}

	public override int Winner(bool timeUp)
	{
		if (mapUnits.TrueForAll(u => (u.state & DEAD) != 0))
			return ONI;
		return base.Winner(timeUp);
	}

	// The humans' record: their names, the round reached and how long the switches held.
	public override void Rank(int winner)
	{
		base.Rank(winner);
		List<TPlayer> humans = troom.players.FindAll(p => p.game.team == HUMAN);
		troom.defenseRecords.Clear();
		troom.defenseRecords.Add(new TDefenseRecord { rank = winner == HUMAN ? 1 : -1, members = string.Join(", ", humans.ConvertAll(p => p.@public.name)), round = troom.round, time = (float)(DateTime.Now - _start).TotalSeconds, score = mapUnits.FindAll(u => (u.state & DEAD) == 0).Count });
		recordPlayers.Clear();
		recordPlayers.AddRange(humans.ConvertAll(p => p.id));
	}
}

// The master (38): the humans' side is the master, whom no hit reaches; the oni's side are the pets. Each round begins
// with its units standing still a moment (state 2), when the pets see their mission.
public class MasterRoom : GameRoom
{
	public const float READY_SECONDS = 3;

	public override float ReadyTime()
	{
		return READY_SECONDS;
	}

	public override bool Hit(TUnit attacker, TUnit target, int skillID)
	{
		return target.enemyTag != HUMAN && base.Hit(attacker, target, skillID);
	}
}

// Survival (10): the humans hold a one-shot weapon from the round's start.
public class SurvivalRoom : GameRoom
{
	public const int ONE_SHOT_SKILL = 300;
}

// Zombie (11): the round starts on its own; a human caught turns zombie (the oni's side) and plays on.
public class ZombieRoom : GameRoom
{
	public override bool startsItself
	{
		get { return true; }
	}

	public override bool Hit(TUnit attacker, TUnit target, int skillID)
	{
		if (!base.Hit(attacker, target, skillID))
			return false;
		if ((target.state & DEAD) != 0 && target.enemyTag == HUMAN)
		{
			target.state &= ~DEAD;
			target.enemyTag = target.team = ONI;
			target.hp = target.maxHP;
			troom.players.Find(p => p.id == target.playerID).game.team = ONI;
		}
		return true;
	}
}

// Gunfight (23): two teams of snowmen, red (0) and blue (1), each with its flag unit that grows with the team's score
// (10 a hit); at the end of time the higher score wins.
public class GunfightRoom : GameRoom
{
	public const int RED_FLAG = 1200, BLUE_FLAG = 1201, HIT_SCORE = 10;
	// UnitState.UNIT_STATE_SNOWMAN
	public const int SNOWMAN = 16384;

	public override TUnit MakeUnit(Account account, int index)
	{
		TUnit unit = base.MakeUnit(account, index);
		if (playing)
		{
			unit.enemyTag = unit.team = index % 2;
			unit.state |= SNOWMAN;
			TPlayerOf(account).game.team = unit.team;
		}
		return unit;
	}

	public override void Started()
	{
		base.Started();
		troom.scores.Clear();
		troom.scores.AddRange(new[] { 0, 0 });
		MapUnit(RED_FLAG, 0, HUMAN, 32f, 320f);
		MapUnit(BLUE_FLAG, 0, ONI, 576f, 320f);
	}

	public override bool Hit(TUnit attacker, TUnit target, int skillID)
	{
		if (attacker == null || target.type != 1 || !base.Hit(attacker, target, skillID))
			return false;
		troom.scores[attacker.team] += HIT_SCORE;
		return true;
	}

	public override int Winner(bool timeUp)
	{
		int winner = base.Winner(false);
		if (winner >= 0 || !timeUp)
			return winner;
		return troom.scores[1] > troom.scores[0] ? ONI : HUMAN;
	}

	// The scores are the hits counted in the round.
	public override void Rank(int winner)
	{
		var scores = new List<int>(troom.scores);
		base.Rank(winner);
		troom.scores.Clear();
		troom.scores.AddRange(scores);
	}
}

// The king's team (25): each player plays a role (1 to 10, in the order they came in), which gives the role's skills.
public class KingTeamRoom : GameRoom
{
	public const int ROLES = 10;

	public override void Started()
	{
		base.Started();
		for (int i = 0; i < troom.players.Count; i++)
			troom.players[i].game.role = 1 + i % ROLES;
	}
}

// The prey and the hunter (36): at the round's start the oni learns which human is the prey (custom event 43).
public class PreyRoom : GameRoom
{
	public const int PREY_EVENT = 43;

	public long prey, predator;

	public override void Started()
	{
		base.Started();
		prey = predator = 0;
		foreach (KeyValuePair<Account, TUnit> unit in units)
			if (unit.Value.enemyTag == HUMAN && prey == 0)
				prey = unit.Key.player.id;
			else if (unit.Value.enemyTag == ONI)
				predator = unit.Key.player.id;
	}
}

// The disciple's escape (37): the humans look for the secret key (its tile on the map) and get out by the exit tile,
// which lets only a key holder through; the humans win once one is out. Custom event 50 tells each side its state.
public class EscapeRoom : GameRoom
{
	public const int ESCAPE_EVENT = 50, KEY_TILE = 6410, EXIT_TILE = 6411;
	// Escape event's first parameter: the side; the second, for a human: looking for the key, or on the way out.
	public const int FIND_KEY = 3, FIND_EXIT = 2;

	public override void Started()
	{
		base.Started();
		foreach (Account player in players)
			player.hasKey = player.escaped = false;
	}

	// The key on cell (2,4), the exit two cells further down.
	public override List<TItemTile> Tiles()
	{
		return new List<TItemTile>
		{
			new TItemTile { x = 2, y = 4, tileID = KEY_TILE, scaleX = -1, scaleY = -1 },
			new TItemTile { x = 2, y = 6, tileID = EXIT_TILE, scaleX = -1, scaleY = -1 }
		};
	}

	public override int Winner(bool timeUp)
	{
		if (players.Exists(p => p.escaped))
			return HUMAN;
		return base.Winner(timeUp);
	}

	// What the player's escape panel shows: a human, the key or the exit; an oni, the humans left of all.
	public List<int> EscapeState(Account account)
	{
		if (units[account].enemyTag == HUMAN)
			return new List<int> { HUMAN, account.hasKey ? FIND_EXIT : FIND_KEY };
		int humans = 0, left = 0;
		foreach (TUnit unit in units.Values)
			if (unit.enemyTag == HUMAN)
			{
				humans++;
				left += (unit.state & DEAD) == 0 ? 1 : 0;
			}
		return new List<int> { ONI, left, humans };
	}
}
