using System;
using System.Linq;
using lesiam;
using UnityEngine;
using Xunit;
using static Lobby;

public class ModeTests
{
	static Room Room { get { return GameManager.Get().room; } }

	// The player's round as a human: the others join the player's room after (the last plays the oni), and the master
	// starts the round (a room that starts itself needs no start).
	static void Round(string id, int mode, params Second[] others)
	{
		GameRoom room = JoinByMode(id, mode);
		foreach (Second other in others)
			other.Join(room.troom.id);
		Assert.True(RunUntil(() => others.All(o => Game.GetUnitByPlayerID(o.id) != null)));
		if (!room.startsItself)
			Game.OnClickStartGame();
		Assert.True(RunUntil(() => Room.state == GameRoom.START && Game.terrain.dataID == 300 + mode && others.All(o => Game.GetUnitByPlayerID(o.id) != null)));
	}

	// The player's round as the oni: the master's room of the mode, joined last; the master starts.
	static void RoundAsOni(string id, int mode, Second master)
	{
		GameRoom room = RoomOf(master, mode);
		Enter(id);
		Scene_Lobby.Get().sendJoinRoom(room.troom.id, null, false);
		Assert.True(RunUntil(() => Game != null && Game.player != null && Game.GetUnitByPlayerID(master.id) != null, 20));
		master.Send(Packet.Type.START_GAME, new StartGame());
		Assert.True(RunUntil(() => Room.state == GameRoom.START && Game.terrain.dataID == 300 + mode && Game.GetUnitByPlayerID(master.id) != null));
	}

	static void Attack(Second attacker, long unitID, int times = 1)
	{
		for (int i = 0; i < times; i++)
			attacker.Send(Packet.Type.SkillAttacked, new SkillAttacked { skillID = 200, unitIDs = { unitID } });
	}

	static int[] Skills()
	{
		return Room.modeManager.GetSkills().Select(s => s == null ? 0 : s.id).ToArray();
	}

	static string Music()
	{
		AudioObject music = null;
		RunUntil(() => (music = AudioController.GetCurrentMusic()) != null);
		return music.audioID;
	}

	// The ladder queues (its matching timer runs) until a second player is in, then starts itself; the humans' skills
	// are the ladder's; at the result the players leave the room, the ladder score is kept, continue goes to the lobby.
	[Fact]
	public void TheLadderQueuesThenStartsItself()
	{
		JoinByMode("modelia", 3);
		Assert.True(RunUntil(() => Room.state == GameRoom.IN_QUEUE));
		Assert.True(Game.matchingTimer.gameObject.activeSelf);
		Assert.False(Game.startGameButton.activeSelf);
		using (var bob = new Second("modelib"))
		{
			Program.handlers.Command("playtime 1");
			bob.Join(Account("modelia").room.troom.id);
			Assert.True(RunUntil(() => Room.state == GameRoom.START));
			Program.handlers.Command("playtime 0");
			Assert.IsType<ModeManager2>(Room.modeManager);
			Assert.Equal(new[] { 100, 202 }, Skills());

			Assert.True(RunUntil(() => Room.state == GameRoom.GAME_END && Account("modelia").room == null));
			Assert.Equal(LadderRoom.WIN, Room.myTPlayer.gameResult.ladderScore);
			lock (Lobby.Server) Assert.Equal(LadderRoom.WIN, Account("modelia").player.@public.ladder.currentLadderScore);
			Game.OnClickResultContinue();
			Assert.True(RunUntil(() => Find<Scene_Lobby>() != null));
		}
	}

	// The king: five switches with their life always shown and no vision range; the oni breaks them all and wins; the
	// result is the humans' team record.
	[Fact]
	public void TheKingsSwitches()
	{
		using (var bob = new Second("modekib"))
		{
			Round("modekia", 6, bob);
			MovableUnit[] switches = Enumerable.Range(1000, 5).Select(t => Game.GetUnitByTag(t)).ToArray();
			Assert.All(switches, s => Assert.True(s != null && s.showHPBarAlways));
			Assert.Equal(-1f, Game.circleMask.range);

			Attack(bob, switches[0].id);
			Assert.True(RunUntil(() => switches[0].unitInfo.hp == 40));
			foreach (MovableUnit s in switches)
				Attack(bob, s.id, 2);
			Assert.True(RunUntil(() => Room.state == GameRoom.GAME_END));
			Assert.Equal(GameRoom.ONI, Room.troom.winnerTeam);
			Assert.True(Game.gameResultPanel.gameResultTeamPanel.isActiveAndEnabled);
			Assert.Equal("X", Game.gameResultPanel.gameResultTeamPanel.cells[0].rank.text);
			Assert.Equal("Modekia", Game.gameResultPanel.gameResultTeamPanel.cells[0].members.text);
		}
	}

