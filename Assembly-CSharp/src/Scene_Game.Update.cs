/*
 * Runs the game scene's per-frame work and applies incoming unit moves. HandleTMove drops a move
 * that is for another field or names an unknown unit, and passes the rest to the unit. Update
 * counts down the center label, the skill cooldowns, the special action timer and the
 * hold-to-charge gauge of a pressing skill in slot 0, then steps camera walking and zoom. While an
 * effect plays it only watches threeHeadZombieObject and returns. Otherwise it handles the mouse
 * and touches for the on-screen pad.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using lesiam;
using UnityEngine;

public partial class Scene_Game : Scene_Base
{
	private void HandleTMove(TMove move)
	{
		int fieldID = move.fieldID;
		// A fieldID of zero or less is accepted on any field; a positive one must match the
		// terrain's field.
		if (fieldID > 0 && fieldID != terrain.fieldID)
		{
			return;
		}
		MovableUnit unit = GetUnitByID(move.unitID);
		if (unit == null)
		{
			return;
		}
		unit.handleUnitMoveShort(move);
		if (_observerMode)
		{
			// In observer mode the player list is rebuilt after each applied move.
			refreshPlayerList(false);
		}
	}

	public void Update()
	{
		if (Utility.IsActive(centerLabel))
		{
			centerLabelTime -= Time.deltaTime;
			if (centerLabelTime <= 0f)
			{
				centerLabelTime = -1f;
				Utility.SetActive(centerLabel, false);
				Utility.SetActive(centerLabelBg, false);
			}
		}
		// A sealed player keeps the action button from re-enabling below and cancels any charging.
		bool skillSealed = player != null && player.Contains(UnitState.UNIT_STATE_SKILL_SEALED, true);
		// A pressing skill in slot 0 drives its button from the charge meter below, so the
		// cooldown loop skips that slot in that case.
		bool pressingSlot0 = IsSkillType(0, ResourceSkill.EffectType.PRESSING);
		{
			for (int index = pressingSlot0 ? 1 : 0; index < skillTimers.Length; index++)
			{
				UIImageButton button = skillButtons[index];
				ResourceSkill skill = skills[index];
				UISprite gauge = index < skillButtonGauges.Length ? skillButtonGauges[index] : null;
				ObscuredFloat timer = skillTimers[index];
				if (skill == null)
				{
					button.target.fillAmount = 1f;
					if (gauge != null)
					{
						gauge.fillAmount = 1f;
					}
					continue;
				}
				// A negative timer means the slot is ready. The maximum is refreshed on every
				// ready frame, so the next cooldown starts from the current value. Skill id 100
				// uses shotDelay instead of its coolTime.
				if ((float)timer < 0f)
				{
					if (skill.id == 100)
					{
						maxCoolTimes[index] = shotDelay;
					}
					else
					{
						maxCoolTimes[index] = skill.coolTime;
					}
					continue;
				}
				ObscuredFloat coolTime = maxCoolTimes[index];
				// The clamp keeps the fill within 0 to 1. For example, coolTime 2 and timer 0.5
				// give a fill of 0.75. The clamped value is what gets stored after the decrement.
				if ((float)timer > (float)coolTime)
				{
					timer = coolTime;
				}
				button.target.fillAmount = ((float)coolTime - (float)timer) / (float)coolTime;
				if (gauge != null)
				{
					gauge.fillAmount = ((float)coolTime - (float)timer) / (float)coolTime;
				}
				timer = (ObscuredFloat)((float)timer - Time.deltaTime);
				skillTimers[index] = timer;
				// When the countdown crosses zero, the button is re-enabled and drawn full.
				if ((float)timer < 0f)
				{
					button.isEnabled = true;
					button.target.color = Color.white;
					button.target.fillAmount = 1f;
					if (gauge != null)
					{
						gauge.fillAmount = 1f;
					}
				}
			}
		}
		UIImageButton actionButton = _specialActionButton;
		UISprite actionGauge = _actionGauge;
		float actionTimer = _actionTimer;
		// Once _actionTimer is negative it stops changing and is treated as ready.
		if (actionTimer >= 0f)
		{
			actionTimer -= Time.deltaTime;
			_actionTimer = actionTimer;
		}
		if (actionTimer < 0f)
		{
			if (!skillSealed)
			{
				actionButton.isEnabled = true;
				actionButton.target.color = Color.white;
				actionButton.target.fillAmount = 1f;
				if (actionGauge != null)
				{
					actionGauge.fillAmount = 1f;
				}
			}
		}
		else
		{
			// The action fill uses a fixed one-second span. For example, 0.25 s left shows 0.75,
			// and anything above 1 s shows empty.
			float maxActionTime = 1f;
			if (actionTimer > maxActionTime)
			{
				actionTimer = maxActionTime;
			}
			actionButton.target.fillAmount = (maxActionTime - actionTimer) / maxActionTime;
			if (actionGauge != null)
			{
				actionGauge.fillAmount = (maxActionTime - actionTimer) / maxActionTime;
			}
		}
		if (skillSealed)
		{
			_isPressing = false;
		}
		else if (IsSkillType(0, ResourceSkill.EffectType.PRESSING) && Utility.IsActive(defense2Fireman))
		{
			UIImageButton pressButton = skillButtons[0];
			ResourceSkill pressSkill = skills[0];
			UISprite pressGauge = skillButtonGauges[0];
			float maxPressTime = (float)pressSkill.coolTime;
			if (_isPressing)
			{
				MyPlayerUnit myPlayer = GameManager.Get().myPlayerUnit;
				// Charging ends on death, on stun, or when none of the left mouse button, Space or
				// F is held.
				if (myPlayer.Contains(UnitState.UNIT_STATE_DEAD, true) || myPlayer.Contains(UnitState.UNIT_STATE_STUN, true) || (!Input.GetMouseButton(0) && !Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.F)))
				{
					_isPressing = false;
				}
				else
				{
					if ((float)pressTimer < maxPressTime)
					{
						// Charging runs at a third of real time, while release drains at full
						// speed. With coolTime 1, a full charge takes 3 s and empties in 1 s.
						pressTimer = (ObscuredFloat)((float)pressTimer + Time.deltaTime / 3f);
					}
					if ((float)pressTimer >= maxPressTime)
					{
						pressTimer = (ObscuredFloat)maxPressTime;
					}
				}
			}
			else
			{
				pressButton.isEnabled = true;
				pressButton.target.color = Color.white;
				pressTimer = (ObscuredFloat)((float)pressTimer - Time.deltaTime);
				if ((float)pressTimer <= 0f)
				{
					pressTimer = (ObscuredFloat)0f;
				}
			}
			float pressRatio = (float)pressTimer / maxPressTime;
			if (pressGauge != null)
			{
				pressGauge.fillAmount = pressRatio;
			}
			pressButton.target.fillAmount = pressRatio;
			defense2Fireman.value = pressRatio;
		}
		// An open popup or NPC dialog cancels charging when the controller is enabled.
		if (_enableController && (GameManager.Get().hasPopup() || Utility.IsActive(npcDialog)))
		{
			_isPressing = false;
		}
		if (_isCameraWalking)
		{
			_fCameraWalkingTimePassed += Time.deltaTime;
			// Moves the camera linearly from start to destination, then hands control back to the
			// follow camera.
			float walkRatio = _fCameraWalkingTimePassed / _cameraWalkingTime;
			Vector3 walkDelta = _cameraWalkingDest - _cameraWalkingFrom;
			terrain.followCamera.transform.position = _cameraWalkingFrom + walkDelta * walkRatio;
			if (_fCameraWalkingTimePassed >= _cameraWalkingTime)
			{
				_isCameraWalking = false;
				terrain.followCamera.enabled = true;
			}
		}
		if (_isZoom && !isDuringEffect)
		{
			Camera zoomCamera = followCamera.GetComponent<Camera>();
			// Zoom changes the size by _zoomValue per second until _zoomDuration runs out.
			zoomCamera.orthographicSize += _zoomValue * Time.deltaTime;
			_zoomDuration -= Time.deltaTime;
			if (_zoomDuration <= 0f)
			{
				_isZoom = false;
			}
		}
		if (isDuringEffect)
		{
			if (Utility.IsActive(threeHeadZombieObject) && !tweenStart)
			{
				Vector3 zombiePosition = threeHeadZombieObject.transform.position;
				// Once the object comes within the camera's orthoWidth plus 32 of the right map
				// edge, a single 5 s tween moves it to 192 left of that edge. tweenStart stops the
				// tween from restarting.
				if (zombiePosition.x >= terrain.mapBounds.xMax - followCamera.orthoWidth - 32f)
				{
					threeHeadZombieObject.transform.DOMove(new Vector3(terrain.mapBounds.xMax - 192f, zombiePosition.y, 0f), 5f, false);
					tweenStart = true;
				}
			}
			// During an effect, camera size and input handling are skipped.
			return;
		}
		if (!Constants.DEVELOPMENT_MODE)
		{
			followCamera.GetComponent<Camera>().orthographicSize = 200f;
		}
		GameManager.Controller gameController = GameManager.Get().controller;
		if (!Input.GetMouseButton(0))
		{
			gameController.clickingKey = -1;
		}
		if (!Utility.IsActive(controller))
		{
			return;
		}
		Touch[] touches = Input.touches;
		for (int touchIndex = 0; touchIndex < touches.Length; touchIndex++)
		{
			// The first touch that handleTouchMove reports as handled ends the frame and leaves
			// the pad as it is.
			if (handleTouchMove(touches[touchIndex].position))
			{
				return;
			}
		}
		// With no handled touch, the pad returns to its normal sprite. The knob then eases back to
		// center each frame until its squared distance is 0.0001 or less.
		inCircle = false;
		dpadSprite.spriteName = "key_pin_normal";
		if ((dpadCtrlSprite.cachedTransform.position - dpadSprite.cachedTransform.position).sqrMagnitude > 0.0001f)
		{
			dpadCtrlSprite.cachedTransform.position = Vector3.Lerp(dpadCtrlSprite.cachedTransform.position, dpadSprite.cachedTransform.position, Time.deltaTime * 10f);
		}
	}
}
