/*
 * Runs a role-selection mode for a room. At start, and whenever the room returns to WAITING, it
 * sends a hero-select custom event. While the room is WAITING or START_SOON, it tints each role
 * unit in the scene by how many players hold that role. Unit updates and room state changes both
 * rerun the tinting. The first run waits until the player unit exists and has run Start. The class
 * also handles per-state scene cleanup, picks the skill pair from start state and role, switches
 * off the mask quad and decides when the skip button is shown.
 */
using DG.Tweening;
using lesiam;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeManager41 : ModeManagerBase
{
	private const string NOT_SELECTED = "down_idle";
	private const string SELECTED = "selected";
	private const string DUPLICATED = "over";

	public ModeManager41(Room room) : base(room) { }

	public override void Start()
	{
		FireCustomEvent msg = new FireCustomEvent();
		msg.type = (int)(Constants.Common.LOCAL_EVENT_HERO_SELECT_INFO);
		ClientManager.SendPacket(Packet.Type.NAVI_FIRE_CUSTOM_EVENT, msg);

		Utility.StartCoroutine(UpdateRoleInfoAtStart());
	}

	/// <summary>
	/// Polls at each end of frame until scene.player is set and its Start has run, then waits one
	/// more frame before the first tinting pass.
	/// </summary>
	IEnumerator UpdateRoleInfoAtStart()
	{
		yield return new WaitForEndOfFrame();
		while (scene.player == null)
		    yield return new WaitForEndOfFrame();
		while (scene.player.isStartCalled == false)
		    yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		UpdateRoleInfo();
	}

	public override void HandleUnitUpdated(UnitUpdated p)
	{
		UpdateRoleInfo();
	}

	public override void HandleRoomStateChanged(TRoom p)
	{
		UpdateRoleInfo();
	}

	private void UpdateRoleInfo()
	{
		if(room == null)
			return;

		if(room.state != Room.State.WAITING && room.state != Room.State.START_SOON)
			return;

		if(room.troom == null)
			return;
		
		// Counts players per role index; a role outside 0 to ROLE_MAX_COUNT-1 is counted as role
		// 0, so roles -1 and 0 both add to slot 0.
		int[] roleListCount = new int[(int)Constants.HR_Role_Select_DataID.ROLE_MAX_COUNT];
		List<TPlayer> players = room.troom.players;

		for (int i=0; i<players.Count; ++i)
		{
			TPlayer p = players[i];
			int role = p.game.role;

			if(role < 0 || role >= roleListCount.Length)
				role = 0;

			roleListCount[role]++;
		}

		if(scene == null)
			return;

		List<MovableUnit> units = scene.units;

		for (int i=0; i<units.Count; ++i)
		{
			MovableUnit unit = units[i];
			if(unit == null)
				continue;

			// Only units of type 1 whose resource maps to a role are tinted; others keep their
			// colour.
			if(unit.unitInfo.type != 1)
				continue;

			if(Constants.HR_Role_Select_DataID.IsHRRoleUnit(unit.resourceUnit) == false)
				continue;

			// The mapped role indexes roleListCount directly, so it must lie within
			// ROLE_MAX_COUNT.
			int role = Constants.HR_Role_Select_DataID.UnitIDToRole(unit.resourceUnit);
			int roleCount = roleListCount[role];
			
			// With no player on the role the offset is 0. With one player, every channel drops by
			// 0.6. With two or more, red drops only 0.4 while green and blue drop 0.8, so a shared
			// role shows redder.
			if(roleCount <= 0)
				unit.sprite.fxRGB.SetRGB(true, 0f, 0f, 0f);
			else if(roleCount == 1)
				unit.sprite.fxRGB.SetRGB(true, -0.6f, -0.6f, -0.6f);
			else
				unit.sprite.fxRGB.SetRGB(true, -0.4f, -0.8f, -0.8f);
		}
	}

	public override void RefreshGUI()
	{
		if(scene != null)
			Utility.SetActive(scene.defense2Score, false);

		Utility.SetActive(scene.defense2Mission, room.isStarted);

		ResourceMap map = ResourceManager.Get().getMapByID(scene.terrain.dataID);
		if(map != null)
			scene.defense2Mission.SetMission(map.desc, true);
	}

	public override void HandleBeginState(int state)
	{
		base.HandleBeginState(state);

		// The hero-select event is resent each time this state begins while the room is WAITING;
		// in any other room state the boss panel is hidden instead.
		if (room.state == Room.State.WAITING)
		{
			FireCustomEvent msg = new FireCustomEvent();
			msg.type = (int)(Constants.Common.LOCAL_EVENT_HERO_SELECT_INFO);
			ClientManager.SendPacket(Packet.Type.NAVI_FIRE_CUSTOM_EVENT, msg);
		}
		else if (scene.halloweenBossPanel != null)
		{
			// boss ui close
			Utility.SetActive(scene.halloweenBossPanel, false);
		}

		if (state == Room.State.GAME_WILL_END)
		{
			scene.EndBackground();
			MyPlayerUnit myPlayer = scene.player;
			scene.followCamera.SetTarget(myPlayer.gameObject);
			Utility.SetActive(scene.progressPanel, false);
		}
		else if (state == Room.State.WAITING)
		{
			AudioController.StopMusic();
			AudioController.StopAll();
			scene.followCamera.SetTarget(null);
		}
		else if (state == Room.State.START)
		{
			if (scene.ObserverMode) 
				scene.OnClickNextObserve();
		}
		else if (state == Room.State.ROUND_END)
		{
			Utility.SetActive(scene.defense2BossHP, false);
			Utility.SetActive(scene.defense2BossHP2[0], false);
			Utility.SetActive(scene.defense2BossHP2[1], false);

			scene.RefreshMedicPanel();

			// Tweens on the zombie object's transform are paused before the object is deactivated.
			scene.threeHeadZombieObject.transform.DOPause();
			scene.threeHeadZombieObject.SetActive(false);
		}
		else if (state == Room.State.GAME_END)
		{
			// While credits are running, the whole game-end cleanup is skipped.
			if (scene.duringCredits == true)
				return;

			scene.DF2EP2DirectingClear();
			scene.DF2EP3DirectingClear();
			scene.DestroyWarning();
			scene.roundResultPanel.Hide();

			// Unused assets are released only after the directing and warning objects above are
			// cleared.
			Resources.UnloadUnusedAssets();
			scene.EndBackground();
			scene.followCamera.SetTarget(null);
		}
	}

	public override bool NearZombie(MovableUnit unit)
	{
		return false;
	}

	/// <summary>
	/// Before the start, the player gets the attack skill plus scene.oneshotSkill. After it, the
	/// player gets role skills unless they ride a vehicle with at least one partner, which yields
	/// two empty slots.
	/// </summary>
	public override ResourceSkill[] GetSkills()
	{
		if(room.isStarted == false)
			return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_COMMAND_ATTACK), scene.oneshotSkill };

		if(scene.player == null || scene.player.vehicle == null)
			return GetSkills(room.myTPlayer.game.role);

		if(scene.player.vehicle.partners.Count <= 0)
			return GetSkills(room.myTPlayer.game.role);

		return new ResourceSkill[2];
	}

	/// <summary>
	/// Maps a role to its own skill in slot 0 with slot 1 empty; any other role falls back to
	/// attack plus the one-shot skill.
	/// </summary>
	private ResourceSkill[] GetSkills(int role)
	{
		switch(role)
		{
			case (int)Constants.HR_Role_Select_DataID.ROLE1:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_HR_SKILL_1), null };

			case (int)Constants.HR_Role_Select_DataID.ROLE2:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_HR_SKILL_2), null };

			case (int)Constants.HR_Role_Select_DataID.ROLE3:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_HR_SKILL_3), null };

			case (int)Constants.HR_Role_Select_DataID.ROLE4:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_HR_SKILL_4), null };

			case (int)Constants.HR_Role_Select_DataID.ROLE5:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_HR_SKILL_5), null };

			default:
				return new ResourceSkill[] { ResourceManager.Get().getSkillByID((int)Constants.Command_DataID.SKILL_ID_COMMAND_ATTACK), scene.oneshotSkill };
		}
	}

	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad,ref bool enableMask)
	{
		// Base values for range and mask type are kept; only the quad and the mask itself are
		// forced off.
		base.GetMaskInfo(ref range, ref maskType, ref showQuad,ref enableMask);
		showQuad = false;
		enableMask = false;
	}
		
	/// <summary>
	/// The skip button shows only during an effect, and never for observers.
	/// </summary>
	public override bool EnableSkipBtn()
	{
		if (scene.isDuringEffect == false)
			return false;

		if (scene.ObserverMode == true)
			return false;
		
		return true;
	}

	public override void OnClickSkipBtn()
	{
		base.OnClickSkipBtn();

		// Fires the playtime-skip event after the base handling, then hides the credit skip
		// button.
		FireCustomEvent msg = new FireCustomEvent();
		msg.type = (int)(Constants.Common.LOCAL_EVENT_PLAYTIME_SKIP);
		ClientManager.SendPacket(Packet.Type.NAVI_FIRE_CUSTOM_EVENT, msg);
		
		scene.skipCreditBtn.SetActive(false);
	}
}