	// Survival: the oni sees only a limited view; the humans hold the one-shot weapon; a human hidden in a box shows the
	// mode's box skin.
	[Fact]
	public void SurvivalsViewWeaponAndBox()
	{
		using (var bob = new Second("modesub"))
		{
			RoundAsOni("modesua", 10, bob);
			Assert.Equal(1, Game.player.unitInfo.enemyTag);
			Assert.True(RunUntil(() => Game.circleMask.type == CircleMask.Type.LIMTED_VIEW));
			Assert.Equal(SurvivalRoom.ONE_SHOT_SKILL, bob.Wait<EquipOneShotSkill>(Packet.Type.EQUIP_ONESHOT_SKILL).skillID);

			var hide = new TUnit { fieldID = 310, moveSpeed = 128, state = 1 | 16 };
			hide.position.AddRange(new[] { 64f, 64f });
			hide.direction.AddRange(new[] { 1f, 0f });
			bob.Send(Packet.Type.UnitMove, new UnitMove { unit = hide });
			MovableUnit box = Game.GetUnitByPlayerID(bob.id);
			Assert.True(RunUntil(() => box.Contains(UnitState.UNIT_STATE_BOX, false)));
			Assert.Equal(1007, Room.boxSkinUnitID);
		}
	}

	// Survival's human fires the one-shot weapon from the first button: the shot reaches the room, the weapon is spent.
	[Fact]
	public void SurvivalsOneShotWeapon()
	{
		using (var bob = new Second("modesud"))
		{
			Round("modesuc", 10, bob);
			Assert.True(RunUntil(() => Game.oneshotSkill != null));
			Assert.Equal(SurvivalRoom.ONE_SHOT_SKILL, SkillButtons()[0]);
			Game.OnShotFirstSkill();
			Assert.Equal(SurvivalRoom.ONE_SHOT_SKILL, bob.Wait<ShotSkill>(Packet.Type.SHOT_SKILL).skillID);
			Assert.Null(Game.oneshotSkill);
		}
	}

	// Zombie: the round starts itself, there is no vision mask; a caught human turns zombie and plays on.
	[Fact]
	public void ACaughtHumanTurnsZombie()
	{
		using (var bob = new Second("modezob"))
		{
			Round("modezoa", 11, bob);
			Assert.False(Game.startGameButton.activeSelf);
			Assert.False(Game.circleMask.gameObject.activeSelf);
			Attack(bob, Game.player.id, 2);
			Assert.True(RunUntil(() => Game.player.unitInfo.enemyTag == GameRoom.ONI));
			Assert.False(Game.player.Contains(UnitState.UNIT_STATE_DEAD, true));
			Assert.True(RunUntil(() => Room.state == GameRoom.GAME_END));
			Assert.Equal(GameRoom.ONI, Room.troom.winnerTeam);
		}
	}

	// Gunfight: snowmen's skills; a hit scores for the hitter's team, whose flag grows with the score.
	[Fact]
	public void AGunfightHitScoresForTheTeam()
	{
		using (var bob = new Second("modegub"))
		{
			Round("modegua", 23, bob);
			Assert.True(RunUntil(() => Game.player.Contains(UnitState.UNIT_STATE_SNOWMAN, true)));
			Assert.Equal(new[] { 801, 803 }, Skills());
			MovableUnit blueFlag = Game.GetUnitByDataID(GunfightRoom.BLUE_FLAG);
			Attack(bob, Game.player.id);
			Assert.True(RunUntil(() => Room.troom.scores[1] == GunfightRoom.HIT_SCORE));
			Assert.True(RunUntil(() => Math.Abs(blueFlag.addScale - 0.01f) < 0.0001f));
			lock (Lobby.Server) Assert.Equal(new[] { 0, GunfightRoom.HIT_SCORE }, Account("modegua").room.troom.scores);
		}
	}

