/*
 * Controls a player avatar's trigger contacts, visibility states, ride and pet with no owning
 * object. Trigger enter and exit share the `_colliders` list: entering a tent trigger hides the
 * player, and exiting shows them again only once no tent trigger is left in that list.
 * `HandleTUnit` takes each server unit snapshot and reconciles the mounted vehicle first, then the
 * pet. Rides are spawned from and returned to `poolRide`. `updateLayout` hides the body parts
 * while mounted, which affects every visibility method here. `TryRespawnAooni` runs the local
 * player's death or injury sequence and hands failure to `OnFailRespawn`.
 */
using UnityEngine;
using System.Collections;
using lesiam;
using PathologicalGames;
using System.Collections.Generic;

/// <summary>
/// owner가 존재하지 않는 player
/// </summary>
public class PlayerUnit : MovableUnit
{
    protected const string ridePrefab = "Data/Sprites/Ride/{0}.prefab";

    private const string PET_PREFAB = "PetPrefab";

    /// <summary>
    /// Awake hides this effect only when it is assigned, but SetHostZombie, and SetCorpse while
    /// host zombie, use it with no null check.
    /// </summary>
    public Animator hostzombieEffect;
    [HideInInspector]
    public PetUnit pet;

    [HideInInspector]
    public float lastMoveTime = 0;
    [HideInInspector]
    public float lastPetFeedAt;

    [HideInInspector]
    public RideUnit vehicle = null;
    /// <summary>
    /// Cached result of the last tent check. OnTriggerExit2D compares it with a fresh isInHideArea
    /// result so that visibility is restored only on the change from hidden to not hidden.
    /// </summary>
    private bool inHideArea = false;

