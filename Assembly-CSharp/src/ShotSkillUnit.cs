/*
 * Runs one spawned skill, such as a projectile, a dash, a held area or a buff zone, from Init
 * until it removes itself. Init stores the skill and sender, picks the sprite and action, sets
 * timers for the effect type, and registers the unit in Scene_Game.shotSkills under the sender's
 * id. Each frame, Update branches on the effect type to move the unit, count it down, or test its
 * area. That test runs CheckUnits, which collects colliders and passes them to GetAttackedUnits to
 * filter; OnShot then reports the hits. Destroy sends the stop packet and despawns only when the
 * sender is the local unit. BUFF zones track colliders so that units entering or leaving get buff
 * or cancel skills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using lesiam;

using PathologicalGames;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Pooled unit. Init must run after each spawn, because Update does nothing while skill is null.
/// </summary>
public class ShotSkillUnit : UnitBase
{
	const string SPECIAL = "_special";
	const string SHOT = "shot";
	const string EFFECT = "effect";

	const string ACTION_LEFT_SPEICAL = "left_special";

	/// <summary>
	/// CheckUnits picks this by comparing the sender's facing with each target's facing, and the
	/// int value goes into the SKILL_ATTACKED packet.
	/// </summary>
	public enum AttackDirection { Front = 0, Side = 1, Back = 2 }

	[SerializeField] GameSprite	   _sprite;

	public ResourceSkill     skill { get; private set; }

	/// <summary>
	/// Stays null until Init runs, and SenderID returns -1 while it is null.
	/// </summary>
	MovableUnit _sender = null;

	/// <summary>
	/// World position at Init. THROW measures its landing area from here, not from the moving
	/// gamePosition.
	/// </summary>
	Vector3 _initPosition;

	/// <summary>
	/// Grows by shotSpeed per second in Update and is compared with shotDistance to end moving
	/// skills.
	/// </summary>
	ObscuredFloat _distance = 0f;
	/// <summary>
	/// Time.time at Init. EXPLODE fires once explodingTime seconds have passed since then.
	/// </summary>
	float _shotTime = 0f;

	/// <summary>
	/// Counts down to the next PRESSING hit check and resets to pressingCheckPeriod after each
	/// check.
	/// </summary>
	float _pressingTimer = -1f;
	/// <summary>
	/// Total PRESSING lifetime, taken from the skill's coolTime.
	/// </summary>
	float _totalRemainPressTimer = 0f;
	/// <summary>
	/// DASH_ATTACK lifetime in seconds, equal to shotDistance divided by shotSpeed.
	/// </summary>
	float _dashTimer	    = -1f;

	float _buffTimer = -1f;
	/// <summary>
	/// Set to effectTime plus one second. When it reaches zero, the EXPLODE_MISSILE, EP3_BOSS and
	/// WITCH branch clears effects.
	/// </summary>
	float _effectTimer  = -1f;

	float _pressingEffectTimer = -1f;
	/// <summary>
	/// The pressing sound replays every eight check periods, not every period.
	/// </summary>
	float _pressingSoundTimer = -1f;

	/// <summary>
	/// True when the sprite has the left_special action. THROW and the default branch then set a
	/// direction-based action name in Update.
	/// </summary>
	bool _skinHasDirection = false;

	/// <summary>
	/// Units already hit during this dash, so DASH_ATTACK hits each unit once. Init clears it.
	/// </summary>
	List<MovableUnit>	 _hitList = new List<MovableUnit>();
	/// <summary>
	/// Colliders currently inside the buff area. Each overlap is compared with this list to find
	/// units that entered or left.
	/// </summary>
	List<Collider2D>  _buffTargetList = new List<Collider2D>();

	/// <summary>
	/// True only when the sender is the local player's unit. Only then are hits reported and buff
	/// skills cast, and CheckUnits(true) returns at once otherwise.
	/// </summary>
	bool _ownership = false;
	/// <summary>
	/// Effect transforms tied to this skill. They are despawned or detached when the timed effect
	/// ends, and removed from a unit on buff exit.
	/// </summary>
	public List<Transform> effects = new List<Transform>();

	/// <summary>
	/// Selects the "_special" action names. Init turns it off when the sprite has no left_special
	/// action.
	/// </summary>
	bool _special = false;

	public long SenderID { get { return _sender != null ? _sender.id : -1; } }

	/// <summary>
	/// Pool callback that clears the references left from the last shot. _sprite is looked up again
	/// in Init.
	/// </summary>
	public void OnSpawned()
	{
		skill         = null;
		_sender       = null;

		_sprite 	   = null;

		_distance	   = 0f;

		_skinHasDirection = false;
		_ownership = false;
	}

	/// <summary>
	/// Clears the sprite so the pooled object shows nothing until its next Init.
	/// </summary>
	public void OnDespawned()
	{
		if (_sprite != null)
		{
			if (_sprite.spriteRenderer != null)
			{
				_sprite.spriteRenderer.sprite   = null;
				_sprite.resourceSprite 	= null;
			}
		}
	}

	/// <summary>
	/// An arrowSkinId above zero swaps in the item's sprite. This applies outside plaza modes, or
	/// in any mode that forces arrow skins.
	/// </summary>
	public void Init(MovableUnit sender, ResourceSkill skill, Vector2 gamePosition, Vector2 gameDirection, int arrowSkinId, bool special = false)
	{
		this.skill = skill;
		_sender = sender;
		_special = special;

		this.gamePosition 	  = gamePosition;
		this.gameDirection 	  = gameDirection;
		this._initPosition	= transform.position;
		_shotTime = Time.time;

		if (skill.effectType == ResourceSkill.EffectType.DASH_ATTACK)
		{
			// Example: dashRange 2 gives shotDistance (2+1)*32 = 96. With a shotSpeed of 192, the
			// dash lasts 0.5 seconds.
			skill.shotSpeed = skill.dashSpeed * sender.unitInfo.moveSpeed;
			skill.shotDistance	  = (skill.dashRange + 1) * 32;
			_dashTimer	  = (float)skill.shotDistance / (float)skill.shotSpeed;
		}

		if (skill.effectType == ResourceSkill.EffectType.BUFF)
		{
			_buffTimer = skill.buffDuration;
			_buffTargetList.Clear();
		}

		_effectTimer 		= skill.effectTime + 1.0f;

		_sprite = GetComponent<GameSprite>();

		if (_sprite != null)
		{
			_sprite.resourceSprite 	= skill.GetSprite(sender);

			if (arrowSkinId > 0 && Scene_Game.Get() != null && Scene_Game.Get().room != null &&
				(Constants.Mode.IsPlazaContentsMode(Scene_Game.Get().room.mode) == false || Constants.Mode.ArrowSkinForce(Scene_Game.Get().room.mode)))
			{
				ResourceItem item = ResourceManager.Get().getItemByID(arrowSkinId);
				if(item != null)
				{
					if (item.sprite != null)
					{
						_sprite.resourceSprite = item.sprite;
					}
				}
			}

			_sprite.spriteRenderer.enabled = true;

			_skinHasDirection = _sprite.resourceSprite.hasAction(ACTION_LEFT_SPEICAL);
			if (_special)
			{
				_special = _sprite.resourceSprite.hasAction("left_special");
			}

			// The vertical direction is checked first, so a diagonal such as (1,1) gives "up" and
			// a zero vector falls through to "left". Facing down with special on gives
			// "shot_down_special".
			if (skill.effectType != ResourceSkill.EffectType.THROW)
			{
				string direction = string.Empty;
				if (gameDirection.y > 0)
				{
					direction = "up";
				}
				else if (gameDirection.y < 0)
				{
					direction = "down";
				}
				else if (gameDirection.x > 0)
				{
					direction = "right";
				}
				else
				{
					direction = "left";
				}

				_sprite.actionName   = string.Format("shot_{0}{1}", direction, (_special ? (SPECIAL) : string.Empty));
			}
			else
			{
				_sprite.actionName   = "throw";
			}

			_sprite.Play(-1);

			// These effect types start with their sprite hidden.
			if (skill.effectType == ResourceSkill.EffectType.PUSH ||
				skill.effectType == ResourceSkill.EffectType.WITCH ||
				skill.effectType == ResourceSkill.EffectType.EXPLODE ||
				skill.effectType == ResourceSkill.EffectType.EXPLODE_MISSILE ||
				skill.effectType == ResourceSkill.EffectType.EP3_BOSS ||
				skill.effectType == ResourceSkill.EffectType.DASH_ATTACK)
			{
				_sprite.spriteRenderer.enabled = false;
			}

			// The sprite also stays hidden while the room has not started.
			if (Scene_Game.Get() != null && Scene_Game.Get().room != null && Scene_Game.Get().room.isStarted == false)
			{
				_sprite.spriteRenderer.enabled = false;
			}
		}

		// PRESSING follows the sender: the unit is parented to the sender's transform, its box
		// collider is removed and its sprite is hidden.
		if (skill.effectType == ResourceSkill.EffectType.PRESSING)
		{
			if (_sprite != null)
			{
				_sprite.spriteRenderer.enabled = false;
			}

			_totalRemainPressTimer = (float)skill.coolTime;
			_pressingTimer = skill.pressingCheckPeriod;
			_pressingEffectTimer = skill.pressingCheckPeriod;
			_pressingSoundTimer = skill.pressingCheckPeriod * 8;

			transform.SetParent(sender.transform);

			BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
			if (boxCollider2D != null)
			{
				Destroy(boxCollider2D);
			}
		}

		isFreeMove = true;

		if (Scene_Game.Get() != null)
			Scene_Game.Get().ShowEffect (skill, sender, this);

		_ownership = (sender == GameManager.Get().myPlayerUnit);
		// Keeps one live skill unit per sender, so an older unit is destroyed and replaced in the
		// map. The full stop on the old unit happens only when its sender is local.
		if (Scene_Game.Get().shotSkills.ContainsKey (sender.id))
		{
			ShotSkillUnit preSkillUnit = Scene_Game.Get().shotSkills [sender.id];
			preSkillUnit.Destroy ();
			Scene_Game.Get().shotSkills.Remove(sender.id);
		}
		Scene_Game.Get().shotSkills.Add(sender.id, this);
		_hitList.Clear ();

		// DIRECT and BUFF check hits at once, so a target already at the spawn point is counted
		// before the first Update.
		if (skill.effectType == ResourceSkill.EffectType.DIRECT)
		{
			CheckUnits (true);
		}
		else if (skill.effectType == ResourceSkill.EffectType.BUFF)
		{
			CheckUnits (true);
		}
	}

	/// <summary>
	/// Applies each hit locally with room.HandleUnitAttacked, then sends one SKILL_ATTACKED packet.
	/// The packet's unit-id and direction lists are filled in the same order from two lists that
	/// must be the same length. Only the owner calls this.
	/// </summary>
	void OnShot(List<MovableUnit> attackedUnits, List<AttackDirection> attackDirection)
	{
		for (int i = 0; i < attackedUnits.Count; i++)
		{
			Scene_Game.Get().room.HandleUnitAttacked (_sender, attackedUnits [i], skill.id);
		}

		Packet packet = new Packet ();
		packet.type = Packet.Type.SKILL_ATTACKED;
		SkillAttacked skillAttacked = new SkillAttacked ();
		skillAttacked.skillID = skill.id;
		for (int i = 0; i < attackedUnits.Count; i++)
		{
			skillAttacked.unitIDs.Add (attackedUnits[i].id);
			skillAttacked.directions.Add ((int)attackDirection[i]);
		}
		Utility.AppendValue (packet, skillAttacked);
		ClientManager.SendPacket (packet, true);

	}
	public void Update()
	{
		if (skill == null)
		{
			return;
		}

		if (_effectTimer > 0)
		{
			_effectTimer -= Time.deltaTime;
		}

		if (skill.effectType == ResourceSkill.EffectType.PRESSING)
		{
			// When the local sender releases the press, the skill ends at once and its looping
			// sound stops.
			if (_sender.isMe && Scene_Game.Get().isPressing == false)
			{
				if (skill.shotSound != null)
				{
					AudioController.Stop(skill.shotSound);
				}
				Destroy ();
				return;
			}

			_totalRemainPressTimer -= Time.deltaTime;
			_pressingTimer -= Time.deltaTime;

			if (_totalRemainPressTimer <= 0)
			{
				Destroy ();
				// On the local client, a timeout also clears the pressing flag, so a new press can start.
				if (_sender.isMe)
					Scene_Game.Get().isPressing = false;
				return;
			}

			// Example: a pressingCheckPeriod of 0.25 gives hit checks and effects four times a
			// second, and the sound every 2 seconds.
			if (_pressingTimer <= 0)
			{
				CheckUnits(true);
				_pressingTimer = skill.pressingCheckPeriod;
			}

			_pressingEffectTimer -= Time.deltaTime;
			if (_pressingEffectTimer <= 0)
			{
				Scene_Game.Get().ShowEffect(skill, _sender, this);
				_pressingEffectTimer = skill.pressingCheckPeriod;
			}

			if (_pressingSoundTimer > 0)
			{
				_pressingSoundTimer -= Time.deltaTime;
			}
			else
			{
				if (skill.shotSound != null)
				{
					AudioController.Play(skill.shotSound);
				}
				_pressingSoundTimer = skill.pressingCheckPeriod * 8;
			}
		}
		else if(skill.effectType == ResourceSkill.EffectType.THROW)
		{
			// A throw is cancelled if its sender is stunned or dead.
			if(_sender.Contains(UnitState.UNIT_STATE_STUN, true) || _sender.Contains(UnitState.UNIT_STATE_DEAD, true))
			{
				Destroy();
				return;
			}

			if (_skinHasDirection)
			{
				string direction = string.Empty;
				if (gameDirection.y > 0)
				{
					direction = "up";
				}
				else if (gameDirection.y < 0)
				{
					direction = "down";
				}
				else if (gameDirection.x > 0)
				{
					direction = "right";
				}
				else if (gameDirection.x < 0)
				{
					direction = "left";
				}

				_sprite.actionName   = string.Format("throw_{0}{1}", direction, (_special ? (SPECIAL) : string.Empty));
			}

			// A throw runs no hit tests in flight. It checks its landing area once, on reaching
			// shotDistance, then ends.
			gamePosition += gameDirection * (float)skill.shotSpeed * Time.deltaTime;
			_distance += (float)skill.shotSpeed * Time.deltaTime;

			if ((float)_distance >= (float)skill.shotDistance)
			{
				CheckUnits(true);
				Destroy();
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.BUFF)
		{
			// The buff area is re-centred on the sender every frame.
			gamePosition = _sender.gamePosition;

			if (_sender.Contains(UnitState.UNIT_STATE_DEAD, true))
			{
				Destroy();
				return;
			}

			// Skills that pass IsCheerLeaderBuffSkill track entering and leaving on every client.
			// Other buffs track them only on the owner.
			if (ConstantExtensions.IsCheerLeaderBuffSkill(skill.id))
			{
				CheckUnits(false);
			}
			else
			{
				CheckUnits(true);
			}

			_buffTimer -= Time.deltaTime;
			if (_buffTimer <= 0)
			{
				Destroy();
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.DASH_ATTACK)
		{
			// The dash follows the sender's facing and sits 16 units below the sender's position.
			gameDirection = _sender.gameDirection;

			_dashTimer -= Time.deltaTime;
			CheckUnits(true);

			Vector2 dashPosition = _sender.gamePosition;
			dashPosition.y -= 16f;
			gamePosition = dashPosition;

			if (_dashTimer <= 0)
			{
				Destroy();
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.EXPLODE)
		{
			// After explodingTime seconds, the explosion checks its area once and clears the
			// sender's special-action flag.
			if((float)skill.explodingTime < Time.time - _shotTime)
			{
				CheckUnits();
				_sender.duringSpecialAction = false;
				Destroy();
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.EXPLODE_MISSILE ||
			skill.effectType == ResourceSkill.EffectType.EP3_BOSS ||
			skill.effectType == ResourceSkill.EffectType.WITCH)
		{
			// When the effect timer runs out, pooled effects are despawned and other effects are
			// detached. The local sender's unit is then destroyed, which sends the stop packet,
			// while remote copies despawn directly through OnStopSkill.
			if (_effectTimer <= 0)
			{
				for (int i = 0; i < effects.Count; i++)
				{
					Transform effect = effects[i];
					if (effect == null)
					{
						continue;
					}

					SpawnPool effectPool = PoolManager.Pools["Effect"];
					if (effectPool.IsSpawned(effect))
					{
						effectPool.Despawn(effect, true);
					}
					else
					{
						effect.SetParent(null);
					}
				}

				if (_sender.isMe)
				{
					Destroy();
				}
				else
				{
					OnStopSkill();
				}
			}
		}
		else
		{
			// Default straight projectile. The action is replayed only when its name changes, so
			// the animation does not restart every frame.
			if (_skinHasDirection)
			{
				string direction = string.Empty;
				if (gameDirection.y > 0)
				{
					direction = "up";
				}
				else if (gameDirection.y < 0)
				{
					direction = "down";
				}
				else if (gameDirection.x > 0)
				{
					direction = "right";
				}
				else if (gameDirection.x < 0)
				{
					direction = "left";
				}

				string actionName = string.Format("effect_{0}{1}", direction, (_special ? (SPECIAL) : string.Empty));
				if (_sprite.actionName != actionName)
				{
					_sprite.actionName = actionName;
					_sprite.Play(-1);
				}
			}

			// With a shotSpeed of zero the unit stays put and _distance stays 0. It then ends only
			// through a hit on a non-penetrating skill, a stop, or replacement.
			if (skill.shotSpeed > 0)
			{
				gamePosition += gameDirection * (float)skill.shotSpeed * Time.deltaTime;
				_distance += (float)skill.shotSpeed * Time.deltaTime;
			}

			CheckUnits(true);

			if ((float)_distance > (float)skill.shotDistance)
			{
				Destroy ();
			}
		}
	}

	/// <summary>
	/// Tells the server the skill has stopped. Nothing is sent in offline modes.
	/// </summary>
	private void SendStopSkill()
	{
		StopSkill stopSkill;

		if (Constants.Mode.IsOfflineMode (Scene_Game.Get().room.mode))
		{
			return;
		}

		stopSkill = new StopSkill ();
		stopSkill.skillID = skill.id;
		stopSkill.unitID = _sender.id;
		ClientManager.SendPacket (Packet.Type.STOP_SKILL, stopSkill);
	}

	/// <summary>
	/// Removes the unit from shotSkills, stops its sound and returns it to the pool if it is still
	/// spawned. Remote copies call this directly from Update.
	/// </summary>
	public void OnStopSkill()
	{
		Scene_Game.Get().shotSkills.Remove(_sender.id);

		if (ConstantExtensions.IsFirmanSkill(skill.id))
		{
			BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
			if (boxCollider2D != null)
			{
				Destroy(boxCollider2D);
			}
		}

		if (string.IsNullOrEmpty(skill.shotSound) == false)
		{
			// These skill ids cut the sound at once, while others fade it over 0.5.
			if (ConstantExtensions.IsFirmanSkill(skill.id) || ConstantExtensions.IsCheerLeaderBuffSkill(skill.id))
			{
				AudioController.Stop(skill.shotSound);
			}
			else
			{
				AudioController.Stop(skill.shotSound, 0.5f); 
			}
		}

		if (Scene_Game.Get() != null && Scene_Game.Get().poolShotSkillUnit != null &&
			transform != null && Scene_Game.Get().poolShotSkillUnit.IsSpawned(transform))
		{
			Scene_Game.Get().poolShotSkillUnit.Despawn(transform, true);
		}
	}

	/// <summary>
	/// Only a local sender sends the stop packet and despawns. For a remote sender, this does
	/// nothing except finish a buff. A BUFF always runs OnBuffFinished so each tracked target gets
	/// exit handling.
	/// </summary>
	void Destroy()
	{			
		if (_sender.isMe)
		{
			SendStopSkill ();
			OnStopSkill ();
		}

		if (skill.effectType == ResourceSkill.EffectType.BUFF)
		{
			OnBuffFinished();
		}
	}

	/// <summary>
	/// Collects colliders in an area whose shape depends on the effect type, then filters them into
	/// hit units. With onlyOwner set, non-owner clients skip the check. BUFF handles entering and
	/// leaving, then returns before any hit logic.
	/// </summary>
	void CheckUnits(bool onlyOwner = true)
	{
		if (onlyOwner && _ownership == false)
		{
			return;
		}

		Collider2D[] cols;
		List<GameObject> gameObjList = new List<GameObject> ();

		if (skill.effectType == ResourceSkill.EffectType.BUFF)
		{
			// Integer math: a shotAreaWidth of 3 gives 3*32/2 = 48 on each side, so the box is 96
			// wide.
			Vector2 leftBottomPos = new Vector2(transform.position.x - (int)skill.shotAreaWidth * 32 / 2, transform.position.y - (int)skill.shotAreaHeight * 32 / 2);
			Vector2 rightTopPos = new Vector2(transform.position.x + (int)skill.shotAreaWidth * 32 / 2, transform.position.y + (int)skill.shotAreaHeight * 32 / 2);

			Collider2D[] buffCols = Physics2D.OverlapAreaAll(leftBottomPos, rightTopPos);

			for (int i = 0; i < buffCols.Length; ++i)
			{
				Collider2D col = buffCols[i];
				if (_buffTargetList.Contains(col) == false)
				{
					EnterBuffArea(col);
				}
			}

			// Any tracked collider missing from this frame's overlap has left the area.
			for (int i = 0; i < _buffTargetList.Count; ++i)
			{
				Collider2D col = _buffTargetList[i];
				if (buffCols.Contains(col) == false)
				{
					ExitBuffArea(col);
				}
			}
			return;
		}

		if (skill.effectType == ResourceSkill.EffectType.THROW)
		{
			// The landing point is shotDistance along the throw direction from _initPosition, and
			// the box extends explodingRange on each side of it.
			Vector2 defaultPos = gameDirection * (float)skill.shotDistance;
			Vector2 targetPos = new Vector2(_initPosition.x + defaultPos.x, _initPosition.y - defaultPos.y);

			Vector2 leftBottomPos = new Vector2(targetPos.x - (float)skill.explodingRange, targetPos.y - (float)skill.explodingRange);
			Vector2 rightTopPos = new Vector2(targetPos.x + (float)skill.explodingRange, targetPos.y + (float)skill.explodingRange);

			cols = Physics2D.OverlapAreaAll(leftBottomPos, rightTopPos);
			for (int i = 0; i < cols.Length; ++i)
			{
				GameObject obj = cols[i].gameObject;
				gameObjList.Add(obj);
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.EXPLODE)
		{
			gameObjList.Clear();

			// Snaps to a 32-unit tile centre, so x 70 becomes ((int)2.19 + 0.5) * 32 = 80. Two
			// 32-wide bands, one horizontal and one vertical, then form a cross reaching
			// explodingRange from that centre.
			Vector2 bloomPosition = new Vector2(((int)(transform.position.x / 32) + 0.5f) * 32, ((int)(transform.position.y / 32) + 0.5f) * 32);
			transform.localPosition = bloomPosition;

			cols = Physics2D.OverlapAreaAll(new Vector2(bloomPosition.x - (float)skill.explodingRange, bloomPosition.y - 16), new Vector2(bloomPosition.x + (float)skill.explodingRange, bloomPosition.y + 16));
			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}

			cols = Physics2D.OverlapAreaAll(new Vector2(bloomPosition.x - 16, bloomPosition.y - (float)skill.explodingRange), new Vector2(bloomPosition.x + 16, bloomPosition.y + (float)skill.explodingRange));
			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.DIRECT)
		{
			// The DIRECT area is a grid of tiles ahead of the sender. Example: start 1 and height
			// 3 cover tiles 1..3; width 3 gives halfWidth 1, covering -1..1 across.
			int startPos = (int)skill.shotAreaStartPos;
			int endPos = startPos + (int)skill.shotAreaHeight - 1;
			int halfWidth = ((int)skill.shotAreaWidth - 1) / 2;
			Vector3 standardPos = transform.position;
			Vector2 senderDirection = _sender.gameDirection;

			// When facing sideways, i runs along x and j runs across y. Facing left mirrors the
			// range, so 1..3 becomes -3..-1, and each tile centre is tested with a circle of
			// radius shotRange.
			if (senderDirection.x != 0)
			{
				if (senderDirection.x <= 0)
				{
					int tempPos = startPos;
					startPos = -endPos;
					endPos = -tempPos;
				}

				for (int i = startPos; i <= endPos; i++)
				{
					for (int j = -halfWidth; j <= halfWidth; j++)
					{
						Vector3 area = new Vector3(standardPos.x + i * 32, standardPos.y + j * 32, standardPos.z);
						cols = Physics2D.OverlapCircleAll(area, (float)skill.shotRange);
						for (int k = 0; k < cols.Length; ++k)
						{
							GameObject obj = cols[k].gameObject;
							if (gameObjList.Contains(obj) == false)
							{
								gameObjList.Add(obj);
							}
						}
					}
				}
			}
			else
			{
				// When facing vertically, the axes swap, and the range is mirrored when the sender
				// faces down.
				if (senderDirection.y < 0)
				{
					int tempPos = startPos;
					startPos = -endPos;
					endPos = -tempPos;
				}

				for (int i = startPos; i <= endPos; i++)
				{
					for (int j = -halfWidth; j <= halfWidth; j++)
					{
						Vector3 area = new Vector3(standardPos.x + j * 32, standardPos.y + i * 32, standardPos.z);
						cols = Physics2D.OverlapCircleAll(area, (float)skill.shotRange);
						for (int k = 0; k < cols.Length; ++k)
						{
							GameObject obj = cols[k].gameObject;
							gameObjList.Add(obj);
						}
					}
				}
			}
		}
		else if (skill.effectType == ResourceSkill.EffectType.PRESSING ||
			skill.effectType == ResourceSkill.EffectType.DASH_ATTACK ||
			skill.effectType == ResourceSkill.EffectType.PUSH)
		{
			// One circle of radius shotRange around the current position.
			cols = Physics2D.OverlapCircleAll ((Vector2)transform.position, (float)skill.shotRange);

			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}
		}
		else
		{
			// Three circles: one at the current position and one 32 units to each side along the
			// shot's axis.
			cols = Physics2D.OverlapCircleAll ((Vector2)transform.position, (float)skill.shotRange);
			
			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}

			// Neighbouring points along the shot's axis
			Vector3 prevPos;
			Vector3 nextPos;
			if (gameDirection.x != 0)
			{
				nextPos = transform.position + Vector3.right * 32f;
				prevPos = transform.position + Vector3.left * 32f;
			}
			else
			{
				prevPos = transform.position + Vector3.up * 32f;
				nextPos = transform.position + Vector3.down * 32f;
			}

			cols = Physics2D.OverlapCircleAll (prevPos, (float)skill.shotRange);
			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}

			cols = Physics2D.OverlapCircleAll (nextPos, (float)skill.shotRange);
			for (int i = 0;i < cols.Length; ++i)
			{
				GameObject obj = cols [i].gameObject;
				gameObjList.Add (obj);
			}
		}

		// The same facing as the target counts as Back and the opposite facing as Front. Any other
		// pair counts as Side.
		List<MovableUnit> units = GetAttackedUnits(gameObjList);
		if (units.Count > 0)
		{
			List<AttackDirection> attackDirection = new List<AttackDirection>();
			for (int i = 0; i < units.Count; i++)
			{
				if (_sender.gameDirection == units[i].gameDirection)
				{
					attackDirection.Add(AttackDirection.Back);
				}
				else if (_sender.gameDirection == -units[i].gameDirection)
				{
					attackDirection.Add(AttackDirection.Front);
				}
				else
				{
					attackDirection.Add(AttackDirection.Side);
				}
			}

			if (_ownership)
			{
				OnShot(units, attackDirection);
			}

			// On a hit, EXPLODE_MISSILE also shows the effect of its extra skill.
			if (skill.effectType == ResourceSkill.EffectType.EXPLODE_MISSILE)
			{
				ResourceSkill extraSkill = ResourceManager.Get().getSkillByID(skill.extraEffectSkill);
				Scene_Game.Get().ShowEffect(extraSkill, _sender, this);
			}

			// A non-penetrating skill ends on its first hit, except DASH_ATTACK and PRESSING,
			// which continue.
			if ((bool)skill.penetration == false &&
				skill.effectType != ResourceSkill.EffectType.DASH_ATTACK &&
				skill.effectType != ResourceSkill.EffectType.PRESSING)
			{
				Destroy();
				return;
			}
		}
	}

	/// <summary>
	/// Turns colliders into units, skipping non-units, the sender, duplicates, invincible or
	/// disabled players, and units whose resource is missing or not attackable. For a
	/// non-penetrating skill, the loop stops after the first accepted unit, so collider order
	/// decides the target.
	/// </summary>
	List<MovableUnit> GetAttackedUnits(List<GameObject> hitGameObjects)
	{
		List<MovableUnit> attackedUnits = new List<MovableUnit> ();
		for (int i = 0; i < hitGameObjects.Count; i++)
		{
			UnitColliderComponent comp = hitGameObjects [i].GetComponent<UnitColliderComponent> ();
			if (comp == null)
			{
				continue;
			}
			MovableUnit castedUnit = comp.GetUnit ();
			if (castedUnit == null || castedUnit == _sender)
			{
				continue;
			}
			if (attackedUnits.Contains(castedUnit))
			{
				continue;
			}
			if (castedUnit is PlayerUnit)
			{
				PlayerUnit castedPlayer = castedUnit as PlayerUnit;
				if (castedPlayer.Contains(UnitState.UNIT_STATE_INVINCIBLE, true))
				{
					continue;
				}
				if (castedPlayer.Contains(UnitState.UNIT_STATE_DISABLED, true))
				{
					continue;
				}
			}
			ResourceUnit resourceUnit = ResourceManager.Get ().getUnitByID (castedUnit.resourceUnit);
			if (resourceUnit == null || resourceUnit.attackable == false)
			{
				continue;
			}
			if (skill.effectType == ResourceSkill.EffectType.DASH_ATTACK)
			{
				if(_hitList.Contains(castedUnit))
				{
					continue;
				}
				_hitList.Add(castedUnit);
			}
			// In room mode 36 with ModeManager36, targets depend on role instead of team. A sender
			// with role 2 may hit only preyId, and any other sender may hit only predatorId.
			if (Scene_Game.Get ().room.isStarted &&
				Scene_Game.Get ().room.mode == 36 &&
				Scene_Game.Get().room.modeManager is ModeManager36)
			{
				ModeManager36 modeManager36 = Scene_Game.Get().room.modeManager as ModeManager36;
				TPlayer tPlayerSender = Scene_Game.Get().room.GetTPlayerByID(_sender.unitInfo.playerID);
				if (tPlayerSender != null && tPlayerSender.game.role == 2)
				{
					if (castedUnit.unitInfo.playerID != modeManager36.preyId)
					{
						continue;
					}
				}
				else if (castedUnit.unitInfo.playerID != modeManager36.predatorId)
				{
					continue;
				}
				attackedUnits.Add (castedUnit);
			}
			else
			{
				// Otherwise, units sharing the sender's enemyTag are skipped, except in room mode
				// 25.
				if (castedUnit.unitInfo.enemyTag == _sender.unitInfo.enemyTag && Scene_Game.Get ().room.mode != 25)
				{
					continue;
				}
				attackedUnits.Add (castedUnit);
			}

			if((bool)skill.penetration == false)
			{
				break;
			}
		}
		return attackedUnits;
	}

	/// <summary>
	/// Accepts only living units that share the sender's enemyTag and are not yet tracked. The
	/// owner casts buffSkill on every such unit except itself. Every client then shows the extra
	/// skill's effect and records the collider.
	/// </summary>
	public void EnterBuffArea(Collider2D col)
	{
		MovableUnit unit;
		UnitColliderComponent unitComp;

		if (col == null)
			return;

		unit = null;
		unitComp = col.GetComponent<UnitColliderComponent>();

		if (unitComp == null)
			return;

		unit = unitComp.GetUnit();

		if (unit == null)
			return;

		if (unit.Contains(UnitState.UNIT_STATE_DEAD, true))
			return;

		if (unit.unitInfo.enemyTag != _sender.unitInfo.enemyTag)
			return;

		if(_buffTargetList.Contains(col))
			return;

		// The effect shown comes from extraEffectSkill, while the skill cast on the unit comes
		// from buffSkill.
		ResourceSkill buffSkill = ResourceManager.Get().getSkillByID(skill.extraEffectSkill);

		if(_ownership && unit != _sender)
		{
			GameManager.Get().myPlayerUnit.ShootSkill(skill.buffSkill, unit.unitInfo.playerID);
		}

		Scene_Game.Get().ShowEffect(buffSkill, unit, this);
		_buffTargetList.Add(col);
	}

	/// <summary>
	/// The owner casts buffCancelSkill on the leaving unit, the sender included. Effects the unit
	/// carries are removed from both the unit and this list.
	/// </summary>
	public void ExitBuffArea(Collider2D col)
	{
		MovableUnit unit = null;
		UnitColliderComponent unitComp;
		
		if (col == null)
			return;

		unit = null;
		unitComp = col.GetComponent<UnitColliderComponent>();
		
		if (unitComp == null)
			return;

		unit = unitComp.GetUnit();

		if (unit == null)
			return;

		if(!_buffTargetList.Contains(col))
			 return;

		if (unit.unitInfo.enemyTag != _sender.unitInfo.enemyTag)
			return;

		if (_ownership)
		{
			GameManager.Get().myPlayerUnit.ShootSkill(skill.buffCancelSkill, unit.unitInfo.playerID);
		}
		
		for(int i = 0; i < effects.Count; ++i)
		{
			Transform effect = effects[i];
			
			if(unit.HasSkillEffect(effect))
			{
				unit.RemoveSkillEffect(effect, true);
				effects.Remove(effect);
				// Steps the index back after a removal so the next effect is not skipped.
				--i;
			}
		}

		_buffTargetList.Remove(col);
	}

	public void OnBuffFinished()
	{
		UnityEngine.Collider2D [] buffTargetArray;
		int i;

		if (skill.effectType != ResourceSkill.EffectType.BUFF)
			return;

		// Iterates over a copy, because ExitBuffArea removes entries from _buffTargetList during
		// the loop.
		buffTargetArray = new UnityEngine.Collider2D[_buffTargetList.Count];
		_buffTargetList.CopyTo(buffTargetArray);

		for (i = 0; i < buffTargetArray.Length; ++i)
			ExitBuffArea(buffTargetArray[i]);
	}
}