	// Body parts: the round's skill; a human out watches the round go on.
	[Fact]
	public void InBodyPartsAHumanOutWatches()
	{
		using (var bob = new Second("modebob"))
		using (var cal = new Second("modeboc"))
		{
			Round("modeboa", 34, bob, cal);
			Assert.Equal(600, Skills()[0]);
			Attack(cal, Game.player.id, 2);
			Assert.True(RunUntil(() => Game._observeAtDead));
			Assert.True(RunUntil(() => !Game.controller.activeSelf));
			Assert.Equal(GameRoom.START, Room.state);
		}
	}

	// The escape: the human takes the secret key (the exit's mark and music), then gets out by the exit: the humans win.
	[Fact]
	public void TheHumanEscapesWithTheKey()
	{
		using (var bob = new Second("modeesb"))
		{
			Round("modeesa", 37, bob);
			var manager = (ModeManager37)Room.modeManager;
			Assert.True(Game.escapePanel.gameObject.activeSelf);
			Run(0.5);
			Walk(3, () => manager.playerHasKey);
			Assert.Equal("Game_Main_HS_exit", Music());
			Walk(3, () => Room.state == GameRoom.GAME_END);
			Assert.Equal(GameRoom.HUMAN, Room.troom.winnerTeam);
			lock (Lobby.Server) Assert.True(Account("modeesa").escaped);
		}
	}

	// The master and the pets: a pet walks only left and right, cannot hit the master, and has the pets' mission.
	[Fact]
	public void TheMastersPets()
	{
		using (var bob = new Second("modemab"))
		{
			RoundAsOni("modemaa", 38, bob);
			Assert.Equal(new[] { 0, 2 }, Room.modeManager.GetAvailableMove());
			Assert.False(Room.modeManager.IsAttackable(Game.player, Game.GetUnitByPlayerID(bob.id)));
			Assert.True(RunUntil(() => Game.defense2Mission.GetCurMission() == LocalizerUtility.Localized("Mode38PetMission")));
		}
	}

