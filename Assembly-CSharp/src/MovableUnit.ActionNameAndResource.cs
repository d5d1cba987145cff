/*
 * Picks the animation name for a unit's facing direction and reapplies a unit's resource data to
 * its sprites, collider, labels and attached prefab. GetActionName maps the direction to
 * "Backward", "Side" or "Forward", treats the unit as still moving for a short window after its
 * last move, and can retry once with the opposite direction when the sprite lacks that action.
 * handleResourceUpdated rescales and repositions everything from the resource and the computed
 * scale, then rebuilds the animator prefab. updateLabelPosition stacks the overhead elements from
 * the unit's height and the _addY offset that handleResourceUpdated sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class MovableUnit : UnitBase, EventListener
{
	private string GetActionName( GameSprite sprite, ActionDirection dir, bool useMovingDelay = true, bool canEventFlip = true )
	{
		string actionName = null;
		bool isRunningMap = false;
		// Seconds after _lastMoveAt during which the unit still counts as moving: 0.35 by default,
		// SPIN_TERM for the own unit or a pet, 1.0 for userID -1 units in AI action delay modes.
		// Example: last move at 10.0, now 10.2, window 0.35, so isMovingDelay is true.
		float scaleAgent = 0.35f;
		bool isMovingDelay = false;
		ActionDirection td;

		if (_isMe || isPet)
		{
			scaleAgent = SPIN_TERM;				//	spin
		}
		else if (Constants.Mode.IsAIActionDelayMode(Scene_Game.Get().room.mode) && unitInfo.userID == -1)
		{
			scaleAgent = 1.0f;
		}

		isMovingDelay = (Time.time - _lastMoveAt) < scaleAgent;

		if (useMovingDelay == false )
		{
			isMovingDelay = false;
		}

		if (isMoving == false)
		{
			// A direction outside these four leaves actionName null.
			switch (dir)
			{
			case ActionDirection.Up:
				actionName = "Backward";
				break;
			case ActionDirection.Left:
				actionName = "Side";
				break;
			case ActionDirection.Right:
				actionName = "Side";
				break;
			case ActionDirection.Down:
				actionName = "Forward";
				break;
			}
		}

		isRunningMap = ResourceManager.Get().getMapByID(Scene_Game.Get().terrain.dataID).isRunningMap;

		if (isMoving || isMovingDelay || sprite.HasAction(actionName) == false || isRunningMap)
		{
			// The timestamp is only refreshed outside the window, so calls inside it never extend
			// the window.
			if (isMovingDelay == false)
			{
				_lastMoveAt = Time.time;
			}

			switch (dir)
			{
			case ActionDirection.Up:
				actionName = "Backward";
				break;
			case ActionDirection.Left:
				actionName = "Side";
				break;
			case ActionDirection.Right:
				actionName = "Side";
				break;
			case ActionDirection.Down:
				actionName = "Forward";
				break;
			}

			// The retry passes false for both flags, so it happens at most once and ignores the
			// delay window; the opposite direction's name is returned even if the sprite lacks it
			// too.
			if (canEventFlip && GameManager.Get().FlipSpriteDirection && sprite.HasAction(actionName) == false)
			{
				td = ActionDirection.Down;

				if (dir == ActionDirection.Down)
					td = ActionDirection.Up;
				else if (dir == ActionDirection.Up)
					td = ActionDirection.Down;
				else if (dir == ActionDirection.Left)
					td = ActionDirection.Right;
				else if (dir == ActionDirection.Right)
					td = ActionDirection.Left;

				return GetActionName(sprite, td, false, false);
			}
		}

		if (unitInfo.dataID == 2635)
		{
			Utility.Log(actionName);
		}

		return actionName;
	}

	protected virtual void handleResourceUpdated()
	{
		// Needs the sprite, shadow sprite and resource unit; otherwise nothing is updated.
		if (_sprite == null || _shadowSprite == null || _resourceUnit == null)
			return;

		GameObject prefab = null;

		_sprite.resourceSprite = _resourceUnit.sprite;

		if (_transparentSprite != null)
		{
			_transparentSprite.resourceSprite = _resourceUnit.sprite;
		}

		// A running animation is stopped; an idle one is restarted with Play(-1) on the new
		// resource sprite.
		if (_sprite.isIdle == false)
		{
			stop();
		}
		else
		{
			if (_sprite != null)
			{
				_sprite.Play(-1);
			}

			if (_transparentSprite != null)
			{
				_transparentSprite.Play(-1);
			}
		}

		// The ternary binds first, so a host zombie gets 1.5 and never adds addScale.
		float scale = isHostZombie ? 1.5f : 1f + addScale;

		if (_boxCollider != null)
		{
			_boxCollider.enabled = true;
		}

		if (_unitColliderComponent != null)
		{
			_unitColliderComponent.GetParent().localScale = new Vector3(_resourceUnit.colliderWidth / Mathf.Sqrt(2), _resourceUnit.colliderHeight / Mathf.Sqrt(2));
			// Keeps the collider at the unit's feet: height 64 and colliderHeight 20 give -32 +
			// 32/2 = -16, since the height is clamped to at least 32.
			_unitColliderComponent.GetParent().localPosition = new Vector2(0, -height / 2 + Mathf.Max(_resourceUnit.colliderHeight, 32) / 2);
		}

		_sprite.transform.localScale = Vector2.one;
		_sprite.SetFixedScale((scale > 1.0f), new Vector3(scale, scale, scale));

		if (_resourceUnit.scale != 1.0f)
		{
			// A resource scale other than 1 replaces the scale set on the line above.
			_sprite.SetFixedScale(true, new Vector3(_resourceUnit.scale, _resourceUnit.scale));
		}

		// Lifts the enlarged sprite so its bottom stays put: height 64 and scale 1.5 give 64 * 0.5
		// / 2 = 16.
		_addY = height * (scale - 1.0f) / 2f;

		_sprite.transform.localPosition = new Vector2(0, _addY);

		if (_transparentSprite != null)
		{
			_transparentSprite.SetFixedScale((scale > 1.0f), new Vector3(scale, scale, scale));
			_transparentSprite.transform.localPosition = new Vector2(0, _addY);
		}

		zOffset = _resourceUnit.zOffset;

		if (_corpse)
		{
			_corpse.transform.position = groundPosition + new Vector3(0, 24);
		}

		// updte name label position
		updateLabelPosition(scale > 1.0f);

		for (int i = 0; i < _skillEffects.Count; i++)
		{
			var skill = ResourceManager.Get().getSkillByID(_skillEffects[i].id);

			// Bottom-anchored skill effects are re-placed for the new height at (effectHeight -
			// height) / 2.
			if (skill.effectOnUnitBottom && _skillEffects[i].skillTransform != null)
			{
				_skillEffects[i].skillTransform.localPosition = new Vector3(0, (skill.effectHeight - height) / 2);
			}
		}

		if (unitAnimator != null)
		{
			// The old animator is removed before loading, so a resource without a prefab name
			// leaves the unit with none.
			Destroy(unitAnimator.gameObject);
			unitAnimator = null;
		}

		if (_resourceUnit.prefabName == null)
			return;

		// Tries the unit prefab folder first, then falls back to Resources.Load with the bare
		// name; an instance is placed at the unit's bottom edge.
		prefab = Utility.LoadResource(string.Format("{0}Unit/{1}", Constants.PATH_PREFAB ,_resourceUnit.prefabName), typeof(GameObject), true) as GameObject;

		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>(_resourceUnit.prefabName);
		}

		if (prefab != null)
		{
			GameObject newUnit = Instantiate(prefab);
			newUnit.transform.SetParent(transform);
			newUnit.transform.localPosition = new Vector3(0, -height / 2, 0);
			unitAnimator = newUnit.GetComponent<Animator>();
		}
	}

	public void updateLabelPosition(bool forceUpdate = false)
	{
		if (_resourceUnit != null && ResourceUnit.IsTinyFish(_resourceUnit.id))
			return;

		float	labelY;

		Vector3 labelPosition;
		Vector3 namePosition;
		Vector3 emblemPosition;
		Vector3 chatPosition;
		Vector3 hostzombie;

		// Skipped unless forced or the height changed since the last run.
		if (forceUpdate == false && _lastHeightForLabels == height)
			return;

		_lastHeightForLabels = height;

		if (_defense2Die != null)
			_defense2Die.transform.localPosition = new Vector3(0, height / 2f + _addY, -500);

		Vector3 scale = sprite.transform.localScale;

		// Height is divided by an upscaled y scale: height 64 at scale 2 gives 32, so the label
		// sits at 16 + 12 + _addY.
		labelY = scale.y <= 1f ? height : height / scale.y;
		labelPosition = new Vector3(0, labelY / 2f + 12f + _addY, -400);
		namePosition = labelPosition;

		if (_nameLabel != null)
			_nameLabel.transform.localPosition = namePosition;

		if (_nameEmblem != null)
			_nameEmblem.transform.localPosition = namePosition;

		// civilWar hp position
		if (_civilWarHP != null)
			_civilWarHP.transform.localPosition = labelPosition - new Vector3(0, 12f, 0);

		Vector3 pos = labelPosition;

		pos.x += 22;
		pos.y -= 19;

		if (_balloonSprite != null)
			_balloonSprite.SetOriginPosition(pos);

		if (_medic != null)
			_medic.SetOriginPosition(pos);

		// Elements stack upward from 16 above the label: the lover label takes the first slot and
		// pushes by 12, the clan plane by 10, and the emblem goes last. With both shown and label
		// y 40: lover 56, clan 68, emblem 78.
		emblemPosition = labelPosition + new Vector3(0, 16f, 0);

		if ( _isCoupleRingEquiped)
		{
			_loverLabel.transform.localPosition = emblemPosition;
			emblemPosition.y += 12f;
		}

		if (_clanLabel.text.Length != 0)
		{
			_clanPlane.transform.localPosition = emblemPosition;
			emblemPosition.y += 10f;
		}

		_emblem.transform.localPosition = emblemPosition;

		chatPosition = labelPosition + new Vector3(0, 13.5f, 0);

		_chatBalloonPosition = chatPosition;

		if (_chatBalloon != null)
			_chatBalloon.transform.localPosition = chatPosition;

		var hpBarPosition = labelPosition - new Vector3(0, 9f, 0);
		// The HP bar keeps a fixed z of -510 whatever the label's z.
		_hpBar.transform.localPosition = new Vector3(hpBarPosition.x, hpBarPosition.y, -510);

		if (_playerUnit != null)
		{
			if (_playerUnit.hostzombieEffect != null)
			{
				hostzombie = labelPosition;
				_playerUnit.hostzombieEffect.transform.localPosition = new Vector2(hostzombie.x, hostzombie.y + 50f);
			}
		}
	}

	private IEnumerator MakeSpiteFlip(MonoBehaviour sprite, bool value)
	{
		// Mirrors the sprite by setting x scale to -1, before the coroutine's single one-frame
		// yield.
		if (value == false)
		{
			sprite.transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			sprite.transform.localScale = new Vector3(-1, 1, 1);
		}
		yield return null;
	}

}
