using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class RoomTests
{
	// Ann joins a room of the mode from the lobby's mode list and stands in its waiting room.
	static GameRoom JoinByMode(string id, int mode = 21)
	{
		Enter(id);
		Scene_Lobby.Get().OnClickInfoCell(mode);
		Assert.True(RunUntil(() => Scene_Game.Get() != null && Scene_Game.Get().player != null && Scene_Game.Get().player.id != 0, 20));
		lock (Lobby.Server) return Account(id).room;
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
	public void D1_PlayARound()
	{
		GameRoom room = JoinByMode("roomcid");
		using (var bob = new Second("roombob"))
		{
			bob.Join(room.troom.id);
			Assert.True(RunUntil(() => Scene_Game.Get().GetUnitByPlayerID(bob.id) != null));
			Scene_Game.Get().OnClickStartGame();
			Assert.True(RunUntil(() => GameManager.Get().room.state == 3 && Scene_Game.Get().terrain.dataID == 1));
			Run(2);
		}
	}
}
