using System;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class RoomTests
{
	// The master and a second player in a round: the master plays a human, the second (who came last) the oni.
	// A play time above 0 is the operator's setting for that round.
	static Second StartRound(string master, string second, int playTime = 0)
	{
		GameRoom room = JoinByMode(master);
		var bob = new Second(second);
		bob.Join(room.troom.id);
		Assert.True(RunUntil(() => Game.GetUnitByPlayerID(bob.id) != null));
		Program.handlers.Command("playtime " + playTime);
		Game.OnClickStartGame();
		Assert.True(RunUntil(() => GameManager.Get().room.state == GameRoom.START && Game.terrain.dataID == 1 && Game.GetUnitByPlayerID(bob.id) != null));
		Program.handlers.Command("playtime 0");
		return bob;
	}

	static TUnit ServerUnit(Second player)
	{
		lock (Lobby.Server) return player.account.room.units[player.account];
	}

	[Fact]
	public void JoiningByModeMakesARoom()
	{
		GameRoom room = null;
		string printed = Printed(() =>
		{
			room = JoinByMode("roomann");
			Run(1);
		});
		// The units' sprites, with no action to draw, reset their colour without an exception.
		Assert.DoesNotContain("GameSprite.Update", printed);
		Assert.Equal(21, GameManager.Get().room.mode);
		Assert.Equal(room.troom.id, GameManager.Get().room.id);
		Assert.Equal(Account("roomann").player.id, GameManager.Get().room.troom.masterPlayerID);
	}

	[Fact]
	public void MoveShootAndTouchABarrelAndATile()
	{
		using (Second bob = StartRound("roomcid", "roombob"))
		{
			MovableUnit oni = Game.GetUnitByPlayerID(bob.id);
			// The shot is ready once its cool-down from the round's start is over.
			Run(1.2);
			Game.OnShotFirstSkill();
			Assert.True(RunUntil(() => oni.unitInfo.hp == 80));
			Assert.Equal(80, ServerUnit(bob).hp);

			// The map's barrel, above, hurts whoever bumps into it.
			Walk(1, () => Game.player.gamePosition.y <= 32);
			Assert.True(RunUntil(() => Game.player.unitInfo.hp == 40));
			lock (Lobby.Server) Assert.Equal(40, Account("roomcid").room.units[Account("roomcid")].hp);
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

	// The oni (who came in last) walks onto the human: its touch attacks, each taking the touch's damage, put the human out.
	[Fact]
	public void TheOnisTouchPutsTheHumanOut()
	{
		using (var ann = new Second("roomkia"))
		{
			GameRoom room = RoomOf(ann);
			Enter("roomlee");
			Scene_Lobby.Get().sendJoinRoom(room.troom.id, null, false);
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.GetUnitByPlayerID(ann.id) != null, 20));
			ann.Send(Packet.Type.START_GAME, new StartGame());
			Assert.True(RunUntil(() => GameManager.Get().room.state == GameRoom.START && Game.terrain.dataID == 1 && Game.GetUnitByPlayerID(ann.id) != null));
			Walk(0, () => Game.player.gamePosition.x <= 64);
			Assert.Equal(200, ann.Wait<UnitAttacked>(Packet.Type.UNIT_ATTACKED).skillID);
			Assert.True(RunUntil(() => ServerUnit(ann).hp == 0 && GameManager.Get().room.state == GameRoom.GAME_END));
		}
	}

	// The round's time runs out (a setting shortens it): the humans who are left win; the result stays until continue,
	// the room waits again, and leaving it goes back to the lobby and hands the room to the other player.
	[Fact]
	public void FinishARoundAndLeave()
	{
		using (Second bob = StartRound("roomfay", "roomgus", 1))
		{
			Assert.True(RunUntil(() => GameManager.Get().room.state == GameRoom.GAME_END));
			Assert.Equal(GameRoom.HUMAN, GameManager.Get().room.troom.winnerTeam);
			Assert.True(Game.gameResultPanel.isActiveAndEnabled);
			// The round's end gives the buttons back the skills outside a round.
			Assert.Equal(new[] { 100, 0 }, SkillButtons());
			Game.OnClickResultContinue();
			Assert.False(Game.gameResultPanel.isActiveAndEnabled);
			Assert.True(RunUntil(() => GameManager.Get().room.state == GameRoom.WAITING && Game.terrain.dataID == DataFiles.WAITING_FIELD));

			Game.OnClickLeaveRoom();
			Assert.True(RunUntil(() => Find<Scene_Lobby>() != null));
			Assert.Equal(bob.id, bob.Wait<RoomStateChanged>(Packet.Type.RoomStateChanged, r => r.room.players.Count == 1).room.masterPlayerID);
			Assert.Null(Account("roomfay").room);
		}
	}

	// The room list of the tab shows a second player's room; its cell asks for the password, a wrong one is refused
	// with the server's message, the right one lets the player in.
	[Fact]
	public void ASecretRoomFromTheList()
	{
		using (var ivy = new Second("roomivy"))
		{
			RoomCell cell = SecretRoomCell(ivy, "roomjon", "pw42");
			Assert.True(cell.locked.gameObject.activeSelf);

			cell.onClickCell();
			Panel_Input_Alert ask = Alert<Panel_Input_Alert>();
			ask.text = "nope";
			ask.onOK();
			Alert<Panel_Alert>("Wrong password.").onOK();
			Assert.Null(Account("roomjon").room);

			cell.onClickCell();
			ask = Alert<Panel_Input_Alert>();
			ask.text = "pw42";
			ask.onOK();
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.GetUnitByPlayerID(ivy.id) != null));
			Assert.Same(ivy.account.room, Account("roomjon").room);
		}
	}

	// The master picks the map and the rounds in the settings panel, and drops the room's password.
	[Fact]
	public void SettingsAndMakePublic()
	{
		GameRoom room = JoinByMode("roomkim");
		Game.OnClickGameSetting();
		Panel_GameSetting settings = Find<Panel_GameSetting>();
		UnityEngine.Object.FindObjectsOfType<UIPopupList>().First(p => p.name == "_mapList").value = "MAP_NAME_2";
		settings.OnMapChange();
		UnityEngine.Object.FindObjectsOfType<UIPopupList>().First(p => p.name == "_roundList").value = "3/라운드";
		settings.OnRoundChange();
		settings.OnClickOk();
		Assert.True(RunUntil(() => GameManager.Get().room.troom.selectedMap == 2));
		lock (Lobby.Server) Assert.Equal(3, room.troom.maxRound);

		Program.handlers.Command("secret " + room.troom.id + " pw");
		Assert.True(RunUntil(() => GameManager.Get().room.troom.secret == "pw" && Game.makePublicButton.activeSelf));
		Game.OnClickMakePublic();
		Assert.True(RunUntil(() => GameManager.Get().room.troom.secret == null));
	}

	// The waiting room's count and rows are drawn again when a player comes in and when one leaves.
	[Fact]
	public void TheWaitingRoomShowsWhoComesAndGoes()
	{
		GameRoom room = JoinByMode("roomwes");
		using (var xia = new Second("roomxia"))
		{
			xia.Join(room.troom.id);
			Assert.True(RunUntil(() => Game.modeLabel.text.Contains(" 2/") && UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text == "Roomxia")));
			xia.Send(Packet.Type.MSG_LEAVE_ROOM, new LeaveRoom());
			Assert.True(RunUntil(() => Game.modeLabel.text.Contains(" 1/") && !UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text == "Roomxia")));
		}
	}

	// A player who is not the master asks to put the master out; the other player agrees, and the master is out.
	[Fact]
	public void AKickVotePutsTheMasterOut()
	{
		using (var ned = new Second("roomned"))
		using (var ola = new Second("roomola"))
		{
			GameRoom room = RoomOf(ned);
			Enter("roompia");
			Scene_Lobby.Get().sendJoinRoom(room.troom.id, null, false);
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.player.id != 0));
			ola.Join(room.troom.id);
			ola.Send(Packet.Type.FIRE_CUSTOM_EVENT, new FireCustomEvent { type = 178, @params = { (int)ned.id } });
			Alert<Panel_Alert>().onOK();
			ned.Wait<KickedByRoom>(Packet.Type.PLAYER_KICKED);
			Assert.True(RunUntil(() => GameManager.Get().room.troom.masterPlayerID == Account("roompia").player.id));
		}
	}

	// A player turns observer in the waiting room and watches the master's round, from one player to the next.
	[Fact]
	public void AnObserverWatchesTheRound()
	{
		using (var quin = new Second("roomquin"))
		using (var rex = new Second("roomrex"))
		{
			GameRoom room = RoomOf(quin);
			Enter("roomsue");
			Scene_Lobby.Get().sendJoinRoom(room.troom.id, null, false);
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.player.id != 0));
			rex.Join(room.troom.id);
			// The observe button has a cool-down of a second, from the scene's start.
			RunUntil(() => Time.time > 1.1f);
			Find<Panel_Observation>().OnClickToObserve();
			// The observer's own count is drawn again: Quin and Rex play.
			Assert.True(RunUntil(() => GameManager.Get().room.troom.observers.Any(p => p.id == Account("roomsue").player.id) && Game.modeLabel.text.Contains(" 2/")));

			quin.Send(Packet.Type.START_GAME, new StartGame());
			Assert.True(RunUntil(() => Game.ObserverMode && Game.followCamera.target == Game.GetUnitByPlayerID(quin.id).gameObject, 5));
			Game.OnClickNextObserve();
			Assert.Same(Game.GetUnitByPlayerID(rex.id).gameObject, Game.followCamera.target);
		}
	}

	// The master closes the room to observers, and opens it again.
	[Fact]
	public void TheMasterClosesTheRoomToObservers()
	{
		JoinByMode("roomtom");
		Tap(Find<Panel_Observation>().OnClickToggleAllowObservation);
		Assert.True(RunUntil(() => !GameManager.Get().room.troom.allowObservation));
		Tap(Find<Panel_Observation>().OnClickToggleAllowObservation);
		Assert.True(RunUntil(() => GameManager.Get().room.troom.allowObservation));
	}

	// From the friend scene the player follows a friend into the friend's room.
	[Fact]
	public void FollowAFriend()
	{
		using (var wes = new Second("roomwil"))
		{
			GameRoom room = RoomOf(wes);
			MakeFriends("roomxan", "roomwil");
			Enter("roomxan");
			AwesomeSceneManager.Get().Load("Scene_Friend");
			FriendMemberCell cell = null;
			Assert.True(RunUntil(() => (cell = Find<FriendMemberCell>()) != null && cell.gameObject.name.EndsWith("(Clone)")));
			Tap(cell.OnInfo);
			Tap(Find<Scene_Friend>().OnClickFollowFriend);
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.GetUnitByPlayerID(wes.id) != null, 20));
			Assert.Same(room, Account("roomxan").room);
		}
	}

	// In the room, the player invites a friend from the invite panel; the friend gets the invitation.
	[Fact]
	public void InviteAFriend()
	{
		using (var abe = new Second("roomabe"))
		{
			MakeFriends("roombea", "roomabe");
			GameRoom room = JoinByMode("roombea");
			Game.OnClickFriendInvite();
			FriendInviteCell cell = null;
			Assert.True(RunUntil(() => (cell = Find<FriendInviteCell>()) != null));
			Assert.Equal("Roomabe", cell.name.text);
			UICamera.selectedObject = cell.gameObject;
			cell.onInvite();
			Alert invitation = abe.Wait<Alert>((Packet.Type)160);
			Assert.Equal(3, invitation.type);
			Assert.Equal(room.troom.id, invitation.param2);
		}
	}

	// Invited into a room with a password, the player accepts the alert and comes in without the password.
	[Fact]
	public void FollowAnInvitation()
	{
		using (var cal = new Second("roomcal"))
		{
			GameRoom room = RoomOf(cal);
			Program.handlers.Command("secret " + room.troom.id + " pw7");
			MakeFriends("roomdot", "roomcal");
			Enter("roomdot");
			cal.Send(Packet.Type.SEND_ROOM_INVITATION, new SendInviteRoom { playerID = Account("roomdot").player.id });
			Alert<Panel_Alert>("Roomcal invites you to the room Roomcal.").onOK();
			Assert.True(RunUntil(() => Game != null && Game.player != null && Game.GetUnitByPlayerID(cal.id) != null, 20));
			Assert.Same(room, Account("roomdot").room);
		}
	}

	// From the action list the player plays an action held; everyone in the room sees it on the player's unit.
	[Fact]
	public void ASpecialActionIsSeenByAll()
	{
		lock (Lobby.Server)
			Account("roomflo").player.@private.items.Add(new TItem { dataID = 7000, count = 1, untilAt = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() });
		GameRoom room = JoinByMode("roomflo");
		using (var gil = new Second("roomgil"))
		{
			gil.Join(room.troom.id);
			Game.OnClickOpenActionList();
			SpecialActionCell cell = null;
			Assert.True(RunUntil(() => (cell = Find<SpecialActionCell>()) != null));
			// A unit takes a special action a second after its last, counted from the game clock's start.
			RunUntil(() => Time.time > 1.1f);
			cell.OnClick();
			Assert.Equal(Game.player.id, gil.Wait<SpecialAction>(Packet.Type.SPECIAL_ACTION).unitID);
			Assert.True(RunUntil(() => Game.player.duringSpecialAction));
		}
	}

	// The player walks onto the waiting room's NPC: its dialog opens; a selection leads on, and the weapon upgrade
	// raises the weapon a level and ends the talk.
	[Fact]
	public void NpcDialogAndWeaponUpgrade()
	{
		JoinByMode("roomhan");
		// A held button finishes the step it has begun: the player stops on (256, 64), then passes the NPC at (256, 128).
		Walk(2, () => Game.player.gamePosition.x >= 224);
		Walk(3, () => Game.player.gamePosition.y >= 128);
		Assert.True(RunUntil(() => Game.npcDialog.isActiveAndEnabled));
		Game.npcDialog.DialogTouch();
		Assert.Equal("DIALOG_TEXT_2", Game.npcDialog.npcDialogContent.text);
		Assert.True(RunUntil(() => Game.npcDialog.npcDialogSelection[0].isActiveAndEnabled));
		Game.npcDialog.DialogSelect(0);
		Assert.True(RunUntil(() => Game.npcDialog.npcDialogContent.text.StartsWith("D") && Account("roomhan").dialog == 3));

		Game.DoUpgrade();
		Assert.True(RunUntil(() => Game.upgradePanel.gameObject.activeSelf && !Game.npcDialog.isActiveAndEnabled));
		Assert.Equal(1, Account("roomhan").weaponLevel);
	}

	// The operator runs a cut-scene and the ending credits in the room: the cut-scene's end is reported, and skipping
	// the credits shows the result.
	[Fact]
	public void SkipACutSceneAndTheCredits()
	{
		GameRoom room = JoinByMode("roomida");
		Program.handlers.Command("cutscene " + room.troom.id + " 2");
		Assert.True(RunUntil(() => Game.isDuringEffect));
		Game.EndAnimation();
		Assert.False(Game.isDuringEffect);

		Program.handlers.Command("credits " + room.troom.id);
		Assert.True(RunUntil(() => Game.duringCredits));
		Game.OnClickSkipCredits();
		Assert.False(Game.duringCredits);
		Assert.True(Game.gameResultPanel.isActiveAndEnabled);
	}

	// Once the round runs, the same row button mutes the other player's chat.
	[Fact]
	public void MuteInARound()
	{
		using (Second jay = StartRound("roomkai", "roomjay"))
		{
			Game.OnClickPlayerKick(1);
			Assert.Equal("btn_mute_chat_off", Game.roomPlayerLabels[1].kickButtonSprite.spriteName);
			Assert.Same(jay.account.room, Account("roomkai").room);
		}
	}
}