	// The lobby's guide (an NPC dialog) shows on the player's first lobby only.
	[Fact]
	public void TheLobbyGuideShowsOnce()
	{
		Enter("tutolia");
		NPCDialog guide = null;
		Assert.True(RunUntil(() => (guide = UnityEngine.Object.FindObjectsOfType<NPCDialog>().FirstOrDefault(d => d.isActiveAndEnabled)) != null && guide.npcDialogContent.text == "DIALOG_TEXT_1"));
		Enter("tutolia");
		Run(0.5);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<NPCDialog>(), d => d.isActiveAndEnabled);
	}

	// The infection mode's first pick offers its tutorial, played offline (the server hears of no room) to its end: each
	// animation's end (its event, the console's AnimationEnd) and each dialog read leads on; each walk onto a trigger stops
	// the player and plays its animation; the fake arrow's shot; the zombie's turn; back to the lobby. The next pick joins
	// a room.
	[Fact]
	public void TheInfectionTutorial()
	{
		Enter("tutoinf");
		Scene_Lobby.Get().OnClickInfoCell(20);
		Alert<Panel_Alert>().onOK();
		Assert.True(RunUntil(() => Game != null && Room.mode == 100 && Game.terrain.dataID == 6000, 20));
		Assert.IsType<ModeManager_Tutorial_Infection>(Room.modeManager);
		Assert.Equal(1301, Game.player.resourceUnit);
		lock (Lobby.Server) Assert.Null(Account("tutoinf").room);

		// An animation's end; the steps that move the player to a marker of a hidden name stop there (README, "Start").
		void AnimationEnd(bool toAHiddenMarker = false)
		{
			if (toAHiddenMarker)
				Assert.Throws<NullReferenceException>(() => Find<ClientGameEventSender>().AnimationEnd("0"));
			else
				Find<ClientGameEventSender>().AnimationEnd("0");
			Engine.Step();
		}
		void Read(int dialog)
		{
			Assert.True(RunUntil(() => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_" + dialog));
			Game.npcDialog.DialogTouch();
		}
		// The walk stops on the trigger (the controller goes), and the step comes once the player stands.
		void WalkOntoATrigger(int key, Func<bool> step)
		{
			Assert.True(RunUntil(() => Game.controller.activeSelf));
			Walk(key, () => !Game.controller.activeSelf);
			Assert.True(RunUntil(step));
		}
		AnimationEnd();
		Assert.False(Game.controller.activeSelf);
		Read(1016);
		WalkOntoATrigger(2, () => !Game.player.gameObject.activeSelf);
		AnimationEnd();
		Read(1017);
		AnimationEnd(true);
		Read(1018);
		WalkOntoATrigger(3, () => !Game.player.gameObject.activeSelf);
		AnimationEnd();
		Assert.True(RunUntil(() => Game.skillButtons[0].gameObject.activeSelf));
		Game.OnShotFirstSkill();
		Assert.True(RunUntil(() => !Game.skillButtons[0].gameObject.activeSelf));
		AnimationEnd();
		Read(1019);
		AnimationEnd(true);
		Read(1020);
		WalkOntoATrigger(0, () => !Game.skillButtons[0].gameObject.activeSelf);
		AnimationEnd();
		Read(1021);
		AnimationEnd();
		Read(1022);
		AnimationEnd();
		Read(1023);
		AnimationEnd(true);
		Assert.Equal(179, Game.player.resourceUnit);
		Assert.Equal(1, Game.player.unitInfo.enemyTag);
		AnimationEnd();
		Assert.True(Game.controller.activeSelf);
		AnimationEnd();
		Assert.True(RunUntil(() => Find<Scene_Lobby>() != null && Scene_Lobby.Get() != null));
		Scene_Lobby.Get().OnClickInfoCell(20);
		Assert.True(RunUntil(() => Account("tutoinf").room != null));
	}

	// The co-op story's tutorial: offline, its opening dialog and mission; a shot at each of the four switches around the
	// start opens that role's stage (the role's skill, its mission and enemies, the player at the stage's start), its
	// goal's dialog sends the player home; all four cleared, the closing dialog leaves for the lobby.
	[Fact]
	public void TheStoryTutorial()
	{
		Enter("tutosto");
		Scene_Lobby.Get().OnClickInfoCell(22);
		Alert<Panel_Alert>().onOK();
		Assert.True(RunUntil(() => Game != null && Room.mode == 101 && Game.terrain.dataID == 6001, 20));
		Assert.IsType<ModeManager_Tutorial_Story>(Room.modeManager);
		Assert.True(RunUntil(() => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_1100"));
		Assert.True(Game.controller.activeSelf);
		Assert.Equal("DISPLAY_BOX_RUN_TO_DEFENSE_FACILITY", Game.defense2Mission.GetCurMission());
		Game.npcDialog.DialogTouch();
		// A goal walked onto with no stage on (GOAL_1, and back home) clears nothing: the fourth stage still comes. A walk
		// let go as the player reaches a cell ends a cell further.
		Walk(0, () => Game.player.gamePosition.x == 256);
		Walk(3, () => Game.player.gamePosition.y == 352);
		Walk(0, () => Game.player.gamePosition.x == 192);
		Walk(2, () => Game.player.gamePosition.x == 192);
		Walk(1, () => Game.player.gamePosition.y == 256);
		Walk(2, () => Game.player.gamePosition.x == 256);
		Assert.True(RunUntil(() => Game.player.gamePosition == new Vector2(288, 224) && !Game.player.isMoving));

		// Each stage: the way to face its switch, its skill, its first dialog, its mission and its goal's dialog.
		foreach (var (key, skill, dialog, mission, goal) in new[] { (3, 1000, 1110, 1, 1113), (2, 1010, 1130, 2, 1134), (0, 1020, 1140, 3, 1145), (1, 1030, 1120, 4, 1124) })
		{
			Assert.True(RunUntil(() => Game.controller.activeSelf));
			Vector2 way = new[] { Vector2.left, Vector2.up, Vector2.right, Vector2.down }[key];
			Walk(key, () => Game.player.gameDirection == new Vector2(way.x, -way.y));
			Run(1.2);
			Game.OnShotFirstSkill();
			Assert.True(RunUntil(() => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_" + dialog));
			Assert.Equal(skill, Room.modeManager.GetSkills()[0].id);
			Assert.Equal("DISPLAY_BOX_CLEAR_" + mission, Game.defense2Mission.GetCurMission());
			Assert.Contains(Game.units, u => u != null && u.resourceUnit == 1301 + mission);
			Game.npcDialog.DialogTouch();
			// The archer's enemy stands a cell right and two up from the start: a step down and right, then up into it is
			// a fall (its dialog), and reading it brings the player back to the start.
			if (mission == 1)
			{
				Walk(3, () => Game.player.isMoving);
				Run(0.5);
				Walk(2, () => Game.player.isMoving);
				Run(0.5);
				Walk(1, () => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_1112");
				Assert.Equal(40, Game.player.unitInfo.hp);
				Game.npcDialog.DialogTouch();
				Assert.True(RunUntil(() => Game.player.gamePosition == new Vector2(64, 384) && !Game.player.Contains(UnitState.UNIT_STATE_INVINCIBLE, true)));
			}
			Walk(2, () => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_" + goal);
			// The medic's way passes a fallen unit, up again at the touch.
			if (mission == 4) Assert.Contains(Game.units, u => u != null && u.resourceUnit == 1306 && !u.isDefense2Die);
			Game.npcDialog.DialogTouch();
			Assert.False(Game.controller.activeSelf);
		}
		Assert.True(RunUntil(() => Game.npcDialog.isActiveAndEnabled && Game.npcDialog.npcDialogContent.text == "DIALOG_TEXT_1103"));
		Game.npcDialog.DialogTouch();
		Assert.True(RunUntil(() => Find<Scene_Lobby>() != null && Scene_Lobby.Get() != null));
	}

	// A custom map built in mode 12: the master's settings (kept by the room), the second of the three maps, a bigger
	// size, a block picked from the palette and put where the player stands, then the reset that empties the map.
	[Fact]
	public void BuildACustomMap()
	{
		GameRoom room = JoinByMode("custann", 12);
		Assert.IsType<ModeManagerCustom>(Room.modeManager);
		Assert.True(RunUntil(() => Game.terrain.dataID == 312));
		Game.OnClickCustomSetting();
		Game.customMaxPlayers.value = "4 players";
		Game.customHumanSight.value = "middle";
		Game.customAllowArrow.Value = false;
		Game.customGameTime.value = "5 min";
		Game.OnClickSaveCustomSetting();
		Assert.True(RunUntil(() => Room.customHumanSight == 1 && !Room.customAllowArrow && Room.customGameTime == 5));
		lock (Lobby.Server) Assert.Equal(4, room.troom.custom.maxPlayers);

		Game.onClickCustom2();
		Game.OnCustomSizeIncrease();
		Assert.True(RunUntil(() => Game.terrain.dataID == 316));
		Assert.Equal(new[] { 500, 501 }, Skills());
		Run(0.6);
		Game.OnShotFirstSkill();
		Panel_SelectBlock_Alert palette = null;
		Assert.True(RunUntil(() => (palette = Find<Panel_SelectBlock_Alert>()) != null));
		// OK with no block picked closes the palette and keeps the block.
		palette.onOK();
		Assert.True(RunUntil(() => Find<Panel_SelectBlock_Alert>() == null));
		Assert.Equal(101, Game.createItemTileID);
		Run(0.6);
		Game.OnShotFirstSkill();
		Assert.True(RunUntil(() => (palette = Find<Panel_SelectBlock_Alert>()) != null));
		Tap(() => UnityEngine.Object.FindObjectsOfType<Cell_SelectBlock>().First(c => c.itemTile.id == 3).onClick());
		palette.onOK();
		Assert.Equal(3, Game.createItemTileID);
		Run(0.6);
		Game.OnShotSecondSkill();
		Assert.True(RunUntil(() => ((CustomRoom)Account("custann").room).tiles.Count == 1));
		lock (Lobby.Server) Assert.Equal(3, Account("custann").customMaps[1].Single().tileID);
		Assert.Equal(3, Game.terrain.GetItemTile(Game.player.gamePosition).data.id);

		palette.onReset();
		Panel_Alert sure = null;
		Assert.True(RunUntil(() => (sure = UnityEngine.Object.FindObjectsOfType<Panel_Alert>().LastOrDefault(a => a.isActiveAndEnabled && !(a is Panel_SelectBlock_Alert))) != null));
		sure.onOK();
		Assert.True(RunUntil(() => Account("custann").customMaps[1].Count == 0));
	}

	static ModeManager39.ModeInfo Save { get { return ((ModeManager39)Room.modeManager).GetModeInfo(); } }

	// The single story: a first start makes a save and plays the stage; the player's own way back to the waiting room
	// keeps it for a free load; a fall leaves a save that only a paid retry reloads; quitting drops it.
	[Fact]
	public void TheSingleStorysSaves()
	{
		JoinByMode("storyann", 39);
		Assert.IsType<ModeManager39>(Room.modeManager);
		Game.OnClickSingleMenu();
		Assert.True(RunUntil(() => Game.SingleGamePanelPanel.isActiveAndEnabled));
		Game.SingleGamePanelPanel.OnClose();
		Game.OnClickSingleStartGame();
		Assert.True(RunUntil(() => Room.state == GameRoom.START && Game.terrain.dataID == 339));
		lock (Lobby.Server) Assert.NotNull(Account("storyann").single);

		Game.OnClickSingleMenu();
		Assert.True(RunUntil(() => Game.SingleGamePanelPanel.isActiveAndEnabled));
		Find<SinglePanelObject>().OnClickGoToWaitingRoom();
		Alert<Panel_Alert>("Story_Mode_message_event").onOK();
		Assert.True(RunUntil(() => Room.state == GameRoom.WAITING && Save.hasSaveData && Save.normalQuit));
		Game.OnClickSingleLoadGame();
		SinglePanelObject load = null;
		Assert.True(RunUntil(() => (load = UnityEngine.Object.FindObjectsOfType<SinglePanelObject>().FirstOrDefault(o => o.isActiveAndEnabled)) != null));
		load.OnClickNormalQuitLoadStart();
		Assert.True(RunUntil(() => Room.state == GameRoom.START));

		Game.player.SendUnitAttacked(200, false);
		Game.player.SendUnitAttacked(200, false);
		Assert.True(RunUntil(() => Room.state == GameRoom.WAITING && Save.hasSaveData && !Save.normalQuit, 20));
		int gas;
		lock (Lobby.Server) gas = Account("storyann").player.@private.cashMoney;
		Game.OnClickSingleLoadGame();
		Assert.True(RunUntil(() => (load = UnityEngine.Object.FindObjectsOfType<SinglePanelObject>().FirstOrDefault(o => o.isActiveAndEnabled)) != null));
		load.OnClickLoadPanelRetry();
		Alert<Panel_Alert>("Retry for 10 gas?").onOK();
		Assert.True(RunUntil(() => Room.state == GameRoom.START));
		lock (Lobby.Server) Assert.Equal(gas - SingleRoom.NEED_GAS, Account("storyann").player.@private.cashMoney);
	}

	// Without gas for it, a fallen run's retry is refused (the gas popup, nothing sent); quitting drops the save.
	[Fact]
	public void ARetryWithoutGasIsRefused()
	{
		lock (Lobby.Server)
		{
			Account me = Account("storybob");
			me.single = new SingleSave();
			me.player.@private.cashMoney = 0;
		}
		JoinByMode("storybob", 39);
		Assert.True(RunUntil(() => Save.hasSaveData && !Save.normalQuit));
		Game.OnClickSingleLoadGame();
		SinglePanelObject load = null;
		Assert.True(RunUntil(() => (load = UnityEngine.Object.FindObjectsOfType<SinglePanelObject>().FirstOrDefault(o => o.isActiveAndEnabled)) != null));
		load.OnClickLoadPanelRetry();
		Assert.True(RunUntil(() => Find<Popup_Gas>() != null));
		lock (Lobby.Server) Assert.Equal(0, Account("storybob").singleAsk);

		load.OnClickLoadPanelQuit();
		Alert<Panel_Alert>("Quit the story? Its save is lost.").onOK();
		Assert.True(RunUntil(() => !Save.hasSaveData));
		lock (Lobby.Server) Assert.Null(Account("storybob").single);
	}

	// The kindergarten class: the command attack on a hero in the waiting room picks it (the room's players carry the
	// role); the round gives the hero's skill; the master's skip of a cut-scene ends the play time.
	[Fact]
	public void TheKindergartenClass()
	{
		using (var bob = new Second("kinderbob"))
		{
			GameRoom room = JoinByMode("kinderann", 41);
			Assert.IsType<ModeManager41>(Room.modeManager);
			bob.Join(room.troom.id);
			Assert.True(RunUntil(() => Game.units.Any(u => u != null && u.resourceUnit == KindergartenRoom.FIRST_HERO) && Game.GetUnitByPlayerID(bob.id) != null));
			Assert.Equal(new[] { 4100, 0 }, Skills());
			Run(1.2);
			Game.OnShotFirstSkill();
			Assert.True(RunUntil(() => Room.myTPlayer.game.role > 0));
			int role = Room.myTPlayer.game.role;
			lock (Lobby.Server) Assert.Equal(role, room.TPlayerOf(Account("kinderann")).game.role);

			Game.OnClickStartGame();
			Assert.True(RunUntil(() => Room.state == GameRoom.START && Game.terrain.dataID == 341));
			Assert.Equal(new[] { 4100 + role, 0 }, Skills());
			Program.handlers.Command("cutscene " + room.troom.id + " 2");
			Assert.True(RunUntil(() => Game.isDuringEffect));
			Game.OnClickSkipCredits();
			Assert.True(RunUntil(() => Room.state == GameRoom.GAME_END));
		}
	}

	// The co-op story: the first pick declines the tutorial and joins; a shot at a role unit picks the role (in a room
	// of four one player's only); the round gives the role's skills and brings the boss in with its life shown; a
	// fallen player gets up by the revive's taps; a skip ends the cut-scene.
	[Fact]
	public void TheCoopStory()
	{
		Enter("coopann");
		Scene_Lobby.Get().OnClickInfoCell(22);
		Alert<Panel_Alert>().onCancel();
		Assert.True(RunUntil(() => Game != null && Game.player != null && Game.player.id != 0 && Room.mode == 22, 20));
		Assert.IsType<ModeManager22>(Room.modeManager);
		Assert.True(RunUntil(() => Game.units.Any(u => u != null && u.resourceUnit == CoopRoom.FIRST_ROLE_UNIT)));
		Run(1.2);
		Game.OnShotFirstSkill();
		Assert.True(RunUntil(() => Room.myTPlayer.game.role == 1));
		GameRoom room;
		lock (Lobby.Server) room = Account("coopann").room;
		Game.OnClickGameSetting();
		UnityEngine.Object.FindObjectsOfType<UIPopupList>().First(p => p.name == "_roundList").value = "lb_DF9";
		Find<Panel_GameSetting>().OnClickOk();
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<UISprite>().First(s => s.name == "_mapDifficulty").spriteName == "cche_9"));
		lock (Lobby.Server) Assert.Equal(914, room.troom.selectedMap);

		using (var bob = new Second("coopbob"))
		{
			bob.Join(room.troom.id);
			long roleUnit = Game.units.First(u => u != null && u.resourceUnit == CoopRoom.FIRST_ROLE_UNIT).id;
			bob.Send(Packet.Type.SkillAttacked, new SkillAttacked { skillID = 100, unitIDs = { roleUnit } });
			Run(0.5);
			lock (Lobby.Server) Assert.Equal(0, room.TPlayerOf(bob.account).game.role);

			Game.OnClickStartGame();
			Assert.True(RunUntil(() => Room.state == GameRoom.START && Game.terrain.dataID == 914));
			Assert.Equal(new[] { 1000, 0 }, Skills());
			Assert.True(RunUntil(() => Game.defense2BossHP.isActiveAndEnabled));

			Game.player.SendUnitAttacked(200, false);
			Game.player.SendUnitAttacked(200, false);
			Assert.True(RunUntil(() => Game.respawnAooni.isPlaying));
			for (int i = 0; i < 5; i++)
				Game.respawnAooni.OnTouchUI();
			Assert.True(RunUntil(() => !Game.player.Contains(UnitState.UNIT_STATE_DEAD, true) && Game.player.unitInfo.hp == 100));
			lock (Lobby.Server) Assert.Equal(100, room.units[Account("coopann")].hp);

			Program.handlers.Command("cutscene " + room.troom.id + " 2");
			Assert.True(RunUntil(() => Game.isDuringEffect));
			Game.OnClickSkipCredits();
			Assert.True(RunUntil(() => !Game.isDuringEffect));
		}
	}
}