    public override float height
    {
        get
        {
            // While mounted, UI placement uses the ride's upper height instead of the body height.
            if (vehicle != null)
                return vehicle.upperUI_localHeight;

            return base.height;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Stores a self reference in the inherited _playerUnit field.
        _playerUnit = this;

        if (hostzombieEffect != null)
            hostzombieEffect.gameObject.SetActive(false);

        lastPetFeedAt = Time.time;
    }

    public void OnSpawned()
    {
        // Reruns Awake so that a pooled instance being reused gets the same setup as a fresh one.
        Awake();
    }

    public void OnTriggerEnter2D(Collider2D c)
    {
        // Every collider is recorded before any early return, even a non-map collider or one
        // touched while the game is locked, so isInHideArea can rescan the full contact set later.
        if (!_colliders.Contains(c))
            _colliders.Add(c);

        MapObjectTrigger trigger = c.GetComponent<MapObjectTrigger>();
        if (trigger == null)
            return;

        // While locked, the contact is still recorded but causes no hiding, camera or network
        // reaction.
        if (GameManager.Get().isLocked)
            return;

        MapData.MapObject mapObject = trigger.mObject;

        if (mapObject.name.Equals(Constants.tag.mapObjTent.value))
        {
            // The flag is set directly here. On exit it is recomputed from the remaining colliders
            // instead.
            inHideArea = true;
            SetTransparent(true);
        }
        else if (mapObject.name.Equals(Constants.tag.mapObjTentArea.value))
        {
            if (isMe && this is MyPlayerUnit)
            {
                MyPlayerUnit me = this as MyPlayerUnit;
                if (me != null)
                    me.inTentArea = true;
            }
        }
        else if (mapObject.name.StartsWith(Constants.tag.guardTower.value))
        {
            if (isMe && this is MyPlayerUnit)
            {
                MyPlayerUnit player = this as MyPlayerUnit;
                if (player != null)
                    player.inCameraArea = true;

                // The text after the guard tower prefix is a direction tag followed by a number.
                // For example, a pivotUp tag followed by 150 gives height 150 and offset -up*1.5,
                // so SetPivot(0, -1.5).
                string pivot = mapObject.name.Substring(Constants.tag.guardTower.value.Length);
                Vector3 direction;
                float height;
                if (pivot.StartsWith(Constants.tag.pivotUp.value))
                {
                    direction = Vector3.up;
                    // float.Parse throws a FormatException if the text after the tag is not a
                    // number.
                    height = float.Parse(pivot.Substring(Constants.tag.pivotUp.value.Length));
                }
                else if (pivot.StartsWith(Constants.tag.pivotDown.value))
                {
                    direction = Vector3.down;
                    height = float.Parse(pivot.Substring(Constants.tag.pivotDown.value.Length));
                }
                else if (pivot.StartsWith(Constants.tag.pivotLeft.value))
                {
                    direction = Vector3.left;
                    height = float.Parse(pivot.Substring(Constants.tag.pivotLeft.value.Length));
                }
                else if (pivot.StartsWith(Constants.tag.pivotRight.value))
                {
                    direction = Vector3.right;
                    height = float.Parse(pivot.Substring(Constants.tag.pivotRight.value.Length));
                }
                else
                    return;

                // The number is divided by 100, and the pivot moves opposite to the named
                // direction.
                Vector3 offset = -direction * (height / 100f);
                Scene_Game.Get().followCamera.SetPivot(offset.x, offset.y);
            }
        }
        else if (mapObject.name.Equals(Constants.tag.mapObjBarrel.value))
        {
            if (isMe && this is MyPlayerUnit)
            {
                MyPlayerUnit meMyUnit = this as MyPlayerUnit;
                if (meMyUnit != null)
                {
                    // DestroyBarrel 은 0.1 마다 메세지를 보낼 필요가 없다.(스팸)... 부딪히면 한번에 한개만 보내야함으로 여기서 보낸다.
                    meMyUnit.SendSelfAttacked(meMyUnit);
                }
            }
        }
        else if (isMe)
        {
            // Any other map object is reported to the server by the local player only, with the
            // collider's local position.
            MyPlayerUnit myPlayerUnit = this as MyPlayerUnit;
            if (myPlayerUnit != null)
                myPlayerUnit.SendTouchMapObject(c.transform.localPosition, mapObject);
        }
    }

    public bool isInHideArea()
    {
        bool r = false;

        // The loop runs backward so that RemoveAt does not shift entries still to be visited. The
        // method returns true if any remaining collider is a tent trigger.
        for (int i = _colliders.Count - 1; i >= 0; i--)
        {
            Collider2D c = _colliders[i];

            if (c != null)
            {
                MapObjectTrigger trigger = c.GetComponent<MapObjectTrigger>();

                if (trigger != null)
                {
                    MapData.MapObject mapObject = trigger.mObject;

                    if (mapObject.name.Equals(Constants.tag.mapObjTent.value))
                        r = true;
                }

                // Live colliders skip the removal step. Only entries that compare equal to null,
                // such as destroyed colliders, fall through and are pruned.
                continue;
            }

            _colliders.RemoveAt(i);
        }

        return r;
    }

    public void OnTriggerExit2D(Collider2D c)
    {
        // The exited collider is removed first so that the rescan does not count it.
        _colliders.Remove(c);

        bool a = isInHideArea();

        // This is true only when the player was hidden before and no tent remains. If FanShaped
        // exists and overlaps the box collider, the player stays transparent.
        if (a != inHideArea && !a)
        {
            if (FanShaped.Get() == null || !FanShaped.Get().IsOverlapWithCollider(_boxCollider))
                SetTransparent(false);
        }

        // The cache is updated on every exit, even when visibility was left unchanged.
        inHideArea = a;

        // Unlike the enter handler, this block does not check isLocked, so the tent-area and
        // camera-area state is cleared even while the game is locked.
        if (isMe && this is MyPlayerUnit)
        {
            MapObjectTrigger trigger = c.GetComponent<MapObjectTrigger>();

            if (trigger != null)
            {
                MapData.MapObject mapObject = trigger.mObject;
                if (mapObject.name.Equals(Constants.tag.mapObjTentArea.value))
                {
                    MyPlayerUnit me = this as MyPlayerUnit;
                    if (me != null)
                        me.inTentArea = false;
                }
                else if (mapObject.name.StartsWith(Constants.tag.guardTower.value))
                {
                    MyPlayerUnit me = this as MyPlayerUnit;
                    if (me != null)
                        me.OnExitCameraArea();
                }
            }
        }
    }

    public void SetHostZombie(bool set)
    {
        // Repeated calls with the same value return early, so the PLAY animation is not restarted.
        if (_isHostZombie == set)
            return;

        _isHostZombie = set;

        // The animation trigger is set only when switching on. Switching off just deactivates the
        // effect object.
        if (set)
            hostzombieEffect.SetTrigger("PLAY");
        hostzombieEffect.gameObject.SetActive(set);

        handleResourceUpdated();
    }

    /// <summary>
    /// 캐릭터 투명화 상태값 & 이펙트 on/off
    /// </summary>
    /// <param name="set">true if hiding</param>
    /// <param name="setLabels">true if need to show or hide nameLabel</param>
	public virtual void SetTransparent(bool set, bool setLabels = false)
    {
        // The body sprite shows only when the player is on foot and not transparent. While mounted
        // it stays hidden whatever `set` is.
        Utility.SetActive(_sprite, vehicle == null && !set);

        if (showWing)
			Utility.SetActive(_wing, vehicle == null && !set);

        if (setLabels)
            _showName = !set;

        if (vehicle != null)
        {
            // A partner never shows its own ride. For the local player, transparentVehicle takes
            // the ride's place while transparent.
            Utility.SetActive(vehicle, !vehicle.isPartner && !set);

            MyPlayerUnit me = this as MyPlayerUnit;
            if (me != null && me.transparentVehicle != null)
                Utility.SetActive(me.transparentVehicle, !vehicle.isPartner && set);
        }

        // Becoming visible again despawns any chat balloon still attached.
        if (!set && _chatBalloon != null)
            DespawnChatBalloon(_chatBalloon.transform);

        // The new state is stored before updateLayout so that the layout pass, including
        // SetRideUI, sees it.
        _isTransparent = set;
        updateLayout();
    }
    
    public void SetObserverTransparent(bool set)
    {
        // Only tints to half alpha. Unlike SetTransparent, it changes neither active states nor
        // the transparency flag.
        _sprite.color = (set) ? new Color(1f, 1f, 1f, 0.5f) : Color.white;
        if (showWing)
        {
            _wing.color = (set) ? new Color(1f, 1f, 1f, 0.5f) : Color.white;
        }
    }

    public void SetCorpse(bool set)
    {
        // Repeated calls with the same value return early.
        if (_isCorpse == set)
            return;

        _isCorpse = set;

        // In medic respawn mode or room mode 25, the corpse object is left untouched for units
        // whose enemyTag is 1. In every other case it follows `set`.
        bool specialMode = Constants.Mode.IsMedicRespawnMode(Scene_Game.Get().room.mode) || Scene_Game.Get().room.mode == 25;
        if (!specialMode || unitInfo.enemyTag != 1)
        {
            if (_corpse != null)
                _corpse.gameObject.SetActive(set);
        }

        Utility.SetActive(_sprite, !set);
        if (_transparentSprite != null)
            Utility.SetActive(_transparentSprite, !set);

        // The shadow needs both the global shadow setting and a non-corpse state. A resource with
        // disableShadow forces it off afterwards.
        _shadowSprite.SetActive(!GameManager.Get().HideShadow && !set);
        if (_resourceUnit != null && _resourceUnit.disableShadow)
            _shadowSprite.SetActive(false);

        // The HP bar and balloon are only hidden here. Clearing the corpse state does not show
        // them again.
        if (set)
        {
            Utility.SetActive(_hpBar, false);
            Utility.SetActive(_balloonSprite, false);
        }

        if (_isHostZombie)
            hostzombieEffect.gameObject.SetActive(!set);

        // The box collider is turned off for as long as the unit is a corpse.
        SetBoxColider(!set);
        updateLayout();
    }

    public override void HandleTUnit(TUnit unit, bool applyPosition = true)
    {
        base.HandleTUnit(unit, applyPosition);

        TRide ride = unit.ride;
        // Ride cases: no ride in the snapshot means dismount; a ride when on foot means mount; a
        // different ride id means dismount and remount. UpdateRide then runs for every snapshot
        // that has a ride.
        if (ride == null)
        {
            if (vehicle != null)
                OffRide();
        }
        else
        {
            if (vehicle == null)
            {
                OnRide(ride.unitID, ride.masterID);
            }
            else if (vehicle.id != ride.unitID)
            {
                OffRide();
                OnRide(ride.unitID, ride.masterID);
            }

            UpdateRide(ride);
        }

        // Pet changes are skipped while inactive, because Unity cannot start coroutines on an
        // inactive object.
        if (!isActiveAndEnabled)
            return;
 
        TPet tPet = unit.pet;
        if (pet == null)
        {
            if (tPet != null)
                CreatePet();
        }
        else if (tPet == null)
        {
            // Removal goes through a coroutine so that the unsummon effect can play before the pet
            // is destroyed.
            StartCoroutine(DestroyPet());
        }
        else if (pet.id != tPet.unitID)
        {
            StartCoroutine(DestroyAndCreatePet());
        }
    }

    private void UpdateRide(TRide ride)
    {
        // When this unit is the master but its living ride was set up as a double-ride partner,
        // the ride is rebuilt with this unit as master.
        if (ride.masterID == id)
        {
            if (Contains(UnitState.UNIT_STATE_DEAD, true) == false && vehicle.isPartner && vehicle is DoubleRideUnit)
            {
                OffRide();
                OnRide(ride.unitID, id);
            }
        }
        else
        {
            // When this unit is a passenger, it attaches to the master's ride, but only if the
            // master is present and mounted.
            PlayerUnit master = Scene_Game.Get().GetUnitByID(ride.masterID) as PlayerUnit;
            if (master != null && master.vehicle != null)
            {
                DoubleRideUnit masterVehicle = master.vehicle as DoubleRideUnit;
                if (masterVehicle)
                {
                    vehicle.SetPartner(true);
                    vehicle.SetMaster(master);

                    // Name labels are refreshed only when the master's ride accepts this unit as
                    // partner.
                    if (masterVehicle.SetPartnerUnit(this))
                        masterVehicle.RefreshNameLabel(master, this);

                    master.updateLayout();
                }
                else
                {
                    vehicle.SetMaster(master);
                }
            }
        }

        // Partners are moved by their master, and their own ride object stays hidden, as in
        // OnRide.
        _isMovingByOther = vehicle.isPartner;
        Utility.SetActive(vehicle, vehicle.isPartner == false && isTransparent == false);
    }

    public IEnumerator TryRespawnAooni(float fTime, bool startImmediately = false)
    {
        // Outside medic respawn mode the unit becomes a corpse at once. In medic mode it only
        // plays a sound.
        if (Constants.Mode.IsMedicRespawnMode(Scene_Game.Get().room.mode) == false)
        {
            SetCorpse(true);
            AudioController.Play("punch3");
        }
        else
        {
            AudioController.Play("onSelectButton");
        }

        // Remote players stop here. Only the local player sees the UI and countdown.
        if (isMe == false)
            yield break;

        AudioController.Play("introile");

        // Unless the sequence starts immediately, controls are disabled, the screen turns
        // grayscale, and the injury or dead UI shows for 3 seconds.
        if (startImmediately == false)
        {
            Scene_Game.Get().SetController(false);
            Scene_Game.Get().SetGrayscale(true);

            if (Constants.Mode.IsMedicRespawnMode(Scene_Game.Get().room.mode))
                Scene_Game.Get().ShowInjuryUI(true);
            else
                Scene_Game.Get().ShowDeadUI(true);

            yield return new WaitForSeconds(3f);
        }

        if (Constants.Mode.IsMedicRespawnMode(Scene_Game.Get().room.mode))
            Scene_Game.Get().ShowInjuryUI(false);
        else
            Scene_Game.Get().ShowDeadUI(false);

        Panel_RespawnAooni respawnAooni = Scene_Game.Get().respawnAooni;
        Utility.SetActive(respawnAooni, true);
        // The third argument is 5 in medic respawn mode and 10 otherwise.
        respawnAooni.StartTouch((int)unitInfo.id, fTime, ((Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode)) ? 5 : 10), Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode));

