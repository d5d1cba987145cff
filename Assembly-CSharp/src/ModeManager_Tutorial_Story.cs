/*
 * Runs a single-map offline tutorial. The player starts at a home area and attacks a switch unit
 * to enter one of four stages. Entering a stage equips that stage's skill, creates its enemies
 * from ENEMY-named map objects and teleports the player to the stage's spawn point. Reaching a
 * goal, or a dialog or skip action, sends the player home through ReturnToHome. _curStage,
 * _curSpawnPos, _curNPCUnit and _stageUnits describe the running stage and are reset between
 * stages, while _clearsStage builds up until every stage is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModeManager_Tutorial_Story : ModeManager_Offline
{
	/// <summary>
	/// NULL means no stage is running; COUNT (4) is the number of stages ReturnToHome requires in
	/// _clearsStage before the final dialog.
	/// </summary>
	enum STAGE
	{
		NULL = -1,
		ARCHER,
		FIREMAN,
		CHAIRMAN,
		MEDIC,
		COUNT
	}

	private const int MAP_ID = 6001;

	private const float FADE_TIME = 1f;

	// Unit
	private const int PLAYER_UNIT_HUMAN = 1301;
	private const int MISSION_UNIT_ARCHER = 1302;
	private const int MISSION_UNIT_CHAIRMAN = 1303;
	private const int MISSION_UNIT_FIREMAN = 1304;
	private const int MISSION_UNIT_MEDIC_1 = 1305;
	private const int MISSION_UNIT_MEDIC_2 = 1306;

	// Switch
	private const int SWITCH_ARCHER_ID = 1011;
	private const int SWITCH_MEDIC_ID = 1012;
	private const int SWITCH_CHAIR_ID = 1013;
	private const int SWITCH_FIRE_ID = 1014;

	// NPC
	private const int NPC_ARCHER_ID = 5204;
	private const int NPC_MEDIC_ID = 5201;
	private const int NPC_CHAIR_ID = 5200;
	private const int NPC_FIRE_ID = 5203;

	// Map Object Name
	private const string ENEMY_PREF = "ENEMY";
	private const string EXIT_OBJECT = "EXIT";
	private const string SWITCH_ARCHER_NAME = "SWITCH_C";
	private const string SWITCH_MEDIC_NAME = "SWITCH_D";
	private const string SWITCH_CHAIR_NAME = "SWITCH_E";
	private const string SWITCH_FIRE_NAME = "SWITCH_F";
	private const string SPAWN_ARCHER = "SPAWN_1";
	private const string SPAWN_FIREMAN = "SPAWN_4";
	private const string SPAWN_CHAIRMAN = "SPAWN_3";
	private const string SPAWN_MEDIC = "SPAWN_2";
	private const string GOAL = "GOAL";

	/// <summary>
	/// Set by StartStage, and set back to NULL by ResetStage and ShowEasterEgg; OnClickSkipBtn and
	/// Goal act only while it is not NULL.
	/// </summary>
	private STAGE _curStage;

	/// <summary>
	/// Read by StageOpening and RespawnMyPlayer, so it must be non-null whenever either runs, that
	/// is, during a stage.
	/// </summary>
	private GameObject _curSpawnPos = null;

	/// <summary>
	/// ResetStage never clears this list, so cleared stages carry over across trips home;
	/// HandleMapObjectTouched keeps each stage in it at most once.
	/// </summary>
	private List<STAGE> _clearsStage = new List<STAGE>();

	/// <summary>
	/// Every unit created for the current stage, destroyed by ResetStage.
	/// </summary>
	private List<MovableUnit> _stageUnits = new List<MovableUnit>();

	private MovableUnit _curNPCUnit = null;

	/// <summary>
	/// Holds the most recent StageOpening or dialog-started ReturnToHome so OnClickSkipBtn can stop
	/// it; the ReturnToHome that OnClickSkipBtn itself starts is not stored here.
	/// </summary>
	private Coroutine _playingCoroutine = null;

	/// <summary>
	/// Incremented on every skip press and never reset; ReturnToHome compares it with exactly 10.
	/// </summary>
	private int _skipCount = 0;

	public ModeManager_Tutorial_Story(Room room) : base (room)
	{
	}

	public override void Start ()
	{
		// The map must exist before SpawnSwitch, which reads its object list; ResetStage then puts
		// the mode into its no-stage state before the opening coroutine runs.
		CreateUnitAndMap(PLAYER_UNIT_HUMAN, MAP_ID, true, false);

		SpawnSwitch();

		ResetStage();

		Utility.StartCoroutine(Opening());
	}

	public override void RefreshGUI ()
    {
		Scene_Game.Get().macroPanel.SetActive(false);

		Scene_Game.Get().waitingPanel.SetActive(false);

		SetController(false);
		
		Scene_Game.Get().gameTopPanel.SetActive(false);

		Utility.SetActive(Scene_Game.Get().playersPanel, false);

		Utility.SetActive(Scene_Game.Get().chattingManager, false);
		
		SetSkillButtons(false);
	}

	/// <summary>
	/// The mission box shows only while both the common panel and the controller are active; the
	/// fireman panel additionally requires the fireman stage.
	/// </summary>
	public override void Update (float dt) 
	{	
		base.Update(dt);

		if (Utility.IsActive(Scene_Game.Get().commonPanel) && Utility.IsActive(Scene_Game.Get().controller))
		{
			Utility.SetActive(Scene_Game.Get().defense2Mission, true);

			Utility.SetActive(Scene_Game.Get().defense2Fireman, _curStage == STAGE.FIREMAN);
		}
		else
		{
			Utility.SetActive(Scene_Game.Get().defense2Mission, false);

			Utility.SetActive(Scene_Game.Get().defense2Fireman, false);
		}
	}

	public override void HandleMapObjectTouched (MapData.MapObject mapObject)
	{
		base.HandleMapObjectTouched(mapObject);

		if (mapObject.name.Equals(EXIT_OBJECT))
		{
			Exit();
		}
		else if (mapObject.name.StartsWith(GOAL))
		{
			// A goal touched with no stage running adds nothing here, and Goal then returns early.
			if (_curStage != STAGE.NULL && !_clearsStage.Contains(_curStage))
			{
				_clearsStage.Add(_curStage);
			}

			Goal();
		}
	}

	public override void HandleUnitTouched(MovableUnit unit)
	{
		base.HandleUnitTouched(unit);

		// Medic-2 units start flagged by StartStage; the first touch clears the flag and starts
		// healing, and later touches do nothing because the flag is already cleared.
		if (unit.resourceUnit == MISSION_UNIT_MEDIC_2)
		{
			if (unit.isDefense2Die)
			{
				unit.SetDefense2Die(false);

				unit.SetMedicHealing(true);

				AudioController.Play("PickItem");
			}
		}
	}

	public override bool HandleUnitAttacked(MovableUnit attacker, MovableUnit attacked, int skillId)
	{
		// When the base rejects the attack, none of this mode's handling runs.
		if (!base.HandleUnitAttacked(attacker, attacked, skillId))
		{
			return false;
		}

		if (attacked.isMe)
		{
			HandleMyPlayerAttacked();

			return true;
		}

		// Attacking a switch is how a stage begins.
		if (IsSwitch(attacked.resourceUnit))
		{
			StartStage(attacked.resourceUnit);

			return true;
		}

		return true;
	}

	public override void HandleDialogAction (ResourceDialog dialog, int selection)
	{
		base.HandleDialogAction(dialog, selection);

		ResourceDialog.Action action;

		// A selection of -1 takes the dialog's own action instead of a chosen option's action.
		if (selection == -1)
		{
			action = dialog.action;
		}
		else
		{
			action = dialog.selections[selection].action;
		}

		if (action == ResourceDialog.Action.ExitGame)
		{
			Scene_Game.Get().OnClickSkipCredits();
		}
		else if (action == ResourceDialog.Action.CameraToNPC)
		{
			// Relies on _curNPCUnit, which only StartStage sets.
			Scene_Game.Get().followCamera.SetTarget(_curNPCUnit.gameObject);
		}
		else if (action == ResourceDialog.Action.CameraReset)
		{
			Scene_Game.Get().followCamera.SetTarget(null);
		}
		else if (action == ResourceDialog.Action.ReturnToHome)
		{
			_playingCoroutine = Utility.StartCoroutine(ReturnToHome());
		}
		else if (action == ResourceDialog.Action.Respawn)
		{
			RespawnMyPlayer();
		}
	}

	public override void OnClickSkipBtn ()
	{
		// Counted before anything else, so a skip still counts when no stage is running.
		_skipCount ++;

		base.OnClickSkipBtn();

		Utility.SetActive(scene.npcDialog, false);

		scene.skipCreditBtn.SetActive(false);

		scene.followCamera.SetTarget(null);

		// Stopping the running coroutine keeps a half-finished fade or teleport from continuing
		// alongside the ReturnToHome started below.
		if (_playingCoroutine != null)
		{
			Utility.StopCoroutine(_playingCoroutine);

			_playingCoroutine = null;
		}

		if (_curStage != STAGE.NULL)
		{
			Utility.StartCoroutine(ReturnToHome());
		}
	}

	public override string GetModeMusic (bool nearZombie)
	{
		return "BGM_3";
	}

	/// <summary>
	/// Maps a switch unit id to a skill id, stage, spawn point, NPC and enemies. For example, the
	/// medic switch 1012 equips skill 1030, selects SPAWN_2 and NPC 5201, and creates ENEMY1305 and
	/// ENEMY1306 units. An id matching no switch leaves spawn at -1, and the method returns without
	/// disabling controls.
	/// </summary>
	private void StartStage(int switchID)
	{
		int spawn = -1;

		if (switchID == SWITCH_ARCHER_ID)
		{
			spawn = 1000;

			_curStage = STAGE.ARCHER;

			_curSpawnPos = Scene_Game.Get().terrain.GetMapObjectByName(SPAWN_ARCHER);

			_curNPCUnit = Scene_Game.Get().GetUnitByDataID(NPC_ARCHER_ID);

			_stageUnits.AddRange(SpwanEnemies(MISSION_UNIT_ARCHER));
		}
		else if (switchID == SWITCH_FIRE_ID)
		{
			spawn = 1020;

			_curStage = STAGE.FIREMAN;

			_curSpawnPos = Scene_Game.Get().terrain.GetMapObjectByName(SPAWN_FIREMAN);

			_curNPCUnit = Scene_Game.Get().GetUnitByDataID(NPC_FIRE_ID);

			_stageUnits.AddRange(SpwanEnemies(MISSION_UNIT_FIREMAN));
		}
		else if (switchID == SWITCH_CHAIR_ID)
		{
			spawn = 1010;

			_curStage = STAGE.CHAIRMAN;

			_curSpawnPos =Scene_Game.Get().terrain.GetMapObjectByName(SPAWN_CHAIRMAN);

			_curNPCUnit = Scene_Game.Get().GetUnitByDataID(NPC_CHAIR_ID);

			_stageUnits.AddRange(SpwanEnemies(MISSION_UNIT_CHAIRMAN));
		}
		else if (switchID == SWITCH_MEDIC_ID)
		{
			spawn = 1030;

			_curStage = STAGE.MEDIC;

			_curSpawnPos = Scene_Game.Get().terrain.GetMapObjectByName(SPAWN_MEDIC);

			_curNPCUnit = Scene_Game.Get().GetUnitByDataID(NPC_MEDIC_ID);

			_stageUnits.AddRange(SpwanEnemies(MISSION_UNIT_MEDIC_1));

			// Medic-2 units are flagged with SetDefense2Die so that HandleUnitTouched can revive
			// them.
			List<MovableUnit> successEnemies = SpwanEnemies(MISSION_UNIT_MEDIC_2);

			_stageUnits.AddRange(successEnemies);

			for (int i = 0; i < successEnemies.Count; i ++)
			{
				successEnemies[i].SetDefense2Die(true);
			}
		}

		if (spawn == -1)
		{
			return;
		}

		EquipSkill(spawn, -1);

		// Controls stay off until StageOpening finishes its fades.
		SetController(false);

		SetSkillButtons(false);

		_playingCoroutine = Utility.StartCoroutine(StageOpening());
    }

	/// <summary>
	/// Creates one unit per map object named ENEMY followed by the id. For example, "ENEMY1302"
	/// parses to 1302 and matches the archer id. If the suffix fails to parse, TryParse sets id to
	/// 0, which matches none of the mission unit ids passed in.
	/// </summary>
	private List<MovableUnit> SpwanEnemies(int unitID)
	{
		List<MovableUnit> spawns = new List<MovableUnit>();

		List<MapData.MapObject> mapObjects = Scene_Game.Get().terrain.mapData.mObjects;

		for (int i = 0; i < mapObjects.Count; i ++)
		{
			MapData.MapObject mapObject = mapObjects[i];

			if (!mapObject.name.StartsWith(ENEMY_PREF))
			{
				continue;
			}

			int id = -1;

			int.TryParse(mapObject.name.Substring(ENEMY_PREF.Length), out id);

			if (id == unitID)
			{
				spawns.Add(CreateUnit(id, 1, mapObject.x, mapObject.y));
			}
		}

		return spawns;
	}

	/// <summary>
	/// Creates one switch unit for each map object whose name matches one of the four switch names;
	/// other objects are skipped.
	/// </summary>
	private void SpawnSwitch()
	{
		List<MapData.MapObject> mapObjects = Scene_Game.Get().terrain.mapData.mObjects;

		for (int i = 0; i < mapObjects.Count; i ++)
		{
			MapData.MapObject mapObject = mapObjects[i];

			int spawnID = -1;

			if (mapObject.name.Equals(SWITCH_ARCHER_NAME))
			{
				spawnID = SWITCH_ARCHER_ID;
			}
			else if (mapObject.name.Equals(SWITCH_MEDIC_NAME))
			{
				spawnID = SWITCH_MEDIC_ID;
			}
			else if (mapObject.name.Equals(SWITCH_CHAIR_NAME))
			{
				spawnID = SWITCH_CHAIR_ID;
			}
			else if (mapObject.name.Equals(SWITCH_FIRE_NAME))
			{
				spawnID = SWITCH_FIRE_ID;
			}

			if (spawnID != -1)
			{
				CreateUnit(spawnID, 2, mapObject.x, mapObject.y);
			}
		}
	}

	private bool IsSwitch(int unitID)
	{
		return unitID == SWITCH_ARCHER_ID || unitID == SWITCH_CHAIR_ID || unitID == SWITCH_FIRE_ID || unitID == SWITCH_MEDIC_ID;
	}

	/// <summary>
	/// Puts the mode into its home state. Skill 100 replaces the stage skill, and stage units are
	/// destroyed with null entries skipped. Clearing _shownDialogList lets the stage dialogs show
	/// again on a retry. Invincibility is also removed.
	/// </summary>
	private void ResetStage()
	{
		EquipSkill(100, -1);

		_curStage = STAGE.NULL;

		_curSpawnPos = null;

		for (int i = 0; i < _stageUnits.Count; i ++)
		{
			if (_stageUnits[i] != null)
			{
				_stageUnits[i].destroy();
			}
		}

		_curNPCUnit = null;

		_stageUnits.Clear();

		_shownDialogList.Clear();

		if (Utility.IsActive(scene.npcDialog))
		{
			scene.npcDialog.HideDialog();
		}

		scene.player.SetInvincible(false);

		scene.skipCreditBtn.SetActive(true);

		scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_RUN_TO_DEFENSE_FACILITY"));
	}

	/// <summary>
	/// Fades in over 1.5 s, then shows dialog 1100 and only afterwards gives the player control.
	/// </summary>
	private IEnumerator Opening ()
	{
		scene.FadeIn(1.5f);

		yield return new WaitForSeconds(1.5f);

		scene.npcDialog.ShowClientDialog(1100);

		SetController(true);

		SetSkillButtons(true);

		scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_RUN_TO_DEFENSE_FACILITY"));
	}

	private void Exit()
	{
		scene.npcDialog.ShowClientDialog(1102);
	}

	/// <summary>
	/// Fades out, moves the player while the screen is dark, then fades back in, taking 2 s in
	/// total with FADE_TIME at 1. Only after that does it show the stage's dialog and mission text
	/// and enable controls.
	/// </summary>
	private IEnumerator StageOpening ()
	{
		scene.FadeOut(FADE_TIME);

		yield return new WaitForSeconds(FADE_TIME);

		scene.player.gamePosition = Utility.ToGamePos(_curSpawnPos.transform.localPosition);

		scene.FadeIn(FADE_TIME);

		yield return new WaitForSeconds(FADE_TIME);

		if (_curStage == STAGE.ARCHER)
		{
			scene.npcDialog.ShowClientDialog(1110);

			scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_CLEAR_1"));
		}
		else if (_curStage == STAGE.CHAIRMAN)
		{	
			scene.npcDialog.ShowClientDialog(1130);

			scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_CLEAR_2"));
		}
		else if (_curStage == STAGE.FIREMAN)
		{
			scene.npcDialog.ShowClientDialog(1140);

			scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_CLEAR_3"));
		}
		else if (_curStage == STAGE.MEDIC)
		{
			scene.npcDialog.ShowClientDialog(1120);

			scene.defense2Mission.SetMission(LocalizerUtility.Localized("DISPLAY_BOX_CLEAR_4"));
		}

		SetController(true);

		SetSkillButtons(true);
	}

	/// <summary>
	/// The invincibility set here lasts until RespawnMyPlayer or ResetStage clears it. With no
	/// stage running, no dialog shows, but invincibility is still set.
	/// </summary>
	private void HandleMyPlayerAttacked()
	{
		STAGE cur = _curStage;

		switch (cur)
		{
		case STAGE.ARCHER:
			{
				scene.npcDialog.ShowClientDialog(1112);
			}
			break;
		case STAGE.CHAIRMAN:
			{
				scene.npcDialog.ShowClientDialog(1133);
			}
			break;
		case STAGE.FIREMAN:
			{
				scene.npcDialog.ShowClientDialog(1144);
			}
			break;
		case STAGE.MEDIC:
			{
				scene.npcDialog.ShowClientDialog(1123);
			}
			break;
		}

		scene.player.SetInvincible(true);
	}

	private void RespawnMyPlayer()
	{
		// BlackOut comes before the move so the teleport happens off-screen before the fade-in.
		scene.BlackOut();

		scene.player.gamePosition = Utility.ToGamePos(_curSpawnPos.transform.localPosition);

		scene.FadeIn(FADE_TIME);

		scene.player.SetInvincible(false);
	}

	/// <summary>
	/// Shows the stage's completion dialog and makes the player invincible; it does not itself
	/// return the player home.
	/// </summary>
	private void Goal()
	{
		if (_curStage == STAGE.NULL)
		{
			return;
		}

		switch (_curStage)
		{
		case STAGE.ARCHER:
			{
				scene.npcDialog.ShowClientDialog(1113);
			}
			break;
		case STAGE.CHAIRMAN:
			{	
				scene.npcDialog.ShowClientDialog(1134);
			}
			break;
		case STAGE.FIREMAN:
			{
				scene.npcDialog.ShowClientDialog(1145);
			}
			break;
		case STAGE.MEDIC:
			{
				scene.npcDialog.ShowClientDialog(1124);
			}
			break;
		}

		scene.player.SetInvincible(true);
	}

	private IEnumerator ReturnToHome ()
	{
		SetController(false);

		SetSkillButtons(false);

		scene.FadeOut(FADE_TIME);

		yield return new WaitForSeconds(FADE_TIME);

		// The player is placed at the map's start position facing (0, 1) while the screen is faded
		// out.
		MapData.MapObject startPosition = scene.terrain.mapData.GetStartPosition();

		scene.player.gamePosition = new Vector2(startPosition.x, startPosition.y);

		scene.player.gameDirection = new Vector2(0f, 1f);

		scene.FadeIn(FADE_TIME);
		
		yield return new WaitForSeconds(FADE_TIME);

		// The skip check comes before the clear check. For example, on the tenth skip press the
		// easter egg shows even if all stages are cleared. Because the test is ==, the easter egg
		// shows only on the tenth press, not on later ones.
		if (_skipCount == 10)
		{
			ShowEasterEgg();

			yield break;
		}

		// When all four stages are cleared, dialog 1103 shows, and the stage is neither reset nor
		// are controls re-enabled here.
		if (_clearsStage.Count == (int)STAGE.COUNT)
		{
			scene.npcDialog.ShowClientDialog(1103);

			yield break;
		}

		ResetStage();

		// Waits one frame after ResetStage before giving control back.
		yield return new WaitForEndOfFrame();

		SetController(true);

		SetSkillButtons(true);
	}

	private void ShowEasterEgg()
	{
		GameObject startPoint = Scene_Game.Get().terrain.GetMapObjectByName(EXIT_OBJECT);

		// Unit 249 is created at (0, 0) and then moved to the EXIT object's position, facing left.
		MovableUnit unit = CreateUnit(249, 2, 0, 0);

		unit.gamePosition = Utility.ToGamePos(startPoint.transform.localPosition);

		unit.gameDirection = Vector2.left;

		// Setting the stage to NULL makes later skip presses skip ReturnToHome.
		_curStage = STAGE.NULL;
		
		Scene_Game.Get().npcDialog.ShowClientDialog(1104);
	}
}
