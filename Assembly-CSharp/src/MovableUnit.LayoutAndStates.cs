using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using lesiam;

public partial class MovableUnit : UnitBase, EventListener
{
	public virtual void updateLayout(bool forceUpdate = false, bool updateLabels = false)
	{
		// Tiny fish skip every layout change, so their labels, shadow and bars keep whatever state
		// they already had.
		if (_resourceUnit != null && ResourceUnit.IsTinyFish(_resourceUnit.id))
		{
			return;
		}
		Room room = GameManager.Get().room;
		lesiam.TPlayer tPlayer = room.GetTPlayerByID(unitInfo.playerID);
		// Each check below can override the ones before it. Reordering them changes which rule
		// wins.
		bool nameActive = true;
		bool shadowActive = showShadow;
		if (Contains(UnitState.UNIT_STATE_BOX, true) || Contains(UnitState.UNIT_STATE_CLOAKING, true) || Contains(UnitState.UNIT_STATE_CLEARED, true))
		{
			nameActive = false;
			shadowActive = false;
		}
		// The shadow state turns the shadow back on even when box, cloaking or cleared turned it
		// off.
		if (Contains(UnitState.UNIT_STATE_SHADOW, true))
		{
			shadowActive = true;
		}
		MyPlayerUnit myPlayerUnit = GameManager.Get().myPlayerUnit;
		// Units of another side are unnamed unless their enemyTag is 2.
		if (myPlayerUnit.unitInfo.enemyTag != unitInfo.enemyTag && unitInfo.enemyTag != 2)
		{
			nameActive = false;
		}
		else if (_resourceUnit != null)
		{
			nameActive = _showName;
		}
		// The mode manager gets the last say over the flags above, but the observer,
		// missing-player, pet and double-ride checks below still override it.
		nameActive = Scene_Game.Get().room.modeManager.ShowUnitName(this, nameActive);
		if (Scene_Game.Get().ObserverMode && unitInfo.clanPerm == 0)
		{
			nameActive = true;
		}
		if (unitInfo.clanPerm == 0 && tPlayer == null)
		{
			nameActive = false;
		}
		if (isPet && isTransparent)
		{
			nameActive = false;
		}
		// On a double-ride vehicle the name is shown by the vehicle, so this unit's own name and
		// hp bar are hidden to avoid showing them twice.
		if (_playerUnit != null && _playerUnit.vehicle is DoubleRideUnit)
		{
			((DoubleRideUnit)_playerUnit.vehicle).SetNameLabel(!isCorpse && nameActive);
			nameActive = false;
			Utility.SetActive(_hpBar, false);
		}
		if (!Constants.SpawnUnit.IsSpawnUnit(resourceUnit))
		{
			Utility.SetActive(_nameLabel, !isCorpse && nameActive);
			Utility.SetActive(_clanLabel, !isCorpse && nameActive);
			Utility.SetActive(_loverLabel, !isCorpse && nameActive);
			Utility.SetActive(_nameEmblem, !isCorpse && nameActive && unitInfo.clanPerm == 0);
			_clanPlane.SetActive(!isCorpse && nameActive && unitInfo.clanPerm == 0);
		}
		_shadowSprite.SetActive(!GameManager.Get().HideShadow && (!isCorpse && !isTransparent && shadowActive));
		// This runs after the general shadow rule so a resource's disableShadow always wins.
		if (_resourceUnit != null && _resourceUnit.disableShadow)
		{
			_shadowSprite.SetActive(false);
		}
		// A visible shadow hides the corpse object.
		if (Utility.IsActive(_shadowSprite) && _corpse != null)
		{
			_corpse.gameObject.SetActive(false);
		}
		updateLabelPosition(forceUpdate);
		_emblem.gameObject.SetActive(isShowEmblem);
		Utility.SetActive(_wing, !isCorpse && !isTransparent && showWing);
		if (_aura != null)
		{
			_aura.gameObject.SetActive(!isCorpse && !isTransparent && showAura);
		}
		if (_transparentWing != null)
		{
			Utility.SetActive(_transparentWing, !isCorpse && isTransparent && showWing);
		}
		// The render queue is only rebuilt when the room's started flag flips, not on every layout
		// call.
		if (_isStarted != room.isStarted)
		{
			_isStarted = room.isStarted;
			UpdateRenderQueue();
		}
		// This comes after the label toggles above so that BJModeLevel2 always hides names and
		// emblems, whatever they decided.
		if (GameManager.Get().BJModeLevel2)
		{
			Utility.SetActive(_nameLabel, false);
			Utility.SetActive(_nameEmblem, false);
			Utility.SetActive(_loverLabel, false);
			_clanPlane.SetActive(false);
			_emblem.gameObject.SetActive(false);
		}
		if (_playerUnit != null && _playerUnit.pet != null)
		{
			_playerUnit.pet.updateLayout(false, false);
		}
		if (_defense2Die != null && _playerUnit != null && !(_playerUnit.vehicle is DoubleRideUnit))
		{
			_defense2Die.gameObject.SetActive(isDefense2Die);
		}
		if (_civilWarHP != null)
		{
			// In room mode 25 the team bars replace the regular hp bar. The bar group shows only
			// while the unit is damaged.
			if (room.mode == 25)
			{
				Utility.SetActive(_civilWarHP, unitInfo.hp != unitInfo.maxHp);
				if (unitInfo != null)
				{
					if (unitInfo.enemyTag == 1)
					{
						if ((unitInfo.status & 4) == 0)
						{
							// This is float division. If maxHp is 0 it gives NaN or infinity
							// rather than throwing.
							_civilWarHpZombie.SetValue((float)unitInfo.hp / (float)unitInfo.maxHp);
							Utility.SetActive(_civilWarHpZombie, true);
							Utility.SetActive(_civilWarHpRed, false);
							Utility.SetActive(_civilWarHpBlue, false);
						}
						else
						{
							Utility.SetActive(_civilWarHpZombie, false);
							Utility.SetActive(_civilWarHpRed, false);
							Utility.SetActive(_civilWarHpBlue, false);
							Utility.SetActive(_civilWarHP, false);
						}
					}
					else
					{
						lesiam.TPlayer civilWarPlayer = room.GetTPlayerByID(unitInfo.playerID);
						if (civilWarPlayer != null)
						{
							// Players on team index 0 get the red bar, and all other teams get the
							// blue bar.
							if (civilWarPlayer.Team.Index != 0)
							{
								_civilWarHpBlue.SetValue((float)unitInfo.hp / (float)unitInfo.maxHp);
								Utility.SetActive(_civilWarHpRed, false);
								Utility.SetActive(_civilWarHpBlue, true);
							}
							else
							{
								_civilWarHpRed.SetValue((float)unitInfo.hp / (float)unitInfo.maxHp);
								Utility.SetActive(_civilWarHpRed, true);
								Utility.SetActive(_civilWarHpBlue, false);
							}
							Utility.SetActive(_civilWarHpZombie, false);
						}
					}
				}
				Utility.SetActive(_hpBar, false);
			}
			else
			{
				Utility.SetActive(_civilWarHP, false);
			}
		}
		// Label text is rebuilt only on request, and only for players with a clan.
		if (updateLabels && unitInfo.clanPerm == 0 && tPlayer != null && tPlayer.Clan != null)
		{
			_nameLabel.text = Utility.NickColor(GetNick(), tPlayer.Clan.Color);
			_clanLabel.text = !string.IsNullOrEmpty(tPlayer.Clan.Name) ? tPlayer.Clan.Name : null;
		}
	}

