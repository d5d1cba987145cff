/*
 * Drives a unit's visuals and controls as its states are added and removed. OnStateAdded turns
 * death, shadow, stun and similar states into a downed, corpse or respawn presentation, working on
 * the linked _playerUnit and, for the local player, on the Scene_Game singleton. OnStateRemoved
 * mostly calls Reset, which returns flags, coroutines, colliders and pooled effects to a live,
 * idle state. OnDestroy hands pooled skill effects and the chat balloon back to their pools.
 */
using UnityEngine;
using PathologicalGames;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class MovableUnit: UnitBase, EventListener
{
	public void SetDefense2Die(bool die)
	{
		// Returning early when the value is unchanged skips a redundant updateLayout; clearing the
		// flag does not reactivate the balloon or HP bar.
		if(_isDefense2Die == die)
			return;

		_isDefense2Die = die;
		if(_isDefense2Die)
		{
			Utility.SetActive(_balloonSprite, false);
			Utility.SetActive(_hpBar, false);
		}
		updateLayout();
	}

	#region Event Listener

	public void OnStateAdded(UnitState s)
	{ 
		switch(s)
		{
			case UnitState.UNIT_STATE_DEAD:

				// -1 clears the attacked marker, as Reset and the shadow case also do.
				_attackedIn = -1;

				// Units take the downed path in three cases: tag 1 in mode 21, any unit in mode
				// 30, or a human-tagged unit in a medic respawn mode.
				if((GetUnitTag(unitInfo) == 1 && GameManager.Get().room.mode == 21)
					|| GameManager.Get().room.mode == 30
					|| (Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode) && Constants.EnemyTag.IsHuman(GetUnitTag(unitInfo))))
				{
					if(_playerUnit != null)
					{
						_playerUnit.RemoveAllSkillEffect();

						// In medic respawn modes the vehicle is killed and the unit is marked
						// SetDefense2Die; in the other modes it becomes a corpse.
						if(Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode))
						{
							if(_playerUnit.vehicle != null)
							{
								_playerUnit.vehicle.MakeDead();
							}

							_playerUnit.SetDefense2Die(true);
						}
						else
						{
							_playerUnit.SetCorpse(true);
						}

						// Only the local player gets the grayscale screen and loses its
						// controller; the injury UI appears only in medic respawn modes.
						if(isMe)
						{
							Scene_Game.Get().SetGrayscale(true);
							Scene_Game.Get().SetController(false);

							if(Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode))
							{
								Scene_Game.Get().ShowInjuryUI(true);
							}
						}

						_sprite.Stop();
						if(_transparentSprite != null)
						{
							_transparentSprite.Stop();
						}
					}
				}
				else if(!Contains(UnitFlag.CAN_RESPAWN))
				{
					// A unit without CAN_RESPAWN changes nothing here, except that in mode 39 the
					// screen greys when this unit is a MyPlayerUnit.
					if(GameManager.Get().room.mode == 39)
					{
						MyPlayerUnit myPlayerUnit = this as MyPlayerUnit;
						if(myPlayerUnit != null)
						{
							Scene_Game.Get().SetGrayscale(true);
						}
					}
				}
				else if(GetUnitTag(unitInfo) == 1)
				{
					// A respawnable tag-1 unit asks for a respawn with 5 outside medic respawn
					// modes and mode 25; in those modes it becomes a corpse instead.
					if(!Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode) && GameManager.Get().room.mode != 25)
					{
						TryRespawn(5);
					}
					else if(_playerUnit != null)
					{
						_playerUnit.SetCorpse(true);
					}
				}
				
				break;
			case UnitState.UNIT_STATE_SHADOW:
				
				_attackedIn = -1;
				
				// The death effect plays only when every one of these checks passes.
				if(GameManager.Get().UseHitEffect
					&& Scene_Game.Get().room.mode != 22
					&& _resourceUnit != null
					&& _resourceUnit.useUnitEffect
					&& unitInfo != null
					&& GetUnitTag(unitInfo) == 1)
				{
					ShowEffectDie();
				}
				
				break;
				
			case UnitState.UNIT_STATE_SNOW_SLOW:
				
				if(StoryModeConstants.IsHeroes(Scene_Game.Get().terrain.dataID))
				{
					AudioController.Play(Module1.pp<string>(1448100338u));
				}
				
				break;
			case UnitState.UNIT_STATE_CA_STUN:
				
				// A CA stun uses the same downed treatment as a medic respawn death, but greys the
				// screen only in mode 34.
				SetDefense2Die(true);

				if(isMe)
				{
					Scene_Game.Get().SetController(false);

					if(GameManager.Get().room.mode == 34)
					{
						Scene_Game.Get().SetGrayscale(true);
					}
				}

				_sprite.Stop();
				if(_transparentSprite != null)
				{
					_transparentSprite.Stop();
				}
				break;

			case UnitState.UNIT_STATE_CLEARED:

				Scene_Game.Get().refreshPlayerList(true);
				break;
							
			default:
				break;
		}
	}

	public void OnStateRemoved(UnitState s)
	{
		// Removing DEAD resets here, because the switch below has no DEAD case.
		if(s == UnitState.UNIT_STATE_DEAD)
		{
			Reset();
		}

		switch(s)
		{
			case UnitState.UNIT_STATE_SHADOW:
				
				Reset();
				break;

			case UnitState.UNIT_STATE_SNOW_SLOW:

				if(StoryModeConstants.IsHeroes(Scene_Game.Get().terrain.dataID))
				{
					AudioController.Stop(Module1.ps<string>(1123122643u));
				}
				break;

			case UnitState.UNIT_STATE_BOX:

				// Leaving BOX puts back the unit's resource sprite on both sprites.
				_sprite.resourceSprite = _resourceUnit.sprite;

				if(_transparentSprite != null)
				{
					_transparentSprite.resourceSprite = _resourceUnit.sprite;
				}

				break;

			case UnitState.UNIT_STATE_CLEARED:
				Reset();
				break;
			default:
				break;
		}
	}

	#endregion Event Listener
	/// <summary>
	/// Called when DEAD, SHADOW or CLEARED is removed, to bring the unit back to a normal idle
	/// state.
	/// </summary>
	private void Reset()
	{
		_colliders.Clear();
		if(_playerUnit != null)
		{
			_playerUnit.SetCorpse(false);
			_playerUnit.SetTransparent(false);
			if(_playerUnit.vehicle != null)
			{
				_playerUnit.vehicle.Reset();
			}
			SetMedicHealing(false);
			if(isMe)
			{
				Scene_Game.Get().SetGrayscale(false);
				Scene_Game.Get().SetController(true);
				Scene_Game.Get().SetSkillBtn(true);
			}
		}

		_boxCollider.enabled = false;
		_boxCollider.enabled = true;

		isMoving = false;
		isPushing = false;

		_isDashing = false;
		_isSpinning = false;

		_startBombing = false;
		_endBombing = false;

		_dashVelocityRatio = 1;
		_attackedIn = -1;

		_hpBarTime = -1;
		effectAction = false;
		duringSpecialAction = false;

		_specialActionName = null;
		moveDirection = Vector2.zero;

		pushingDirection = Vector3.zero;
		Utility.SetActive(hpBar, false);
		Utility.SetActive(_balloonSprite, false);

		Utility.SetActive(_medic, false);
		SetDefense2Die(false);
		trailEnabled = false;

		// Each coroutine is stopped and its handle nulled, so a later dash or spin starts fresh.
		if((_dashCoroutine != null))
		{
			StopCoroutine(_dashCoroutine);
		}
		_dashCoroutine = null;

		if((_spinCoroutine != null))
		{
			StopCoroutine(_spinCoroutine);
		}
		_spinCoroutine = null;
		stop();

		moveRatio = 0f;
		gamePosition = gamePosition;
		
		ResetEffect();
	}
	
	/// <summary>
	/// Returns the pooled effect object to poolUnitEffect and clears the hit, die and infection
	/// flags. The FXRGB reset is reserved only on sprites that have fxRGB.
	/// </summary>
	private void ResetEffect()
	{
		if(_effectObj != null)
		{
			Utility.Despawn(Scene_Game.Get().poolUnitEffect, _effectObj, true);
			_effectObj = null;
		}
		
		_duringHitEffect = false;
		_duringDieEffect = false;
		
		if(sprite != null)
		{
			if(sprite.fxRGB != null)
			{
				sprite.ReserveResetFXRGB();
			}
		}

		if(transparentSprite != null)
		{
			if(transparentSprite.fxRGB != null)
			{
				transparentSprite.ReserveResetFXRGB();
			}
		}
		
		_duringInfectionEffect = false;
	}

	/// <summary>
	/// Spawns the chat balloon.
	/// 풍선의 위치 계산하기.
	/// </summary>
	private void SpawnChatBalloon()
	{
		int chatBalloonPrefabID = GetChatBalloonID(GetUserData(unitInfo));
		// A negative ID falls back to prefab 0, so -1 gives prefab 0.
		if(chatBalloonPrefabID < 0)
		{
			chatBalloonPrefabID = 0;
		}
		
		SpawnPool chatBalloonPool = Scene_Game.Get().poolChatBalloons;
		string chatBalloonPrefabName = ComposePrefabName(Module1.pp<string>(4275591817u), chatBalloonPrefabID);
		
		Transform chatBalloonObj;
		// When the pool has no prefab under the composed name, a fixed fallback prefab is spawned
		// instead.
		if(chatBalloonPool.prefabs.ContainsKey(chatBalloonPrefabName))
		{
			chatBalloonObj = chatBalloonPool.Spawn(chatBalloonPrefabName);
		}
		else
		{
			chatBalloonObj = chatBalloonPool.Spawn(Module1.pq<string>(4035601961u));
		}
		
		if(chatBalloonObj == null)
		{
			// If the spawn fails, the method stops here and _chatBalloon keeps its previous value.
			return;
		}
		
		_chatBalloon = chatBalloonObj.GetComponent<ChatBalloon>();
		_chatBalloon.Initialize(this, chatBalloonPrefabID);

		SetChatMaterial(_chatBalloon.chat, GetMaterialCopy(_nameLabel.material));
		// Sorting order 3007 and a 0.55 scale are applied before the balloon is parented to
		// _chatBalloonCanvas.
		SetSortingOrder(GetChatRenderer(_chatBalloon.chat), 3007);
		
		chatBalloonObj.localScale = new Vector3(0.55f, 0.55f);
		SetParentTransform(chatBalloonObj, _chatBalloonCanvas);
		SetLocalPosition(chatBalloonObj, _chatBalloonPosition);
	}
	
	protected void TryRespawn(float fTime, bool startImmediately = false)
	{			
		if(_playerUnit != null)
		{
			// A respawn coroutine starts only for an Aooni unit with a linked player unit; in
			// every other case the call does nothing.
			if(IsAooni(this))
			{
				StartCoroutine(_playerUnit.TryRespawnAooni(fTime, startImmediately));
			}
		}
	}
	
	public void ReadyToBomb()
	{
		_isReadyToBomb = true;
		_startBombing = true;
		// Sets the bombing flags and starts the timer at 2.0, then plays a sound.
		_readyToBombTimer = 2.0f;
		_readyToBombDecrease = true;
		AudioController.Play(Module1.pr<string>(1345672943u));
	}

	/// <summary>
	/// Reset calls this with false, so the medic effect is always hidden after a reset.
	/// </summary>
	public void SetMedicHealing(bool set)
	{
		if(set)
		{
			Utility.SetActive(_medic, true);
			_medic.Play();
		}
		else
		{
			Utility.SetActive(_medic, false);
			_medic.Stop();
		}
	}


	private void OnDestroy()
	{	
		DeleteSkillUnit();
		
		// Only effects the pool still reports as spawned are despawned, which avoids a double
		// despawn; the list is then cleared.
		if(_skillEffects.Count != 0 && PoolManager.Pools.ContainsKey(Module1.pr<string>(370967261u)))
		{
			SpawnPool skillEffectPool = PoolManager.Pools[Module1.pq<string>(1648608029u)];
			for (int i = 0; i < _skillEffects.Count; ++i)
			{
				Transform skillObj = _skillEffects[i].skillTransform;
				if(skillEffectPool != null)
				{
					if (skillEffectPool.IsSpawned(skillObj))
					{	
						Utility.Despawn(skillEffectPool, skillObj, true);
					}
				}
			}
			
			_skillEffects.Clear();
		}
		
		// The balloon is despawned only while the scene exists and its pool still holds it.
		if(_chatBalloon != null && Scene_Game.Get() != null)
		{
			if(Scene_Game.Get().poolChatBalloons.IsSpawned(_chatBalloon.transform))
			{	
				Utility.Despawn(Scene_Game.Get().poolChatBalloons, _chatBalloon.transform, true);
			}
		}
	}

	public void DeleteSkillUnit()
	{
		// Each lookup is null-checked because this runs from OnDestroy, when the scene may already
		// be gone.
		if(Scene_Game.Get() != null)
		{
			if(Scene_Game.Get().shotSkills != null)
			{
				if(Scene_Game.Get().shotSkills.ContainsKey(id))
				{
					ShotSkillUnit skillGoal = Scene_Game.Get().shotSkills[id];
					skillGoal.OnStopSkill();
				}
			}
		}
	}
}
