// Stand-in for the game server: its rooms (players, observers, master, map, rounds, secret, state) and, in a round,
// each player's unit; the game data it plays by is read from the game's own Resources/Data/Xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using lesiam;

public partial class Account
{
	// The room this player is in, or null; the NPC dialog the player is in (0: none); the weapon's level.
	public GameRoom room;
	public int dialog;
	public int weaponLevel;
}

public partial class State
{
	public readonly List<GameRoom> gameRooms = new List<GameRoom>();
	// Seconds a round lasts when above 0 (the operator's "playtime" line); otherwise the mode's PlayTime.
	public float playTime;
	private long _nextRoomID = 1;
	private long _nextUnitID = 1000;

	public GameRoom FindRoom(long id)
	{
		return gameRooms.Find(r => r.troom.id == id);
	}

	// A waiting room of the mode with a free place and no password, or a new one with this player as its master.
	public GameRoom RoomOfMode(int mode, Account master)
	{
		GameRoom room = gameRooms.Find(r => r.troom.mode == mode && (r.troom.state == GameRoom.WAITING || r.troom.state == GameRoom.IN_QUEUE) && string.IsNullOrEmpty(r.troom.secret) && r.players.Count < r.troom.maxPlayers);
		return room ?? MakeRoom(mode, master.player.@public.name);
	}

	public GameRoom MakeRoom(int mode, string name)
	{
		Func<GameRoom> make;
		GameRoom room = GameRoom.modes.TryGetValue(mode, out make) ? make() : new GameRoom();
		room.state = this;
		room.troom = new TRoom { id = _nextRoomID++, name = name, mode = mode, maxPlayers = DataFiles.MaxPlayers(mode), round = 0, maxRound = 1, allowObservation = true, enableItemTile = true };
		room.troom.modeMaps.AddRange(DataFiles.PlayMaps(mode));
		room.troom.modeRounds.AddRange(new[] { 1, 2, 3 });
		room.troom.scores.AddRange(new[] { 0, 0 });
		room.troom.selectedMap = room.troom.modeMaps[0];
		room.npc = new TUnit { id = NextUnitID(), type = 2, name = "DIALOG_NPC_2", fieldID = DataFiles.WAITING_FIELD, hp = 100, maxHP = 100, @base = new TUnitBase { dataID = DataFiles.NPC_UNIT } };
		room.npc.position.AddRange(new[] { 256f, 128f });
		room.npc.direction.AddRange(new[] { 0f, 1f });
		gameRooms.Add(room);
		rooms.Add(room.troom);
		room.Opened();
		return room;
	}

	public void RemoveRoom(GameRoom room)
	{
		gameRooms.Remove(room);
		rooms.Remove(room.troom);
	}

	public long NextUnitID()
	{
		return _nextUnitID++;
	}
}

// One room: the TRoom the clients see, who is in it, and the round's units. The round's rules are the virtual members:
// a mode with rules of its own subclasses this and registers itself in modes.
public class GameRoom
{
	public const int WAITING = 0, SELECT_BASE = 2, ROUND_END = 4, START = 3, GAME_END = 6, IN_QUEUE = 7, IN_QUEUE_SOON = 11;
	public const int HUMAN = 0, ONI = 1;
	// TUnit.state bit of a unit that is out of the round (UnitState.UNIT_STATE_DEAD).
	public const int DEAD = 4;

	public static readonly Dictionary<int, Func<GameRoom>> modes = new Dictionary<int, Func<GameRoom>>();

	public State state;
	public TRoom troom;
	public readonly List<Account> players = new List<Account>();
	public readonly List<Account> observers = new List<Account>();
	// Each player's unit on the field the room plays on now (the waiting field, or the round's map).
	public readonly Dictionary<Account, TUnit> units = new Dictionary<Account, TUnit>();
	// Units of the round's map that no player plays (a mode's switches, flags).
	public readonly List<TUnit> mapUnits = new List<TUnit>();
	// The NPC who stands in the waiting room.
	public TUnit npc;
	// Players invited by a member: they may come in without the password.
	public readonly List<long> invited = new List<long>();
	// The players whose record the round's team record (troom.defenseRecords) is: it shows as theirs (mine) to them only.
	public readonly List<long> recordPlayers = new List<long>();
	// The open kick vote: its target and the answers so far.
	public long voteTarget;
	public readonly Dictionary<long, bool> votes = new Dictionary<long, bool>();
	// When the state changes next on its own (the round's end, the next round, back to waiting).
	public DateTime next = DateTime.MaxValue;

