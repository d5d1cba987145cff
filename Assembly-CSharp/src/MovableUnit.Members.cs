using lesiam;
using UnityEngine;
using UnityEngine.UI;

public partial class MovableUnit : UnitBase, EventListener
{
	private const string _ColorAdd = "_ColorAdd";

	// A server snapshot of the unit: its info, resource and state, and when asked its place and facing.
	public virtual void HandleTUnit(TUnit unit, bool applyPosition = true)
	{
		unitInfo = unit;
		resourceUnit = unit.dataID;
		state = unit.state;
		if (applyPosition && unit.position.Count >= 2)
		{
			gamePosition = unit.position.ToVector2();
			if (unit.direction.Count >= 2)
				gameDirection = unit.direction.ToVector2();
		}
		_updated = false;
		updateLayout(true, true);
	}

	// Timers that run whether the unit is on screen or not.
	private void CommonUpdate()
	{
		float dt = Time.deltaTime;
		if (_hpBarTime > 0f)
		{
			_hpBarTime -= dt;
			if (_hpBarTime <= 0f)
			{
				_hpBarTime = -1f;
				Utility.SetActive(_hpBar, showHPBarAlways);
			}
		}
		if (_attackedIn > 0f)
		{
			_attackedIn -= dt;
			if (_attackedIn <= 0f)
				_attackedIn = -1f;
		}
		if (slowTimer > 0f)
		{
			slowTimer -= dt;
			if (slowTimer <= 0f)
			{
				slowTimer = -1f;
				Remove(UnitState.UNIT_STATE_SLOW);
			}
		}
		if (_readyToBombDecrease && _readyToBombTimer > 0f)
		{
			_readyToBombTimer -= dt;
			if (_readyToBombTimer <= 0f)
			{
				_readyToBombTimer = -1f;
				_readyToBombDecrease = false;
			}
		}
	}

	private static Vector2 PositionOf(Transform t)
	{
		return t.position;
	}

	// On screen a step is drawn as it goes: moveRatio runs from 0 to 1 over one cell, at moveSpeed
	// pixels a second. A push carries the unit pushRemain cells at pushSpeed.
	private void InCameraUpdate()
	{
		if (isPushing)
		{
			moveRatio += Time.deltaTime * pushSpeed / 32f;
			if (moveRatio < 1f)
				return;
			moveRatio = 0f;
			Vector2 d = (Vector3)pushingDirection;
			gamePosition = gamePosition + d * 32f;
			pushRemain = pushRemain - 1;
			if (pushRemain <= 0 || Scene_Game.Get().terrain.IsCollideWith(this, (int)(gridPos.x + d.x), (int)(gridPos.y + d.y)))
				isPushing = false;
			return;
		}
		if (!isMoving)
		{
			// A step another client made starts from where it was sent.
			if (!isMe && moveDirection != Vector2.zero)
			{
				Vector2 dir = moveDirection;
				gamePosition = (Vector3)movePosition;
				moveDirection = Vector2.zero;
				go(dir);
			}
			return;
		}
		float speed = unitInfo.moveSpeed * _dashVelocityRatio * (slowTimer > 0f ? 0.5f : 1f);
		moveRatio += Time.deltaTime * speed / 32f;
		if (moveRatio < 1f)
			return;
		moveRatio = 0f;
		isMoving = false;
		gamePosition = gamePosition + gameDirection * 32f;
	}

	private string GetNick()
	{
		return unitInfo.name;
	}

	private static int GetUnitTag(TUnit unit)
	{
		return unit.enemyTag;
	}

	// A unit that gets up by the revive's taps: the aooni side (not human), or a human where a medic revives.
	private static bool IsAooni(MovableUnit unit)
	{
		return !Constants.EnemyTag.IsHuman(GetUnitTag(unit.unitInfo)) || Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode);
	}

	private static TUnitBase GetUserData(TUnit unit)
	{
		return unit.@base;
	}

	private static int GetChatBalloonID(TUnitBase data)
	{
		return data == null ? -1 : data.chatBalloon;
	}

	private static string ComposePrefabName(string prefix, int id)
	{
		return prefix + id;
	}

	// The balloon text draws with a copy of the name label's material, one queue above it.
	private static Material GetMaterialCopy(Material material)
	{
		return new Material(material);
	}

	private static void SetChatMaterial(Text chat, Material material)
	{
		chat.material = material;
	}

	private static Material GetChatRenderer(Text chat)
	{
		return chat.material;
	}

	private static void SetSortingOrder(Material material, int renderQueue)
	{
		material.renderQueue = renderQueue;
	}

	private static void SetParentTransform(Transform t, Transform parent)
	{
		t.SetParent(parent, false);
	}

	private static void SetLocalPosition(Transform t, Vector3 position)
	{
		t.localPosition = position;
	}
}
