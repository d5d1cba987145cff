/*
 * Drives a unit's visual effects and special actions, and decides how it leaves play. Pooled
 * skill-effect transforms are tracked in _skillEffects and despawned through the "effects" pool.
 * Each Show* entry point sets its own "during" flag, which blocks re-entry. It then starts one
 * coroutine on the main sprite, which also spawns a pooled effect through AddEffect, and one on
 * transparentSprite when that exists. destroy returns story-stage spawn units and pets to their
 * pools after InitComponent wipes their state, hides pooled units, and otherwise falls through to
 * the base destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using lesiam;

public partial class MovableUnit : UnitBase, EventListener
{
	/// <summary>
	/// Parenting under the unit makes the effect follow its movement; the stored entry is what lets
	/// the Remove methods despawn it later.
	/// </summary>
	public void AddSkillEffect(Transform effect, ResourceSkill skill) {
		_skillEffects.Add(new SkillEffect(effect, skill));
		effect.parent = this.transform;
	}
	
	/// <summary>
	/// Removes only the first matching entry and breaks at once, so the index shift from RemoveAt
	/// does no harm. If the "effects" pool lookup gives null, no entry is removed.
	/// </summary>
	public void RemoveSkillEffect(Transform effect, bool stopCoroutine = true) {
		var spawnPool = PathologicalGames.PoolManager.Pools["effects"];
		Transform skillTransform;
		for ( var i = 0; i < _skillEffects.Count ; ++i ) {
			skillTransform = _skillEffects[i].skillTransform; 
			if ( skillTransform == effect
			&& spawnPool != null ) {
				if ( spawnPool.IsSpawned(skillTransform) ) {
					spawnPool.Despawn(skillTransform, true);
				}
				_skillEffects.RemoveAt (i);
				break;
			}
		}
	}
	
	/// <summary>
	/// The list is cleared even when the pool is null, so in that case entries are dropped without
	/// being despawned.
	/// </summary>
	public void RemoveAllSkillEffect() {
		var spawnPool = PathologicalGames.PoolManager.Pools["effects"];
		Transform skillTransform;
		for ( var i = 0; i < _skillEffects.Count; ++i ) {
			skillTransform = _skillEffects[i].skillTransform; 
			if ( spawnPool != null ) { 
				if ( spawnPool.IsSpawned( skillTransform) ) {
					spawnPool.Despawn(skillTransform, true);
				}
			}
		}
		_skillEffects.Clear();
	}
	
	public bool HasSkillEffect(Transform effect) {
		for ( var i = 0; i < _skillEffects.Count; ++i ) {
			if ( _skillEffects[i].skillTransform == effect ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stopping any earlier spin first keeps a single rotation running instead of stacking speeds.
	/// </summary>
	public void Spin(float duration) {
		if (Utility.IsActive(this) == false) {
			return ;
		}

		if (_spinCoroutine != null) {
			StopCoroutine(_spinCoroutine);
		}

		_spinCoroutine = StartCoroutine(SpinInner(duration));
	}

	/// <summary>
	/// duration is used as degrees per frame around Z, with no time limit; for example Spin(5)
	/// turns about 300 degrees per second at 60 fps, until the coroutine is stopped.
	/// </summary>
	IEnumerator SpinInner(float duration) {
		float deg = duration;
		while (true) {
			transform.Rotate(0f, 0f, deg);
			yield return null;
		}
	}

	public override void destroy() {
		// The checks run in order: spawn units on this story stage go to the "item" pool, pet-pool
		// instances go back to "pet_p2", pooled units are only hidden, and the rest are destroyed
		// by the base class.
		if (StoryModeConstants.IsDF2EP3Stage1(Scene_Game.Get().terrain.dataID)
			&& Constants.SpawnUnit.IsSpawnUnit(resourceUnit)) {
			InitComponent();
			PathologicalGames.PoolManager.Pools["item"].Despawn(this.transform, true);
			return;
		}

		if (PathologicalGames.PoolManager.Pools["pet_p2"].IsSpawned(transform)) {
			// State is wiped before despawning so the pooled instance comes back blank on its next
			// spawn.
			InitComponent();
			PathologicalGames.PoolManager.Pools["pet_p2"].Despawn(this.transform, true);
			Utility.SetActive(this, false);
			return ;
		}

		// This path only deactivates; no state is reset here.
		if (GameManager.Get().UseUnitPooling && useSpawnPool) {
			Utility.SetActive(this, false);
			return ;
		}

		base.destroy();
	}
	
	/// <summary>
	/// Blanks the unit for reuse: ids are set to -1, sprites and labels are cleared, the animator
	/// object is destroyed outright rather than pooled, and the collider is re-enabled.
	/// </summary>
	private void InitComponent() {
		OnDestroy();
		Reset ();
		StopAllCoroutines();
		id = -1;
		speedTimer = -1;
		_balloonSprite.Stop();
		_updated = false;
		resourceUnit = -1;
		_resourceUnit = null;
		Utility.SetActive(_hpBar, false);
		_isMovingByOther = false;
		state = (int)EUnitState_Pet.STFD_IDLE;
		gamePosition = Vector2.zero;
		// The player unit is dismounted and its pet destroyed before the reference is dropped, so
		// neither stays attached to a recycled unit.
		if (_playerUnit != null)
		{
			if ( _playerUnit.vehicle != null ) {
				_playerUnit.OffRide();
			}
			
			if ( _playerUnit.pet != null ) {
				_playerUnit.pet.destroy();
			}
		}
		_playerUnit = null;
		
		if ( sprite.spriteRenderer != null ) {
			sprite.spriteRenderer.sprite = null;
			sprite.resourceSprite = null;
		}
		if ( transparentSprite != null && transparentSprite.spriteRenderer != null ) {
			transparentSprite.spriteRenderer.sprite = null;
			transparentSprite.resourceSprite = null;
		}

		if (unitAnimator != null) {
			Destroy(unitAnimator.gameObject);
		}
		unitAnimator = null;
		
		if ( _nameLabel != null ) {
			_nameLabel.text = string.Empty;
		}
		
		if ( _boxCollider != null ) {
			_boxCollider.enabled = true;
		}
	}
	
	public void SetLabels(bool set){
		Utility.SetActive(_nameLabel, set);
		Utility.SetActive(_clanLabel, set);
		Utility.SetActive(_loverLabel, set);
		
		// A two-seat vehicle shows its own name label, so it has to follow the same toggle.
		if ( _playerUnit != null && _playerUnit.vehicle is DoubleRideUnit ) {
			((DoubleRideUnit)_playerUnit.vehicle).SetNameLabel(set);
		}
	}
	
	public bool LabelActived()
	{
		return _nameLabel.gameObject.activeSelf;
	}

	public void SpecialActionByItem(int itemID) {
		var item = ResourceManager.Get().getItemByID(itemID);
		if (item == null) {
			return ;
		}

		// Item 7000 skips this check. For player units, the item matching resourceUnit must list
		// the action, but if that item is not found the action still goes ahead.
		if (unitInfo.playerID != -1 && itemID != 7000) {
			var currentItem = ResourceManager.Get().getItemByID(resourceUnit);
			if (currentItem != null && currentItem.HasAction(itemID) == false) {
				return ;
			}
		}

		// Play-once items bypass the cooldown, while repeatable ones pass useCoolTime true.
		effectAction = item.isPlayOnce;
		MakeSpecialAction(item.actionName, !effectAction);

		// Item 7000 also plays the action on the pet, with no cooldown.
		if (itemID == 7000) {
			if ( _playerUnit != null && _playerUnit.pet != null ) {
				_playerUnit.pet.MakeSpecialAction(item.actionName, false);
			}
		}
	}

	public void MakeSpecialAction(string actionName, bool useCoolTime = false)
	{
		if (useCoolTime)
		{
			// A one-second cooldown: last action at 10.4 and a call at 11.2 gives 0.8, so the call
			// is rejected.
			if (Time.time - _specialActionAt < 1)
			{
				return;
			}
		}

		// This is cleared before the state check, so a corpse, dead, boxed or frozen unit also
		// ends any running special action.
		duringSpecialAction = false;

		if (isCorpse
			|| Contains(UnitState.UNIT_STATE_DEAD, true)
			|| Contains(UnitState.UNIT_STATE_BOX, true)
			|| Contains(UnitState.UNIT_STATE_ICE, true))
		{
			return;
		}
		
		stop();
		_specialActionName = actionName;
		duringSpecialAction = true;
        // This time is what the cooldown check above reads.
        _specialActionAt = Time.time;
	}

	public void SetBoxColider(bool value) {
		if ( _boxCollider != null ) {
			_boxCollider.enabled = value;
		}
	}

	/// <summary>
	/// The prefab is loaded once and cached, and the instance is created lazily and reused. Turning
	/// the effect off only deactivates it.
	/// </summary>
	public void SetClosetEffect(bool set) {
		if (set)
		{
			if (closetEffect == null)
			{
				if (_closetPrefab == null)
				{
					_closetPrefab = Resources.Load<GameObject> ("effects/Effect_Closet_Affected");
				}

				closetEffect = GameObject.Instantiate(_closetPrefab) as GameObject;
				closetEffect.transform.parent = this.transform;
				// This sits half the unit's height below its pivot and slightly in front of it on
				// z.
				closetEffect.transform.localPosition = new Vector3(0f, -height/2f, -0.2f);
			}

			closetEffect.SetActive(set);
		}
		else
		{
			if (closetEffect != null)
			{
				closetEffect.SetActive(set);
			}
		}
	}

	public void SetMoveByOther(bool set) {
		_isMovingByOther = set;
	}
	
	public void SetFixedDirection(bool set, float x, float y) {
		_useFixedDirection = set;
		_fixedDirection.x = x;
		_fixedDirection.y = y;
	}

	public void ShowEffectInfection() {
		if (Utility.IsActive(this) == false) {
			return;
		}

		if (_duringInfectionEffect) {
			return ;
		}

		_duringInfectionEffect = true;
		StartCoroutine(EffectInfection(sprite, true));

		if (transparentSprite != null) {
			StartCoroutine(EffectInfection(transparentSprite, false));
		}
	}

	/// <summary>
	/// The tint is red 128 for 0.2 s, then the INFECTED effect spawns on the main sprite only.
	/// After that the sprite pulses: 0.5 s darker and paused, then 0.1 s brighter, each cycle
	/// counted as 0.6 s. Against the 2 s limit this gives four cycles (0.6, 1.2, 1.8, 2.4), and
	/// then the tint is cleared.
	/// </summary>
	IEnumerator EffectInfection(GameSprite sprite, bool addEffect) {
		sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(128, 0, 0, 255));
		
		float duration = 0.2f;
		float currTime = 0;
		while (currTime < duration) {
			yield return null;
			currTime += Time.deltaTime;
		}
		
		if (addEffect) {
			AddEffect(Constants.Effect.INFECTED);
		}
		
		duration = 2f;
		currTime = 0f;
		while (currTime < duration) {
			if (sprite != null) {
				sprite.clipMaterial.SetColor (_ColorAdd, new MonoColor (96, 0, 0, 255));
				if (sprite.IsPlaying ()) {
					sprite.Pause ();
				}
			}
			
			yield return new WaitForSeconds (0.5f);			
			
			if (sprite != null) {
				sprite.clipMaterial.SetColor (_ColorAdd, new MonoColor (128, 0, 0, 255));
				if (sprite.IsPlaying ()) {
					sprite.Play ();
				}
			}
			
			yield return new WaitForSeconds (0.1f);
			
			currTime += 0.6f;
		}

		if (sprite != null) {
			sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(0, 0, 0, 0));
		}
	}

	public void ShowEffectHit(bool showCritical) {
		if (Utility.IsActive(this) == false) {
			return ;
		}

		if (_duringHitEffect) {
			return ;
		}

		_duringHitEffect = true;
		StartCoroutine(EffectHit(sprite, true, showCritical));

		if (transparentSprite != null) {
			StartCoroutine(EffectHit(transparentSprite, false, showCritical));
		}
	}

	IEnumerator EffectHit(GameSprite sprite, bool addEffect, bool isCritical) {
		if (addEffect == true) {
			if (isCritical == true) {
				AddEffect(Constants.Effect.HIT_CRITICAL);
			}
			else {
				AddEffect(Constants.Effect.HIT);
			}
		}

		sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(160, 0, 0, 160));
		// The integer range is -10..9. Halving each frame with integer division decays the shake,
		// for example 9, 4, 2, 1, 0, which gives x offsets of 0.04, 0.02, 0.01 and then 0.
		int power = Random.Range(-10, 10);
		float duration = 0.2f;
		float currTime = 0;
		while (currTime < duration) {
			power /= 2;
			sprite.transform.localPosition = new Vector3(power * 0.01f, 0.0f, - 0.1f);
			yield return null;
			currTime += Time.deltaTime;
		}

		if (sprite != null) {
			sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(0, 0, 0, 0));
		}
	}

	public void ShowEffectDie(bool destroy = false) {
		if (GameManager.Get().UseHitEffect == false) {
			return ;
		}

		if (_duringDieEffect) {
			return ;
		}

		if (Utility.IsActive(this) == false) { 
			return ;
		}

		_duringDieEffect = true;
		StartCoroutine (EffectDie (sprite, true, destroy));

		if (transparentSprite != null) {
			StartCoroutine(EffectDie(transparentSprite, false));
		}
	}

	/// <summary>
	/// Same shake as EffectHit but longer and more opaque. With destroy set, a Hero loads its pet
	/// into the balloon sprite and an Npc spawns a balloon item before the unit is removed.
	/// Otherwise the unit stays as a grey corpse drawn in the DIE render queue.
	/// </summary>
	IEnumerator EffectDie(GameSprite sprite, bool addEffect, bool destroy=false) {
		if (addEffect == true) {
			AddEffect (Constants.Effect.HIT_CRITICAL);
		}
		
		sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(160, 0, 0, 200));
		int power = Random.Range(-10, 10);
		float duration = 0.3f;
		float currTime = 0;
		while (currTime < duration) {
			power /= 2;
			sprite.transform.localPosition = new Vector3(power*0.01f, 0.0f, -0.1f);
			yield return null;
			currTime += Time.deltaTime;
		}
		
		sprite.clipMaterial.SetColor(_ColorAdd, new MonoColor(0, 0, 0, 0));
		if (destroy == true) {
			if (this is Hero) {
				(this as Hero).LoadPetToBalloonSprite();
			}
			else if (this is Npc) {
				Scene_Game.Get().SpawnBalloonItem(this);
			}
			this.destroy();
		}
		else {
			if (sprite != null && sprite.spriteRenderer != null) {
				transform.localScale = new Vector3(1f, 1f, 1f);
				sprite.spriteRenderer.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				sprite.renderQueue = (int)RENDER_QUEUE.DIE;
			}
		}
	}
	
	/// <summary>
	/// The new effect is spawned before the previous _effectObj is despawned, so at most one such
	/// effect stays attached. Local z -500 draws it in front of the unit.
	/// </summary>
	private void AddEffect(string effectName) {
		var spawnPool = Scene_Game.Get().poolUnitEffect;  
		var effect = spawnPool.Spawn(effectName);
		effect.gameObject.SetActive(true); 
		effect.parent = transform;
		effect.localScale = new Vector3(1f, 1f, 1f);
		effect.localPosition = new Vector3(0f, 0f, -500f);
		
		if ( _effectObj != null  
		  && spawnPool != null ) {
			spawnPool.Despawn(_effectObj, true); 
		}
		_effectObj = effect;
	}
}