	protected void UpdateRenderQueue()
	{
		// The hp bar is drawn 5 queues later, at 3011, so it renders over the name label and
		// balloon at 3006. These are shared materials, so every unit using them is affected.
		int num = 3006;
		if (_nameLabel != null)
		{
			_nameLabel.GetComponent<Renderer>().sharedMaterial.renderQueue = num;
		}
		if (_hpBar != null)
		{
			Material[] sharedMaterials = _hpBar.GetComponent<MeshRenderer>().sharedMaterials;
			if (sharedMaterials != null)
			{
				for (int i = 0; i < sharedMaterials.Length; i++)
				{
					sharedMaterials[i].renderQueue = num + 5;
				}
			}
		}
		if (_balloonSprite != null)
		{
			_balloonSprite.renderQueue = num;
		}
	}

	public bool CanSee(MovableUnit target)
	{
		// This is checked first so a unit in the shadow state can still see itself.
		if (this == target)
		{
			return true;
		}
		if (target.Contains(UnitState.UNIT_STATE_SHADOW) && target.unitAnimator == null && !target._duringDieEffect)
		{
			return false;
		}
		// A visibleEnemyTag of -1 means every side can see the target.
		if (target.unitInfo.visibleEnemyTag == -1)
		{
			return true;
		}
		return target.unitInfo.visibleEnemyTag == _unitInfo.enemyTag;
	}

	public bool Contains(UnitFlag flag)
	{
		if (unitInfo == null)
		{
			return false;
		}
		return (unitInfo.unitFlag & (int)flag) != 0;
	}