	public List<Account> members
	{
		get
		{
			var all = new List<Account>(players);
			all.AddRange(observers);
			return all;
		}
	}

	// A round is on (about to start, or between two rounds): the room is on the round's map.
	public bool playing
	{
		get { return troom.state == SELECT_BASE || troom.state == START || troom.state == ROUND_END; }
	}

	public virtual int field
	{
		get { return playing ? troom.selectedMap : DataFiles.WAITING_FIELD; }
	}

	// The round starts without the master (matchmaking): once the mode's least players are in.
	public virtual bool startsItself
	{
		get { return false; }
	}

	public TPlayer TPlayerOf(Account account)
	{
		return troom.players.Find(p => p.id == account.player.id) ?? troom.observers.Find(p => p.id == account.player.id);
	}

	public Account Member(long playerID)
	{
		return members.Find(a => a.player.id == playerID);
	}

	public void Add(Account account, bool observer)
	{
		var player = new TPlayer { id = account.player.id, @public = account.player.@public, game = new TPlayerGame(), gameResult = new TPlayerGameResult() };
		(observer ? observers : players).Add(account);
		(observer ? troom.observers : troom.players).Add(player);
		account.room = this;
		if (troom.masterPlayerID == 0)
			troom.masterPlayerID = troom.hostID = troom.creatorID = account.player.id;
	}

	// The next player in line becomes master when the master goes.
	public void Remove(Account account)
	{
		players.Remove(account);
		observers.Remove(account);
		troom.players.RemoveAll(p => p.id == account.player.id);
		troom.observers.RemoveAll(p => p.id == account.player.id);
		units.Remove(account);
		invited.Remove(account.player.id);
		account.room = null;
		if (troom.masterPlayerID == account.player.id)
			troom.masterPlayerID = troom.hostID = players.Count > 0 ? players[0].player.id : 0;
	}

	// A unit for the player on the field the room is on; in a round the player who came in last plays the oni, the others humans.
	public virtual TUnit MakeUnit(Account account, int index)
	{
		bool oni = playing && players.Count > 1 && index == players.Count - 1;
		int dataID = oni ? account.player.@private.oniAvatarID : account.player.@private.humanAvatarID;
		int hp = DataFiles.UnitHP(dataID);
		var unit = new TUnit
		{
			id = state.NextUnitID(), type = 1, playerID = account.player.id, name = account.player.@public.name, fieldID = field,
			enemyTag = oni ? ONI : HUMAN, team = oni ? ONI : HUMAN, visibleEnemyTag = -1, hp = hp, maxHP = hp, speed = 1f, moveSpeed = 128f,
			@base = new TUnitBase { dataID = dataID }
		};
		Outfit(account, unit);
		// In rows of five, three cells apart, facing right.
		unit.position.AddRange(new[] { 64f + 96f * (index % 5), 64f + 64f * (index / 5) });
		unit.direction.AddRange(new[] { 1f, 0f });
		TPlayerOf(account).game.team = unit.team;
		return unit;
	}

	// Out of a round the unit shows the skin the player wears, and the pet and the ride the player has out (the ride
	// is also the one the player gets off).
	public void Outfit(Account account, TUnit unit)
	{
		TPlayerPrivate me = account.player.@private;
		if (playing)
			return;
		unit.@base.dataID = me.humanAvatarID;
		unit.pet = me.pets.Find(p => p.state == 1);
		unit.ride = unit.landingTent = me.rides.Find(r => r.state == 1);
	}

	// A hit takes the skill's damage off the unit's life; at zero it is out. True when the hit counted.
	public virtual bool Hit(TUnit attacker, TUnit target, int skillID)
	{
		if ((target.state & DEAD) != 0 || (attacker != null && (attacker.state & DEAD) != 0) || (attacker != null && attacker.enemyTag == target.enemyTag))
			return false;
		target.hp = Math.Max(0, target.hp - DataFiles.SkillDamage(skillID));
		if (target.hp == 0)
		{
			target.state |= DEAD;
			if (attacker != null)
			{
				TPlayerGame game = troom.players.Find(p => p.id == attacker.playerID).game;
				game.score++;
				if (attacker.enemyTag == ONI)
					game.oniKill++;
				else
					game.humanKill++;
			}
		}
		return true;
	}

