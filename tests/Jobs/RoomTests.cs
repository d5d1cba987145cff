using System;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class RoomTests
{
	static Scene_Game Game { get { return Scene_Game.Get(); } }

	// The player joins a room of the mode from the lobby's mode list and stands in its waiting room.
	static GameRoom JoinByMode(string id, int mode = 21)
	{
		Enter(id);
		Scene_Lobby.Get().OnClickInfoCell(mode);
		Assert.True(RunUntil(() => Game != null && Game.player != null && Game.player.id != 0, 20));
		lock (Lobby.Server) return Account(id).room;
	}

	// The master and a second player in a round: the master plays a human, the second (who came last) the oni.
	static Second StartRound(string master, string second)
	{
		GameRoom room = JoinByMode(master);
		var bob = new Second(second);
		bob.Join(room.troom.id);
		Assert.True(RunUntil(() => Game.GetUnitByPlayerID(bob.id) != null));
		Game.OnClickStartGame();
		Assert.True(RunUntil(() => GameManager.Get().room.state == 3 && Game.terrain.dataID == 1 && Game.GetUnitByPlayerID(bob.id) != null));
		return bob;
	}

	// Holds a way button until the condition holds.
	static void Walk(int key, Func<bool> until)
	{
		Engine.touching = true;
		Game.OnPressWayButton(key);
		Assert.True(RunUntil(until));
		Game.OnReleaseWayButton(key);
		Engine.touching = false;
	}

	static TUnit ServerUnit(Second player)
	{
		lock (Lobby.Server) return player.account.room.units[player.account];
	}

	[Fact]
	public void C1_JoinByMode()
	{
		GameRoom room = JoinByMode("roomann");
		Assert.Equal(21, GameManager.Get().room.mode);
		Assert.Equal(room.troom.id, GameManager.Get().room.id);
		Assert.Equal(Account("roomann").player.id, GameManager.Get().room.troom.masterPlayerID);
	}

	[Fact]
	public void D1_MoveShootAndTouchATile()
	{
		using (Second bob = StartRound("roomcid", "roombob"))
		{
			MovableUnit oni = Game.GetUnitByPlayerID(bob.id);
			// The shot is ready once its cool-down from the round's start is over.
			Run(1.2);
			Game.OnShotFirstSkill();
			Assert.True(RunUntil(() => oni.unitInfo.hp == 80));
			Assert.Equal(80, ServerUnit(bob).hp);

			Walk(3, () => Game.player.gamePosition.y >= 128);
			Assert.Equal(new[] { 64f, 128f }, bob.Wait<UnitMove>(Packet.Type.UNIT_MOVE, m => m.unit.position[1] == 128).unit.position);
			Assert.True(RunUntil(() => Game.terrain.GetItemTile(new Vector2(64, 128)).data.id == 3));

			var step = new TUnit { fieldID = 1, moveSpeed = 128, state = 1 };
			step.position.AddRange(new[] { 192f, 64f });
			step.direction.AddRange(new[] { 1f, 0f });
			bob.Send(Packet.Type.UnitMove, new UnitMove { unit = step });
			Assert.True(RunUntil(() => oni.gamePosition.x >= 224));
		}
	}
}