	public bool Contains(UnitState stateToFind, bool useVehicle = true)
	{
		// A rider reports the state of the vehicle's master when the master is the local player.
		// It reports the local player's state when the local player is a partner. Moving is always
		// read from the unit itself.
		if (_playerUnit != null && _playerUnit.vehicle != null && useVehicle && stateToFind != UnitState.UNIT_STATE_MOVING)
		{
			PlayerUnit playerUnit = _playerUnit.vehicle.GetMaster();
			if (playerUnit != null)
			{
				if (playerUnit.isMe)
				{
					return ((int)playerUnit.state & (int)stateToFind) != 0;
				}
				MyPlayerUnit myPlayerUnit = Scene_Game.Get().player;
				if (myPlayerUnit != null && playerUnit.vehicle.partners.Contains(myPlayerUnit))
				{
					return ((int)myPlayerUnit.state & (int)stateToFind) != 0;
				}
			}
		}
		return ((int)state & (int)stateToFind) != 0;
	}

	protected void Add(UnitState newState, bool sendToServer = false)
	{
		// Without unit info, state changes are ignored and nothing is sent.
		if (unitInfo == null)
		{
			return;
		}
		state = (int)state | (int)newState;
		// Only the local player pushes its state, through a move message.
		if (sendToServer && this is MyPlayerUnit)
		{
			MyPlayerUnit myPlayerUnit = this as MyPlayerUnit;
			myPlayerUnit.SendMove();
		}
	}

	protected void Remove(UnitState stateToRemove, bool sendToServer = false)
	{
		if (unitInfo == null)
		{
			return;
		}
		state &= ~(int)stateToRemove;
		if (sendToServer && this is MyPlayerUnit)
		{
			MyPlayerUnit myPlayerUnit = this as MyPlayerUnit;
			myPlayerUnit.SendMove();
		}
	}

#if LEFT_OUT_TRANSPLANT // calls names the project lacks; callers use dash (MovableUnit.Dash.cs)
	public IEnumerator Dash(ResourceSkill skill)
	{
		_isDashing = true;
		int num = (int)skill.targetTo;
		float skillRange = skill.effect * 0.01f;
		SkillEffectInfo targetEffect = skill.GetResourceSkillActor().targetEffect;
		// The start and target are copied here so the delayed range event uses the positions from
		// when the dash began.
		Vector3 dashStartPosition2 = position;
		Vector3 dashTargetPosition2 = dashTargetPosition;
		JSRunner.AddAction(skill.actionEventName, delegate
		{
			DashSkillRangeEvent(dashStartPosition2, dashTargetPosition2, num, skillRange, targetEffect);
		});
		_dashTracker.SetFlippedScaleX(flipX);
		_dashTracker.localPosition = Vector3.zero;
		_dashTracker.localEulerAngles = new Vector3(0f, 0f, Utility.AngleBetweenTwoPointsWithAxis(position, dashTargetPosition, _dashVectorStandard));
		_dashTracker.gameObject.SetActive(true);
		// When the target is within effective distance, the tracker is offset back by stepEffect /
		// 100. For example, 150 gives -1.5.
		if (skill.effectiveDistance >= Vector3.Distance(dashStartPosition2, dashTargetPosition2))
		{
			_dashTracker.DOLocalMove(new Vector3(0f - skill.stepEffect * 0.01f, 0f, 0f), skill.effectiveDistance, false).SetEase(Ease.OutExpo);
		}
		else
		{
			_dashTracker.DOLocalMove(Vector3.zero, skill.effectiveDistance, false).SetEase(Ease.OutExpo);
		}
		// The coroutine ends at once. Motion is left to the tween, and _isDashing stays true until
		// StopDash.
		yield break;
	}
#endif

	public void StopDash()
	{
		_isDashing = false;
	}

	public void SetInvincible(bool set)
	{
		// Only the local player sets invincibility. The change resets _attackedIn and is sent to
		// the server.
		if (!isMe)
		{
			return;
		}
		_attackedIn = -1f;
		if (set)
		{
			Add(UnitState.UNIT_STATE_INVINCIBLE, true);
		}
		else
		{
			Remove(UnitState.UNIT_STATE_INVINCIBLE, true);
		}
	}

	public void SuccessRespawn()
	{
		if (isMe && isActiveAndEnabled)
		{
			StartCoroutine(MyUnitRespawnDelay());
		}
		SetMedicHealing(false);
		if (unitInfo.enemyTag == 1)
		{
			AudioController.Play(Module1.pr<string>(4142435608u));
		}
	}

	public void OnTryRespawn()
	{
		if (Contains(UnitState.UNIT_STATE_DEAD) && Constants.EnemyTag.IsHuman(unitInfo.enemyTag) && Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode))
		{
			SetMedicHealing(true);
			// Medic respawn is tried with a 3-second delay, and only for dead humans in
			// medic-respawn modes.
			TryRespawn(3f, true);
		}
	}
}