	// The winning side once one side is out (or the time is up: then the humans who are left), or -1 while it goes on.
	public virtual int Winner(bool timeUp)
	{
		bool humans = false, onis = false;
		foreach (TUnit unit in units.Values)
		{
			if ((unit.state & DEAD) != 0)
				continue;
			humans |= unit.enemyTag == HUMAN;
			onis |= unit.enemyTag == ONI;
		}
		if (!humans)
			return ONI;
		if (!onis || timeUp)
			return HUMAN;
		return -1;
	}

	// The result panel's rows: the winners first, then by score; experience and gold by rank. Each side's score is the sum of its players'.
	public virtual void Rank(int winner)
	{
		troom.scores.Clear();
		troom.scores.AddRange(new[] { 0, 0 });
		foreach (TPlayer player in troom.players)
			troom.scores[player.game.team == ONI ? 1 : 0] += player.game.score;
		var ranked = new List<TPlayer>(troom.players);
		ranked.Sort((a, b) => a.game.team == b.game.team ? b.game.score.CompareTo(a.game.score) : a.game.team == winner ? -1 : b.game.team == winner ? 1 : 0);
		for (int i = 0; i < ranked.Count; i++)
		{
			TPlayer player = ranked[i];
			Account account = Member(player.id);
			TUnit unit;
			if (account != null && units.TryGetValue(account, out unit) && (unit.state & DEAD) == 0)
				player.game.survival++;
			player.gameResult = new TPlayerGameResult { rank = i + 1, exp = (ranked.Count - i) * 10, gold = player.game.team == winner ? 20 : 5 };
		}
	}

	// The room is made (before anyone is in).
	public virtual void Opened()
	{
	}

	// The round's units are made: the mode puts its own on the map, gives roles.
	public virtual void Started()
	{
		mapUnits.Clear();
	}

	// Seconds a round lasts.
	public virtual float PlayTime()
	{
		return DataFiles.PlayTime(troom.mode);
	}

	// Seconds the round's units stand on its map before it starts (SELECT_BASE), if the mode has that state.
	public virtual float ReadyTime()
	{
		return 0;
	}

	// The item tiles the round puts on its map: a tile that switches when touched, on cell (2,4).
	public virtual List<TItemTile> Tiles()
	{
		return new List<TItemTile> { new TItemTile { x = 2, y = 4, tileID = DataFiles.SWITCH_TILE, scaleX = -1, scaleY = -1 } };
	}

	// The units of the waiting room besides the players': its NPC.
	public virtual List<TUnit> WaitingUnits()
	{
		return new List<TUnit> { npc };
	}

	// A map unit of the mode's own (no player's), on the round's map.
	public TUnit MapUnit(int dataID, int tag, int enemyTag, float x, float y)
	{
		int hp = DataFiles.UnitHP(dataID);
		var unit = new TUnit { id = state.NextUnitID(), type = 2, tag = tag, fieldID = field, enemyTag = enemyTag, team = enemyTag, visibleEnemyTag = -1, hp = hp, maxHP = hp, @base = new TUnitBase { dataID = dataID } };
		unit.position.AddRange(new[] { x, y });
		unit.direction.AddRange(new[] { 0f, 1f });
		mapUnits.Add(unit);
		return unit;
	}

	// A custom event of the mode's own (a mute is the client's own business).
	public virtual void CustomEvent(Account from, FireCustomEvent e)
	{
	}

	// The line the room shows during a round.
	public virtual string Summary()
	{
		int humans = 0, onis = 0;
		foreach (TUnit unit in units.Values)
			if ((unit.state & DEAD) == 0)
			{
				if (unit.enemyTag == HUMAN)
					humans++;
				else
					onis++;
			}
		return "Humans " + humans + " : Oni " + onis;
	}
}

// The game's data files that the server plays by (the same files the client reads).
public static class DataFiles
{
	public const int WAITING_FIELD = 100;
	// The item tile a round puts on its map: touched, it switches to the tile its effect names.
	public const int SWITCH_TILE = 2;
	// The waiting room's NPC, and the dialog it starts; the highest weapon level.
	public const int NPC_UNIT = 3, NPC_DIALOG = 2, MAX_WEAPON_LEVEL = 5;
	private static readonly Dictionary<string, XmlDocument> _files = new Dictionary<string, XmlDocument>();