        // The map is captured before waiting so that OnFailRespawn can tell whether the terrain
        // changed during the countdown.
        ResourceMap deadMap = ResourceManager.Get().getMapByID(Scene_Game.Get().terrain.dataID);
        yield return new WaitForSeconds(fTime);

        bool isSucceed = respawnAooni.StopTouch();
        if (isSucceed == false || cannotSurvive)
            OnFailRespawn(deadMap);
    }

    private void OnFailRespawn(ResourceMap deadMap)
    {
        // In medic mode, healing stops, and the injury UI comes back only if the room is still in
        // START and the terrain is the same map as at death.
        if (Constants.Mode.IsMedicRespawnMode(Scene_Game.Get().room.mode))
        {
            SetMedicHealing(false);

            Room room = Scene_Game.Get().room;
            ResourceMap currentMap = ResourceManager.Get().getMapByID(Scene_Game.Get().terrain.dataID);
            if (room == null || room.state != Room.State.START || currentMap != deadMap)
                return;

            Scene_Game.Get().ShowInjuryUI(true);
        }
        else
        {
            // Outside medic mode, a failed attempt returns control and clears the corpse state.
            Scene_Game.Get().SetController(true);
            SetCorpse(false);
        }
    }

    #region PET
    public void CreatePet()
    {
        // The pet is instantiated directly, not from a pool, and is parented to this unit so that
        // it follows the player.
        pet = Instantiate<GameObject>(Scene_Game.Get().petPrefab).GetComponent<PetUnit>();
        Utility.SetActive(pet, true);
        pet.InitPetInfo(unitInfo);
        pet.ShowSummonEffect();

        pet.master = this;
        pet.transform.SetParent(transform);
        pet.isPet = true;
    }

    public IEnumerator DestroyPet()
    {
        if (pet == null)
            yield break;

        // After the unsummon effect and a 0.5 second wait, the pet is checked again because it may
        // have been destroyed during the wait.
        pet.ShowUnSummonEffect();
        yield return new WaitForSeconds(0.5f);
        if(pet != null)
            pet.destroy();
    }

    public IEnumerator DestroyAndCreatePet()
    {
        // Waiting for DestroyPet to finish makes the old pet's unsummon complete before the new
        // pet is created.
        yield return StartCoroutine(DestroyPet());

        CreatePet();
    }
    #endregion

    public virtual void OnRide(int vehicleID, long masterID = -1)
    {
        // Cleared to -1 on both mounting and dismounting.
        _lastHeight = -1;

        MakeRideEffect();
        MakeRidePrefab(ref vehicle, vehicleID, masterID);

        Terrain2D terrain = Scene_Game.Get().terrain;
        if (terrain != null)
        {
            // 탈것에 올라타면 잠시 부드럽게 시작하는게 나으므로
            vehicle.MakeStop(StoryModeConstants.IsHeroesEP2Stage0(terrain.dataID));
        }

        // Visibility follows the same rule as in UpdateRide.
        Utility.SetActive(vehicle, vehicle.isPartner == false && isTransparent == false);
        _isMovingByOther = vehicle.isPartner;

        updateLayout();
    }

    public virtual void OffRide()
    {
        if (vehicle != null)
        {
            _lastHeight = -1;
            // The body sprite is restored according to transparency before the ride is released.
            Utility.SetActive(_sprite, !isTransparent);

            PlayerUnit p;
            // Each partner stops being moved by this unit and is dismounted in turn, which
            // recurses into that partner's OffRide.
            for (int i = 0; i < vehicle.partners.Count; i++)
            {
                p = vehicle.partners[i];
                if (p == null)
                    continue;

                p.SetMoveByOther(false);

                if (p.vehicle != null)
                    p.OffRide();
            }

            PlayerUnit m = vehicle.GetMaster();
            // The id check keeps a master from notifying its own ride. A passenger tells the
            // master's ride that it has left.
            if (m != null && m.id != id && m.vehicle != null)
                m.vehicle.HandleLeftPartner(this);

            // Passes vehicle by reference so that the field becomes null.
            DestroyRidePrefab(ref vehicle);

            updateLayout();
        }
    }

    protected void MakeRidePrefab(ref RideUnit unit, int vehicleID, long masterID, bool makeTransparent = false)
    {
        // Does nothing when already mounted or when the item id is unknown.
        if(unit != null)
            return;

        SpawnPool spawnPool = Scene_Game.Get().poolRide;
        ResourceItem i = ResourceManager.Get().getItemByID(vehicleID);
        if (i == null)
            return;

        Transform tmpRide = spawnPool.Spawn(ResourceManager.Get().GetRidePrefabName(this, i));

        if (tmpRide != null)
        {
            tmpRide.SetParent(transform);

            if (i.rideLimit == 2)
            {
                unit = tmpRide.gameObject.GetComponent<DoubleRideUnit>();
                // A masterID of zero or below, such as the default -1, or this unit's own id,
                // makes this unit the master of a two-seat ride.
                if (masterID <= 0 || masterID == id)
                {
                    DoubleRideUnit doubleUnit = unit as DoubleRideUnit;
                    if (doubleUnit != null)
                        doubleUnit.InitInGame(vehicleID, this, null, makeTransparent);
                }
                else//파트너 참여
                {
                    PlayerUnit m = Scene_Game.Get().GetUnitByID(masterID) as PlayerUnit;
                    if (m != null)
                    {
                        if(m.vehicle == null)
                        {
                            // The master is mounted first if needed. It was found by masterID, so
                            // the nested call takes the master branch.
                            m.OnRide(vehicleID, masterID);
                        }
                        ((DoubleRideUnit)unit).InitInGame(vehicleID, m, this, makeTransparent);

                        // The passenger is snapped to the master's position.
                        gamePosition = m.gamePosition;
                    }
                    else
                    {
                        ((DoubleRideUnit)unit).InitInGame(vehicleID, null, this, makeTransparent);
                    }
                    unit.SetPartner(true);
                }
            }
            else
            {
                // Any rideLimit other than 2 uses a plain single-seat RideUnit.
                unit = tmpRide.gameObject.GetComponent<RideUnit>();
                unit.InitInGame(vehicleID, this, makeTransparent);
            }
        }
    }

    protected void DestroyRidePrefab(ref RideUnit unit)
    {
        // The alpha adjuster and ride are cleared before the ride is despawned to the pool. The
        // caller's reference is then set to null. The unit must not be null; OffRide checks this
        // before calling.
        SpawnPool spawnPool = Scene_Game.Get().poolRide;

        if(unit.adjustAlpha != null)
            unit.adjustAlpha.Clear();

        unit.Clear();
        spawnPool.Despawn(unit.transform, true);
        unit = null;
    }

    private void SetRideUI(bool set)
    {
        // While mounted, every body part is hidden. After dismounting, the body sprite is not
        // shown here, the transparent sprite follows isTransparent, and the shadow, wings and aura
        // keep their current state, so this method can only switch them off.
        if (_sprite != null)
        {
            if (set)
                Utility.SetActive(_sprite, false);
        }

        if (_transparentSprite != null)
        {
            if (set)
                Utility.SetActive(_transparentSprite, false);
            else
                Utility.SetActive(_transparentSprite, isTransparent);
        }

        if (_shadowSprite != null)
            _shadowSprite.SetActive(!set && Utility.IsActive(_shadowSprite));

        if (_wing != null)
            Utility.SetActive(_wing, !set && Utility.IsActive(_wing));

        if (_transparentWing != null)
            Utility.SetActive(_transparentWing, !set && Utility.IsActive(_transparentWing));

        if (_aura != null)
            _aura.SetActive(!set && Utility.IsActive(_aura));
    }

    public override void updateLayout(bool forceUpdate = false, bool updateLabels = false)
    {
        base.updateLayout(forceUpdate, updateLabels);
        // Unity's implicit bool conversion makes this true while a live vehicle is mounted.
        SetRideUI(vehicle);
    }

    #region RIDE EFFECT
    private void MakeRideEffect()
    {
        // This local id hides the unit's own id field inside this method.
        int id = 2100;
        ShootSkill(id, position, direction, -1, false);
    }
    #endregion
}
