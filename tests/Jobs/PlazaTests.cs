using System;
using System.IO;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class PlazaTests
{
	// The player on channel 2 (the plaza's channel type), in a room of the mode from the lobby's mode list.
	static void EnterOnChannel2(string id, int mode)
	{
		Enter(id);
		Assert.True(RunUntil(() => ChangeChannelManager.channelMoveCoolTime < 0f));
		ChangeChannel(2);
		Assert.True(RunUntil(() => GameManager.Get().channel.serverID == 2 && Find<Scene_Lobby>() != null && Scene_Lobby.Get() != null));
		PickMode(id, mode);
	}

	static TUnit ServerUnit(string id)
	{
		lock (Lobby.Server) return Account(id).room.units[Account(id)];
	}

	// The plaza: its own map and manager (no vision mask), its side panel, a screenshot into the app's folder, a party
	// tent only in the tent area, and the operator's time bonus stamped on screen.
	[Fact]
	public void ThePlaza()
	{
		EnterOnChannel2("plazaann", 18);
		Assert.Equal(2, GameManager.Get().channel.type);
		Assert.True(RunUntil(() => Game.terrain.dataID == 318));
		Assert.IsType<ModeManager18>(GameManager.Get().room.modeManager);
		Assert.False(Game.circleMask.gameObject.activeSelf);

		Game.OnClickPlazaUI();
		Assert.True(Find<Panel_PlazaUI>() != null);

		string folder = Path.Combine(Application.persistentDataPath, "Screenshot");
		int before = Directory.Exists(folder) ? Directory.GetFiles(folder).Length : 0;
		Game.OnScreenShot();
		Assert.True(RunUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length == before + 1));

		GameRoom room;
		float timer;
		lock (Lobby.Server) { room = Account("plazaann").room; timer = room.troom.timer; }
		Program.handlers.Command("timebonus " + room.troom.id + " 30");
		Assert.True(RunUntil(() => Game.timerBonus.activeSelf));
		Assert.True(GameManager.Get().room.timer > 20);
		lock (Lobby.Server) Assert.Equal(timer + 30, room.troom.timer);

		// The tent area is a map object on the left: the player is in it while standing there. Its tent panel loads by a
		// hidden name (README, "Start"), so the tent is not made.
		Assert.False(Game.player.inTentArea);
		Walk(0, () => Game.player.gamePosition.x <= 32);
		Assert.True(RunUntil(() => Game.player.inTentArea));
		Walk(2, () => Game.player.gamePosition.x >= 64);
		Assert.True(RunUntil(() => !Game.player.inTentArea));
	}

	// A closet preset worn in a room: the closet panel opens (the others see its effect), the preset's skin goes on the
	// player's unit for everyone, and the panel's effect ends.
	[Fact]
	public void WearAClosetPreset()
	{
		lock (Lobby.Server)
		{
			Account me = Account("plazabo");
			me.player.@private.items.Add(new TItem { dataID = 101, count = 1, untilAt = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() });
			TCloset closet = me.player.@private.closets[0];
			closet.name = "red";
			closet.skinID = 101;
		}
		EnterOnChannel2("plazabo", 21);
		using (var cy = new Second("plazacy"))
		{
			cy.Join(Account("plazabo").room.troom.id);
			Game.OnClickSelectCloset();
			Assert.Equal(new[] { (int)Game.player.id, 1 }, cy.Wait<FireCustomEvent>(Packet.Type.FIRE_CUSTOM_EVENT, e => e.type == 57).@params);
			ClosetPrefab cell = null;
			Assert.True(RunUntil(() => (cell = Find<ClosetPrefab>()) != null));
			cell.OnClickUse();
			Assert.Equal(3, cy.Wait<UnitUpdated>(Packet.Type.UNIT_UPDATED, u => u.unit.id == Game.player.id).unit.@base.dataID);
			Assert.True(RunUntil(() => Game.player.resourceUnit == 3));
			Assert.Equal(new[] { (int)Game.player.id, 0 }, cy.Wait<FireCustomEvent>(Packet.Type.FIRE_CUSTOM_EVENT, e => e.type == 57).@params);

			// The back key closes the open panel and nothing more: the player stays in the room.
			Game.OnClickSelectCloset();
			Assert.Equal(new[] { (int)Game.player.id, 1 }, cy.Wait<FireCustomEvent>(Packet.Type.FIRE_CUSTOM_EVENT, e => e.type == 57).@params);
			Game.OnBack();
			Assert.Equal(new[] { (int)Game.player.id, 0 }, cy.Wait<FireCustomEvent>(Packet.Type.FIRE_CUSTOM_EVENT, e => e.type == 57).@params);
			Run(1);
			lock (Lobby.Server) Assert.NotNull(Account("plazabo").room);
		}
	}

	// A pet out in the plaza walks with the player; fed, it grows closer (the server keeps it); sent back, it goes.
	[Fact]
	public void APetInThePlaza()
	{
		TPet pet;
		lock (Lobby.Server)
		{
			Account me = Account("plazadi");
			pet = Lobby.Server.AddPet(me.player, 501, "rex");
			pet.state = 1;
		}
		EnterOnChannel2("plazadi", 18);
		Assert.True(RunUntil(() => Game.player.pet != null));
		Game.player.pet.SendFeedRequest();
		Assert.True(RunUntil(() => Game.player.pet.closenessLevel == 1));
		lock (Lobby.Server) Assert.Equal(1, pet.closenessLevel);

		Game.PetUnsummon();
		Assert.True(RunUntil(() => Game.player.pet == null));
		lock (Lobby.Server) Assert.Equal(0, pet.state);
	}

	// A ride from the ride panel: the player gets on (everyone sees the ride), then off by the game's off button.
	[Fact]
	public void ARideInThePlaza()
	{
		lock (Lobby.Server)
		{
			Account me = Account("plazaed");
			me.player.@private.items.Add(new TItem { dataID = 601, count = 1, untilAt = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() });
			me.player.@private.rides.Add(new TRide { unitID = 601, masterID = me.player.id, rideCode = 601 });
		}
		EnterOnChannel2("plazaed", 18);
		// The panel's ride cell stops at the ride's hidden sprite name (README, "Start"), once the cell is listed.
		Assert.Throws<NullReferenceException>(Game.OnClickSelectRide);
		RidePrefab cell = null;
		Assert.True(RunUntil(() => (cell = Find<RidePrefab>()) != null));
		cell.OnClickLoad();
		Assert.True(RunUntil(() => Game.player.vehicle != null));
		Assert.Equal(601, ServerUnit("plazaed").ride.unitID);

		Game.OffRide();
		Assert.True(RunUntil(() => Game.player.vehicle == null));
		Assert.Null(ServerUnit("plazaed").ride);
	}
}