	public static XmlNode Node(string file, string path)
	{
		XmlDocument doc;
		if (!_files.TryGetValue(file, out doc))
		{
			doc = new XmlDocument();
			doc.Load(Path.Combine(Folder(), file + ".xml"));
			_files[file] = doc;
		}
		return doc.SelectSingleNode(path);
	}

	private static string Folder()
	{
		string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
		if (!string.IsNullOrEmpty(env))
			return Path.Combine(env, "Data", "Xml");
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string folder = Path.Combine(d.FullName, "Assembly-CSharp", "Resources", "Data", "Xml");
				if (Directory.Exists(folder))
					return folder;
			}
		throw new DirectoryNotFoundException("Assembly-CSharp/Resources/Data/Xml");
	}

	private static int Int(XmlNode node, int otherwise)
	{
		int value;
		return node != null && int.TryParse(node.InnerText.Trim(), out value) ? value : otherwise;
	}

	public static float PlayTime(int mode)
	{
		return Int(Node("GameMode", "//GameMode[@ID='" + mode + "']/PlayTime"), 180);
	}

	// ReqUserNum reads "least~most".
	private static int UserNum(int mode, int index, int otherwise)
	{
		XmlNode node = Node("GameMode", "//GameMode[@ID='" + mode + "']/ReqUserNum");
		int value;
		return node != null && int.TryParse(node.InnerText.Split('~')[index], out value) ? value : otherwise;
	}

	public static int MinPlayers(int mode)
	{
		return UserNum(mode, 0, 2);
	}

	public static int MaxPlayers(int mode)
	{
		return UserNum(mode, 1, 8);
	}

	// A channel's type, as the server list (Resources/ServerList.xml) gives it.
	public static int ChannelType(int serverID)
	{
		var list = new XmlDocument();
		list.Load(Path.Combine(Folder(), "..", "..", "ServerList.xml"));
		var server = (XmlElement)list.SelectSingleNode("/ServerList/Server[@id='" + serverID + "']");
		return server != null && server.HasAttribute("type") ? int.Parse(server.GetAttribute("type")) : 0;
	}

	public static int SkillDamage(int skillID)
	{
		return Int(Node("Skill", "//Skill[@id='" + skillID + "']/damage"), 0);
	}

	// A clan mark's or mark background's price in minerals.
	public static int ClanMarkPrice(int id)
	{
		return Int(Node("ClanMark", "//ClanMark[@ID='" + id + "']/Price"), 0);
	}

	public static int UnitHP(int unitID)
	{
		return Int(Node("Unit", "//Unit[@ID='" + unitID + "']/HP"), 100);
	}

	// A dialog of Dialog.xml as the client shows it (type 1 with its selections, 2 text only), and where each answer leads.
	public static Dialog Dialog(int id, out List<int> next)
	{
		XmlNode node = Node("Dialog", "//Dialog[@ID='" + id + "']");
		next = new List<int>();
		var dialog = new Dialog { type = 2, name = node.SelectSingleNode("NPCName").InnerText, content = node.SelectSingleNode("Text_Contents").InnerText };
		foreach (XmlNode selection in node.SelectNodes("InfoList"))
		{
			dialog.type = 1;
			dialog.selections.Add(selection.SelectSingleNode("Text_Contents").InnerText);
			next.Add(Int(selection.SelectSingleNode("Next_Dialog_ID"), 0));
		}
		next.Add(Int(node.SelectSingleNode("Next_Dialog_ID"), 0));
		return dialog;
	}

	// The maps a round of the mode is played on: the maps of the mode's own (Map.xml's mode), or else every map of no
	// mode that is not a waiting field (ids 100 to 199).
	public static List<int> PlayMaps(int mode)
	{
		var maps = new List<int>();
		foreach (XmlNode map in Node("Map", "/Lesiam").SelectNodes("Map[mode='" + mode + "']"))
			maps.Add(int.Parse(map.Attributes["id"].Value));
		if (maps.Count > 0)
			return maps;
		foreach (XmlNode map in Node("Map", "/Lesiam").SelectNodes("Map[not(mode)]"))
		{
			int id = int.Parse(map.Attributes["id"].Value);
			if (id < 100 || id >= 200)
				maps.Add(id);
		}
		return maps;
	}
}
