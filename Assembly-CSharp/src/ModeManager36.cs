/*
 * Runs a hunt mode that tracks a prey player ID and a predator player ID. Both IDs are reset to -1
 * while waiting, and SetPreyPredator sets them. Players whose enemy tag is 1 get the smell and
 * speed panels and turn grayscale while shadowed. UseSmellItem starts a countdown that Update
 * decreases each frame. The target smell panel is hidden once the countdown drops below zero or
 * the room is not started.
 */
using UnityEngine;using System;using lesiam;using PathologicalGames;
public class ModeManager36:ModeManagerBase
{
	private int _preyId;

	private int _predatorId;

	private float _smellItemTime;

	public int preyId
	{
		get
		{
			return this._preyId;
		}
	}

	public int predatorId
	{
		get
		{
			return this._predatorId;
		}
	}

	public ModeManager36(Room room)
		: base(room)
	{
	}

	public void SetPreyPredator(int preyId, int predatorId)
	{
		this._preyId = preyId;
		MovableUnit unitByPlayerID = this.scene.GetUnitByPlayerID(this._preyId);
		if (unitByPlayerID != null)
		{
			// This step runs only if a unit exists for the prey ID; the sound and the predator ID
			// are still set either way.
			this.scene.defense2Mission.SetMission(string.Format(LocalizerUtility.Localized("Mission_HuntMurderer1"), unitByPlayerID.name), false);
		}
		AudioController.Play("Clirens_Hack");
		this._predatorId = predatorId;
	}

	public override void RefreshGUI()
	{
		if (this.scene.player != null)
		{
			if (this.scene.player.unitInfo.enemyTag == 1)
			{
				Utility.SetActive(this.scene.panelSmell, true);
				this.scene.NNNSpeedPanel.SetActive(true);
				this.scene.defense2Mission.SetMission(LocalizerUtility.Localized("Mission_HuntMurderer3"), false);
			}
			else
			{
				Utility.SetActive(this.scene.panelSmell, false);
				this.scene.NNNSpeedPanel.SetActive(false);
			}
		}
	}

	public override void HandleBeginState(int state)
	{
		if (state == Room.State.WAITING)
		{
			// Both IDs become -1, so they match until SetPreyPredator assigns them.
			this._predatorId = (this._preyId = -1);
		}
		else if (state == Room.State.START)
		{
			if (!GameManager.Get().BJModeLevel1)
			{
				if (!this.scene.ObserverMode)
				{
					Utility.SetActive(this.scene.defense2Mission, true);
				}
			}
			// Starting at -1 means the first Update subtracts dt and stays below zero, so the
			// target panel begins hidden.
			this._smellItemTime = -1f;
		}
	}

	public override void Update(float dt)
	{
		if (this.scene.player != null)
		{
			if (this.scene.player.unitInfo.enemyTag == 1)
			{
				if (this.scene.player.Contains(UnitState.UNIT_STATE_SHADOW, true))
				{
					this.scene.SetGrayscale(true);
				}
			}
		}
		// The countdown keeps going down past zero, so the panel stays hidden until UseSmellItem
		// resets it.
		this._smellItemTime -= dt;
		if (this._smellItemTime < 0f || !this.room.isStarted)
		{
			Utility.SetActive(this.scene.panelTargetSmell, false);
		}
	}

	public void UseSmellItem(long targetId, float time)
	{
		this._smellItemTime = time;
		// If the IDs are equal, for example both still -1 after waiting, the duration passed in is
		// replaced with 300 seconds.
		if (this._preyId == this._predatorId)
		{
			this._smellItemTime = 300f;
		}
		this.scene.panelTargetSmell.ClearTarget();
		this.scene.panelTargetSmell.AddTarget(targetId);
		Utility.SetActive(this.scene.panelTargetSmell, true);
	}

	public override bool NearZombie(MovableUnit unit)
	{
		// Units with player ID -1 never count as near, even when the base check says they are.
		return base.NearZombie(unit) && unit.unitInfo.playerID != -1L;
	}

	public override string GetModeMusic(bool nearZombie)
	{
		return "Game_Main_HS_gather";
	}

	public override bool ShowUnitName(MovableUnit unit, bool originValue)
	{
		// Ignores originValue: the name shows for the local unit or for any unit that is not
		// transparent.
		return unit.isMe || !unit.isTransparent;
	}

	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
		if (Constants.EnemyTag.IsHuman(this.scene.player.unitInfo.enemyTag))
		{
			// Human players get a range of 0.8; other players keep the range set by the base.
			range = 0.8f;
		}
	}
}
