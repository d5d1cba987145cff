/*
 * Drives the locally controlled player unit. Each frame, Update checks touched units and item
 * tiles unless isAttackedIn is set, records the last position free of terrain collision, snaps
 * back to it, and turns the held controller key into a move. Attack, touch and shot results are
 * first applied locally through the room's Handle calls and then sent as packets built with
 * Utility.AppendValue. Position sync goes through SendMove, which picks one of three packet
 * formats from GameManager flags and sends nothing in offline modes. The unit listens to
 * GameManager events from Awake until OnDestroy. The arrow skin chosen in Awake, or later by a
 * custom event, goes into each shot and decides whether a shot may be special.
 */
using System;
using System.Linq;
using lesiam;
using UnityEngine;

public class MyPlayerUnit : PlayerUnit
{
    /// <summary>
    /// Floating text shown when a custom event of type 5 arrives; ShowTextUnit places it and passes
    /// it the event's first parameter.
    /// </summary>
    [SerializeField]
    private GetTextUnit _bonusMineral;

    private Vector2 _oldDirection;
    /// <summary>
    /// (-1, -1) is a sentinel for "nothing recorded yet". While it is set, AdjustPosition places
    /// the unit at the map's start position. ClearValidPosition puts the sentinel back.
    /// </summary>
    private Vector2 _lastValidPosition = new Vector2(-1.0f, -1.0f);

    /// <summary>
    /// Item id passed to base.ShootSkill and written into every ShotSkill packet; replaced through
    /// HandleArrowSkin.
    /// </summary>
    private int _arrowSkinId;
    /// <summary>
    /// True when the skin's sprite has an "action_move_ul" action; only then can ShootSkill roll a
    /// special shot.
    /// </summary>
    private bool _specialArrowSkin;

    /// <summary>
    /// Item tile most recently activated by standing on it. A tile equal to this is ignored, so
    /// standing on a tile fires it once, and stepping off onto no tile does not reset this value.
    /// </summary>
    private Terrain2D.ItemTile _lastActivatedTile;

    /// <summary>
    /// Time.time of the last contact attack in modes that use an attack delay; CheckColliders waits
    /// 0.5 s after it, except during bonus time.
    /// </summary>
    private float _attackDelay;

    public bool inTentArea;
    public bool inCameraArea;

    [HideInInspector]
    public RideUnit transparentVehicle;

    public bool duringPushing { get { return isPushing; } }
    /// <summary>
    /// Set at the end of Start, after the transparent sprite and wing have been styled.
    /// </summary>
    public bool isStartCalled { get; private set; }

    /// <summary>
    /// Registers for GameManager events, which OnDestroy undoes. Then picks the arrow skin: 500 in
    /// tutorial modes, otherwise the skin id from the local player's private data.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _isMe = true;

        GameManager.Get().addListener(this);
        int arrowSkinId;
        if (Constants.Mode.IsTutorialMode(Scene_Game.Get().room.mode))
        {
            arrowSkinId = 500;   // 튜토리얼인 경우, 캐쉬 화살 스킨이 적용되지 않게 함.
        }
        else
        {
            arrowSkinId = GameManager.Get().myPlayer.tplayer.@private.arrowAvatarID;
        }
        HandleArrowSkin(arrowSkinId);
    }

    /// <summary>
    /// Gives the transparent body and wing copies a white tint at TRANSPARENT_ALPHA and the
    /// transparent sorting layer, each only if it and its renderer exist.
    /// </summary>
    public override void Start()
    {
        base.Start();

        if (_transparentSprite != null && _transparentSprite.spriteRenderer != null)
        {
            _transparentSprite.color = new Color(1.0f, 1.0f, 1.0f, TRANSPARENT_ALPHA);
            _transparentSprite.spriteRenderer.sortingLayerName = Constants.SortingLayerName.TRANSPARENT;
        }

        if (_transparentWing != null && _transparentWing.spriteRenderer != null)
        {
            _transparentWing.color = new Color(1.0f, 1.0f, 1.0f, TRANSPARENT_ALPHA);
            _transparentWing.spriteRenderer.sortingLayerName = Constants.SortingLayerName.TRANSPARENT;
        }

        isStartCalled = true;
    }

    /// <summary>
    /// Once the base has applied the server's unit data, broadcasts MY_PLAYER_UNIT_UPDATED so
    /// listeners can refresh.
    /// </summary>
    public override void HandleTUnit(global::lesiam.TUnit unit, bool applyPosition = true)
    {
        base.HandleTUnit(unit, applyPosition);

        GameManager.Get().dispatchEvent(new GameEvent(GameEventType.MY_PLAYER_UNIT_UPDATED, null, null));
    }

    public void OnDestroy()
    {
        GameManager.Get().removeListener(this);
    }

    private void HandleArrowSkin(int arrowSkinId)
    {
        _arrowSkinId = arrowSkinId;
        _specialArrowSkin = ResourceManager.Get().getItemByID(_arrowSkinId).sprite.hasAction("action_move_ul");
    }

    /// <summary>
    /// Order matters here. Contact checks run first. Then the current spot is recorded if terrain
    /// allows it. Then AdjustPosition moves the unit back to the last recorded spot. Only after
    /// that can input start a new move.
    /// </summary>
    public override void Update()
    {
        if (!Application.isPlaying)
            return;

        base.Update();

        if (!isAttackedIn)
        {
            CheckColliders();
            CheckItemTiles();
        }

        if (IsValidPosition())
            _lastValidPosition = gamePosition;

        AdjustPosition();

        CheckMove();
    }

    /// <summary>
    /// For each collider that belongs to a unit, reports the touch to the room. If the unit is
    /// within movableUnitAttackDist, this unit may attack it and, separately, may report being
    /// attacked by it.
    /// </summary>
    private void CheckColliders()
    {
        Room room = Scene_Game.Get().room;

        for (int i = 0; i < _colliders.Count; ++i)
        {
            Collider2D c = _colliders[i];
            if (c == null)
                continue;

            MovableUnit unit = null;

            UnitColliderComponent ucc = c.GetComponent<UnitColliderComponent>();
            if (ucc != null)
                unit = ucc.GetUnit();

            if (unit == null)
                continue;

            room.HandleUnitTouched(unit);

            // Each position is lowered by half its own unit's height, so distance is measured
            // between body centres. Example: units of height 32 and 16 at the same spot end up 16
            // and 8 down, which is 8 apart.
            if (Vector2.Distance(transform.localPosition - new Vector3(0, height / 2.0f), unit.transform.localPosition - new Vector3(0, unit.height / 2.0f)) > GameData.Get().movableUnitAttackDist)
                continue;

            // An attack needs this unit's IsAttackable, the mode manager's own check, and either
            // 0.5 s since _attackDelay or bonus time, where the delay is ignored.
            if (IsAttackable(unit) && room.modeManager.IsAttackable(this, unit) && (Time.time - _attackDelay > 0.5f || room.state == Room.State.BONUS_TIME))
            {
                // In box-skill modes, a target with state bit 16 is skipped. In mode 19 with enemy
                // tag 1, a target with bit 128 or bit 8 is skipped. These continues also skip the
                // self-attack check below for that unit.
                if (Constants.Mode.IsBoxSkillMode(room.mode))
                {
                    if ((unit.unitInfo.state & 16) != 0)
                        continue;
                }
                else if (room.mode == 19 && unitInfo.enemyTag == 1)
                {
                    if ((unit.unitInfo.state & 128) != 0)
                        continue;

                    if ((unit.unitInfo.state & 8) != 0)
                        continue;
                }

                // In modes without an attack delay, _attackDelay keeps its previous value.
                if (Constants.Mode.IsUseAttackDelay(room.mode))
                    _attackDelay = Time.time;

                SendAttack(unit);
            }

            // Self-attack is reported only when all of these hold: the feature flag and the mode
            // allow it, the other unit has enemy tag 1, its resource exists and is not isNoAttack,
            // and this unit is not invincible, not disabled and not already attacked in.
            ResourceUnit r = ResourceManager.Get().getUnitByID(unit.resourceUnit);

            if (!GameManager.Get().SelfAttackedEnabled)
                continue;

            if (!Constants.Mode.IsSelfAttackMode(Scene_Game.Get().room.mode))
                continue;

            if (unit.unitInfo.enemyTag != 1)
                continue;

            if (r == null)
                continue;

            if (r.isNoAttack)
                continue;

            if (Contains(UnitState.UNIT_STATE_INVINCIBLE))
                continue;

            if (Contains(UnitState.UNIT_STATE_DISABLED))
                continue;

            if (isAttackedIn)
                continue;

            SendSelfAttacked(unit);
        }
    }

    /// <summary>
    /// Rules are checked in order and the first match returns true: tag 1 against a human tag; any
    /// item unit; data ids 4000–4999 against a different tag; mode 34 when only the target is
    /// CA-stunned; mode 19 when both tags are 0 and the target has bit 128. Otherwise only mode 36
    /// can allow it, for a CA-stunned prey without buff 15.
    /// </summary>
    private bool IsAttackable(MovableUnit target)
    {
        ResourceUnit rUnit = ResourceManager.Get().getUnitByID(target.resourceUnit);
        Room room = Scene_Game.Get().room;

        if (unitInfo.enemyTag == 1 && Constants.EnemyTag.IsHuman(target.unitInfo.enemyTag))
            return true;

        if (rUnit != null && rUnit.isItemUnit)
            return true;

        int dataID = unitInfo.@base.dataID;
        // Example: dataID 4200 can attack any target whose enemy tag differs from its own; 5000
        // falls outside the range.
        if (dataID >= 4000 && dataID < 5000)
        {
            if (unitInfo.enemyTag != target.unitInfo.enemyTag)
                return true;
        }

        if (room.mode == 34)
        {
            if (target.Contains(UnitState.UNIT_STATE_CA_STUN) && !Contains(UnitState.UNIT_STATE_CA_STUN))
                return true;
        }

        // Mode 19 decides here either way, so it never reaches the mode-36 checks.
        if (room.mode == 19)
        {
            if (unitInfo.enemyTag == 0 && unitInfo.enemyTag == target.unitInfo.enemyTag && (target.unitInfo.state & 128) != 0)
                return true;

            return false;
        }

        if (room.mode != 36)
            return false;

        ModeManager36 modeManager = room.modeManager as ModeManager36;
        if (modeManager == null)
            return false;

        if (modeManager.preyId != target.unitInfo.playerID)
            return false;

        if (!target.Contains(UnitState.UNIT_STATE_CA_STUN))
            return false;

        return !target.hasBuff(15);
    }

    /// <summary>
    /// Fires the item tile under the unit once per entry. Nothing happens when the unit is dead or
    /// in shadow, when the room disables item tiles, or when the tile is not activatable.
    /// </summary>
    private void CheckItemTiles()
    {
        Terrain2D terrain = Scene_Game.Get().terrain;
        Room room = Scene_Game.Get().room;

        Terrain2D.ItemTile itemTile = terrain.CollideItemTile(gamePosition);
        if (itemTile == null)
            return;

        if (Contains(UnitState.UNIT_STATE_DEAD))
            return;

        if (Contains(UnitState.UNIT_STATE_SHADOW))
            return;

        if (!room.troom.enableItemTile)
            return;

        if (!itemTile.data.activatable)
            return;

        if (_lastActivatedTile == itemTile)
            return;

        // Recorded before the enemy-tag check, so a unit with tag 1 marks the tile as used without
        // any sound or server message.
        _lastActivatedTile = itemTile;

        if (unitInfo.enemyTag == 1)
            return;

        if (itemTile.data.activeSound != null)
            AudioController.Play(itemTile.data.activeSound);

        SendTouchItemTile(itemTile);
    }

    /// <summary>
    /// Turns the controller's held key into a one-cell step. Nothing happens while the controller
    /// is disabled, during scene effects, with an NPC dialog open, or while pushing, dashing or
    /// being moved by another unit.
    /// </summary>
    private void CheckMove()
    {
        if (!Scene_Game.Get().enableController)
            return;

        if (Scene_Game.Get().isDuringEffect)
            return;

        if (Scene_Game.Get().npcDialog.isActiveAndEnabled)
            return;

        if (isPushing)
            return;

        if (isDashing)
            return;

        if (_isMovingByOther)
            return;

        Vector2 dir = Vector2.zero;
        int key = GameManager.Get().controller.clickingKey;

        // A key the scene does not allow, or any key while the closet effect is active, counts as
        // no key (-1).
        int[] availableMovementKey = Scene_Game.Get().GetAvailableMove();
        if (availableMovementKey.Contains(key) == false)
            key = -1;

        if (closetEffect != null && Utility.IsActive(closetEffect))
            key = -1;

        // With no key, or while already moving, the unit is stopped only when terrain flag 1 is
        // set. Otherwise dir stays zero and the method returns at the zero check below.
        if (key == -1 || isMoving)
        {
            if (Scene_Game.Get().terrain.HasFlags(1))
            {
                stop();
                return;
            }
        }
        else
        {
            Scene_Game.Get().room.HandleClickUI(0);

            // Key 0 gives (-1, 0), key 1 gives (0, -1), key 2 gives (1, 0) and key 3 gives (0, 1).
            // Any other allowed key stops the unit.
            switch (key)
            {
                case 0:
                    dir = new Vector2(-1f, 0f);
                    break;
                case 1:
                    dir = new Vector2(0f, -1f);
                    break;
                case 2:
                    dir = new Vector2(1f, 0f);
                    break;
                case 3:
                    dir = new Vector2(0f, 1f);
                    break;
                default:
                    stop();
                    return;
            }
        }

        if (Math.Abs(dir.x) < 0.01f && Math.Abs(dir.y) < 0.01f)
            return;

        if (go(dir) == false)
            return;

        if (!Scene_Game.Get().room.troom.enableItemTile)
            return;

        // After a successful step, the tile one cell (32 units) ahead is checked. A movable tile
        // whose renderer accepts a push in dir gets a push request. Example: at (64, 96) moving
        // (1, 0), the tile at (96, 96) is checked.
        Terrain2D.ItemTile tile = Scene_Game.Get().terrain.GetItemTile(gamePosition + dir * 32f);
        if (tile != null)
        {
            if (tile.renderer != null && tile.data.isMovableTile && tile.renderer.IsPushable(dir))
            {
                PushItemTile(tile.renderer, dir);
            }
        }
    }

    /// <summary>
    /// True when terrain reports no collision for this unit at gridPos, truncated to integers.
    /// </summary>
    private bool IsValidPosition()
    {
        int gridX = (int)gridPos.x;
        int gridY = (int)gridPos.y;
        return (Scene_Game.Get().terrain.IsCollideWith(this, gridX, gridY) == false);
    }

    /// <summary>
    /// Skipped during scene effects and in observer mode. If a position is recorded, the unit
    /// returns to it when that cell is free. If none is recorded, the unit goes to the map's start
    /// position and sends a move, unless it is being moved by another unit.
    /// </summary>
    private void AdjustPosition()
    {
        if (Scene_Game.Get().isDuringEffect)
            return;

        if (Scene_Game.Get().ObserverMode)
            return;

        if (_lastValidPosition != new Vector2(-1.0f, -1.0f))
        {
            // The cell is the pixel position truncated and then divided by 32; example: (70, 40)
            // checks cell (2, 1).
            if (!Scene_Game.Get().terrain.IsCollideWith(this, (int)_lastValidPosition.x / 32, (int)_lastValidPosition.y / 32))
                gamePosition = _lastValidPosition;

            return;
        }

        MapData.MapObject startPos = Scene_Game.Get().terrain.mapData.GetStartPosition();
        if (startPos != null)
            gamePosition = new Vector2(startPos.x, startPos.y);

        if (!_isMovingByOther)
            SendMove();
    }

    /// <summary>
    /// After the base handler: UpdateUnit packets re-broadcast MY_PLAYER_UNIT_UPDATED.
    /// FireCustomEvent type 5 shows its first parameter as floating text, and type 18 switches the
    /// arrow skin to its first parameter. Other event types are ignored.
    /// </summary>
    public override void handleEvent(GameEvent e)
    {
        base.handleEvent(e);

        if (e.type == GameEventType.SOCKET_GOT_PACKET)
        {
            lesiam.Packet p = e.args[0] as lesiam.Packet;
            if (p != null)
            {
                lesiam.Packet.Type type = p.type;
                if (type == lesiam.Packet.Type.UpdateUnit)
                {
                    GameManager.Get().dispatchEvent(new GameEvent(GameEventType.MY_PLAYER_UNIT_UPDATED, null, null));
                }
                else if (type == Packet.Type.FireCustomEvent)
                {
                    lesiam.FireCustomEvent fireCustomEvent = Utility.GetExtensible<lesiam.FireCustomEvent>(p);
                    int eventType = fireCustomEvent.type;
                    if (eventType != 5)
                    {
                        if (eventType == 18)
                        {
                            HandleArrowSkin(fireCustomEvent.@params[0]);
                        }
                    }
                    else
                    {
                        ShowTextUnit(fireCustomEvent.@params[0]);
                    }
                }
            }
        }
        else if (e.type == GameEventType.STURN_ENDED || e.type == GameEventType.FIELD_JOINED)
        {
            if (e.type == GameEventType.FIELD_JOINED)
                _colliders.Clear();

            stop();
            SendMove();

            GameManager.Get().dispatchEvent(new GameEvent(GameEventType.MY_PLAYER_UNIT_UPDATED, null, null));
        }
    }

    /// <summary>
    /// Movement is refused while the game is locked or while a mode state holds the unit: box in
    /// box-skill modes, ice in mode 19, stun in modes 22 and 25. After the base accepts a move, a
    /// box state is removed and the normal sprite, layout and name label are restored. The packet
    /// and sound go out only for self-driven moves.
    /// </summary>
    public override bool go(Vector2 dir)
    {
        if (GameManager.Get().isLocked)
            return false;

        Room room = GameManager.Get().room;

        if (Constants.Mode.IsBoxSkillMode(room.mode))
        {
            if (Contains(UnitState.UNIT_STATE_BOX))
                return false;
        }
        else if (room.mode == 19)
        {
            if (Contains(UnitState.UNIT_STATE_ICE))
                return false;
        }
        else if (room.mode == 25 || room.mode == 22)
        {
            if (Contains(UnitState.UNIT_STATE_STUN))
                return false;
        }

        if (base.go(dir) == false)
        {
            return false;
        }

        if (Contains(UnitState.UNIT_STATE_BOX))
        {
            Remove(UnitState.UNIT_STATE_BOX, false);
            _sprite.resourceSprite = _resourceUnit.sprite;
            updateLayout(false, false);
            if (_transparentSprite != null)
                _transparentSprite.resourceSprite = _resourceUnit.sprite;
            Utility.SetActive(_nameLabel, true);
        }

        if (_isMovingByOther)
            return true;

        SendMove();

        AudioController.Play("sound/Move");

        return true;
    }

    /// <summary>
    /// Does nothing while isMoving. Without the MOVING state it only resets the animation. Only
    /// when MOVING is set does it call base.stop and send the new position.
    /// </summary>
    public override void stop()
    {
        if (isMoving)
            return;

        if (!Contains(UnitState.UNIT_STATE_MOVING))
        {
            string actionName = _sprite.actionName;
            // Actions ending in "_inv" are replayed from the start instead of stopped. A sprite
            // with no actions has no action name.
            if (actionName != null && actionName.Length >= 4 && actionName.Substring(actionName.Length - 4, 4).Equals("_inv"))
            {
                if (_sprite != null)
                    _sprite.Play(-1);
                if (_transparentSprite != null)
                    _transparentSprite.Play(-1);
                return;
            }

            // A sprite that lacks the action getAction returns for 12 is stopped outright instead
            // of replayed.
            if (_sprite.resourceSprite != null && !_sprite.resourceSprite.hasAction(GameResource.Sprite.getAction(_sprite.resourceSprite, 12)))
            {
                _sprite.Stop();
                if (_transparentSprite != null)
                    _transparentSprite.Stop();
                return;
            }

            if (_sprite == null || isDashing)
                return;
            // A running special action other than "Idle" keeps its animation.
            if (duringSpecialAction && _specialActionName != "Idle")
                return;

            _sprite.Play(-1);
            if (_transparentSprite != null)
                _transparentSprite.Play(-1);
            return;
        }
        base.stop();
        SendMove();
    }

    /// <summary>
    /// Slow is applied only once. The change always goes out as a UnitMoveShort packet, whatever
    /// move format SendMove would pick.
    /// </summary>
    public override void Slow()
    {
        if (!Contains(UnitState.UNIT_STATE_SLOW))
        {
            base.Slow();
            SendMovePacket();
        }
    }

    /// <summary>
    /// Ignored while already pushing or dashing; otherwise the base starts the push and stop() is
    /// applied right after.
    /// </summary>
    public override void Push(Vector2 dir, float pushSpeed, int pushLength)
    {
        if (isPushing == false)
        {
            if(isDashing == false)
            {
                base.Push(dir, pushSpeed, pushLength);
                stop();
            }
        }
    }

    /// <summary>
    /// Returns false while the game is locked or the unit is in shadow or stunned. Shots start 16
    /// units below gamePosition and travel along gameDirection.
    /// </summary>
    public bool ShootSkill(int skillId, long targetPlayerId)
    {
        if (GameManager.Get().isLocked)
            return false;

        if (Contains(UnitState.UNIT_STATE_SHADOW))
            return false;

        if (Contains(UnitState.UNIT_STATE_STUN))
            return false;

        Vector2 pos = gamePosition;
        pos.y -= 16;
        Vector2 dir = gameDirection;

        bool shootSpecial;

        if (_specialArrowSkin)
        {
            // Random.Range(0, 6) yields 0–5, so one roll in six (the value 3) makes the shot
            // special.
            shootSpecial = UnityEngine.Random.Range(0, 6) == 3;
        }
        else
        {
            shootSpecial = false;
        }

        ResourceSkill skill = ResourceManager.Get().getSkillByID(skillId);

        // For interaction skills, the nearest map object or item tile ahead is touched first. If
        // one is found, that touch replaces the shot and false is returned.
        if (skill != null && skill.effectType == ResourceSkill.EffectType.INTERACTION)
        {
            if(CheckInteractableObject() == true)
                return false;
            if(CheckInteractableItemTile() == true)
                return false;
        }

        // Skill 500 opens a block-select alert preselected with the current createItemTileID. Its
        // callback stores the chosen result and refreshes the skill buttons. No shot is made.
        if (skillId == 500)
        {
            Panel_SelectBlock_Alert alert = GameManager.Get().showCustomAlert(GameStringForPopup.Get().get("key_content_owner_is_me"), null, delegate (Panel_Alert parent, int result)
            {
                Scene_Game.Get().createItemTileID = result;
                Scene_Game.Get().UpdateSkillButtons();
            }, Panel_Alert.ButtonType.NONE, null, null, false) as Panel_SelectBlock_Alert;

            if (alert != null)
                alert.select(Scene_Game.Get().createItemTileID);

            return false;
        }

        // Skill 501 places the selected item tile at the unit's position instead of shooting.
        if (skillId == 501)
        {
            Scene_Game sceneGame = Scene_Game.Get();
            sceneGame.PutItemTile(gamePosition, sceneGame.createItemTileID, true, -1, -1);
            return true;
        }

        if (skillId == 201 || skillId == 202)
            AudioController.Play("sound/Shoot");

        // Only a shot the base accepted is reported to the room and the server, with the same
        // position, direction and special flag.
        if (!base.ShootSkill(skillId, pos, dir, _arrowSkinId, shootSpecial))
        {
            return false;
        }

        SendShotSkill(skillId, targetPlayerId, pos, dir, shootSpecial);

        return true;
    }

    /// <summary>
    /// Scans the unit's own cell and the next cell along gameDirection, or the next two while
    /// moving, 32 units apart. Stops at the first map object found and reports it to the room.
    /// Example: at (64, 64) facing (0, 1) and standing still, it checks (64, 64) and (64, 96).
    /// </summary>
    private bool CheckInteractableObject()
    {
        MapData mapData = Scene_Game.Get().terrain.mapData;

        if (mapData == null)
            return false;

        MapData.MapObject mapObj = null;

        int touchableLength = isMoving ? 3 : 2;

        for (int i = 0; i < touchableLength; i++)
        {
            mapObj = mapData.GetObjectByPosition(gamePosition + (gameDirection * 32 * i));

            if(mapObj != null)
                break;
        }

        bool ret = mapObj != null;
        
        if (ret == true)
        {
            Scene_Game.Get().room.HandleMapObjectTouched(mapObj);
            return ret;
        }

        return ret;
    }

    /// <summary>
    /// Does the same scan as CheckInteractableObject but for item tiles, reporting the first one
    /// through HandleItemTileTouched.
    /// </summary>
    private bool CheckInteractableItemTile()
    {
        Terrain2D terrain = Scene_Game.Get().terrain;

        if (terrain == null)
            return false;

        Terrain2D.ItemTile itemTile = null;

        int touchableLength = isMoving ? 3 : 2;

        for (int i = 0; i < touchableLength; i++)
        {
            itemTile = terrain.GetItemTile(gamePosition + (gameDirection * 32 * i));

            if (itemTile != null)
                break;
        }

        bool ret = itemTile != null;

        if (ret == true)
        {
            Scene_Game.Get().room.HandleItemTileTouched(itemTile);
            return ret;
        }

        return ret;
    }

    /// <summary>
    /// Clears the camera-area flag and resets the follow camera's pivot to (0, 0).
    /// </summary>
    public void OnExitCameraArea()
    {
        inCameraArea = false;

        Scene_Game.Get().followCamera.SetPivot(0.0f, 0.0f);
    }
    
    /// <summary>
    /// After the base switches transparency, the body and wing action names and their transparent
    /// copies are blanked. Each pair is then reassigned the transparent copy's earlier name, so all
    /// four end on matching actions.
    /// </summary>
    public override void SetTransparent(bool set, bool setLabels = false)
    {
        base.SetTransparent(set, setLabels);

        if (_wing != null && _transparentSprite != null && _transparentWing != null)
        {
            string actionName1 = _transparentSprite.actionName;
            string actionName2 = _transparentWing.actionName;

            _sprite.actionName = _transparentSprite.actionName = string.Empty;
            _wing.actionName = _transparentWing.actionName = string.Empty;

            _wing.actionName = _transparentWing.actionName = actionName2;
            _sprite.actionName = _transparentSprite.actionName = actionName1;
        }
    }

    /// <summary>
    /// Lifts the text 14 units above the unit's mid-height before starting it with the value.
    /// </summary>
    private void ShowTextUnit(int value)
    {
        _bonusMineral.transform.localPosition = new Vector3(0, height / 2.0f + 14.0f);
        _bonusMineral.Init(value);
    }

    /// <summary>
    /// The next AdjustPosition then moves the unit to the map's start position and sends a move.
    /// </summary>
    public void ClearValidPosition()
    {
        _lastValidPosition = new Vector2(-1.0f, -1.0f);
    }

    /// <summary>
    /// Along with the base ride, builds the transparent vehicle prefab, shows it only while the
    /// unit is transparent, and refreshes the layout.
    /// </summary>
    public override void OnRide(int vehicleId, long masterID = -1)
    {
        base.OnRide(vehicleId, masterID);
        
        MakeRidePrefab(ref transparentVehicle, vehicleId, masterID, true);
        Utility.SetActive(transparentVehicle, isTransparent);
        updateLayout(false, false);
    }

    /// <summary>
    /// Ending a ride also clears _isMovingByOther, so go and CheckMove act on the player's own
    /// input again; the transparent vehicle is destroyed.
    /// </summary>
    public override void OffRide()
    {
        base.OffRide();

        _isMovingByOther = false;

        DestroyRidePrefab(ref transparentVehicle);
    }

    /// <summary>
    /// Sends a MoveItemtileRequest with the tile's position and the push direction; the tile is not
    /// moved locally here.
    /// </summary>
    private void PushItemTile(ItemTileRenderer tile, Vector2 dir)
    {
        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.MoveItemtileRequest;
        lesiam.MoveItemtileRequest packet = new lesiam.MoveItemtileRequest();
        packet.position.Add(tile.gamePosition.x);
        packet.position.Add(tile.gamePosition.y);
        packet.direction.Add(dir.x);
        packet.direction.Add(dir.y);
        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Nothing is sent in offline modes. NewMovePacket2Enabled takes priority over
    /// NewMovePacketEnabled; with neither set, the UnitMove status packet is used.
    /// </summary>
    public void SendMove()
    {
        if (Constants.Mode.IsOfflineMode(Scene_Game.Get().room.mode))
            return;

        if (GameManager.Get().NewMovePacket2Enabled)
        {
            SendMovePacket2();
        }
        else if (GameManager.Get().NewMovePacketEnabled)
        {
            SendMovePacket();
        }
        else
        {
            SendStatusPacket();
        }
    }

    /// <summary>
    /// Sends position, input direction, field, state and move speed as a UnitMoveShort packet.
    /// </summary>
    private void SendMovePacket()
    {
        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.UnitMoveShort;
        lesiam.UnitMoveShort packet = new lesiam.UnitMoveShort();

        lesiam.TMove m = new lesiam.TMove();
        m.positionX = gamePosition.x;
        m.positionY = gamePosition.y;
        m.directionX = inputDirection.x;
        m.directionY = inputDirection.y;
        m.fieldID = Scene_Game.Get().terrain.fieldID;
        m.state = (int)state;
        m.moveSpeed = unitInfo.moveSpeed;
        packet.move = m;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Builds the Move payload directly on the packet with the unit id, and passes false as the
    /// second SendPacket argument where the other senders pass true.
    /// </summary>
    private void SendMovePacket2()
    {
        Packet p = new Packet();
        p.type = Packet.Type.Move;
        
        p.move = Utility.makeMovePacket(
            id, 
            gamePosition.x,
            gamePosition.y,
            inputDirection.x,
            inputDirection.y,
            Scene_Game.Get().terrain.fieldID,
            (int)state,
            unitInfo.moveSpeed);

        ClientManager.SendPacket(p, false);
    }

    /// <summary>
    /// Unlike the two newer formats, sends gameDirection rather than inputDirection, inside a full
    /// TUnit.
    /// </summary>
    private void SendStatusPacket()
    {
        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.UnitMove;
        lesiam.UnitMove packet = new lesiam.UnitMove();

        lesiam.TUnit tUnit = new lesiam.TUnit();
        tUnit.position.Add(gamePosition.x);
        tUnit.position.Add(gamePosition.y);
        tUnit.direction.Add(gameDirection.x);
        tUnit.direction.Add(gameDirection.y);
        tUnit.state = (int)state;
        tUnit.fieldID = Scene_Game.Get().terrain.fieldID;
        tUnit.moveSpeed = unitInfo.moveSpeed;

        packet.unit = tUnit;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Contact attacks use skill id 200. The room applies the hit locally first, then a
    /// SkillAttacked packet names the target.
    /// </summary>
    private void SendAttack(MovableUnit attacked)
    {
        Scene_Game.Get().room.HandleUnitAttacked(this, attacked, 200);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.SkillAttacked;
        
        lesiam.SkillAttacked packet = new lesiam.SkillAttacked();
        packet.skillID = 200;
        packet.unitIDs.Add(attacked.id);

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Same as SendAttack with the roles swapped: the other unit is the attacker and this unit is
    /// hit, sent as SelfAttacked with both ids.
    /// </summary>
    public void SendSelfAttacked(MovableUnit attacker)
    {
        Scene_Game.Get().room.HandleUnitAttacked(attacker, this, 200);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.SelfAttacked;

        lesiam.SelfAttacked packet = new lesiam.SelfAttacked();
        packet.skillID = 200;
        packet.AttackedID = id;
        packet.AttackerID = attacker.id;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Reports a hit with no attacker unit: the room receives null and the packet carries attacker
    /// id -1, this unit's position and the knockback flag.
    /// </summary>
    public void SendUnitAttacked(int skillId, bool knockback)  // 몬스터가 유닛을 때린 경우
    {
        Scene_Game.Get().room.HandleUnitAttacked(null, this, skillId);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.UnitAttacked;

        lesiam.UnitAttacked packet = new lesiam.UnitAttacked();
        packet.position.Add(gamePosition.x);
        packet.position.Add(gamePosition.y);
        packet.attackerID = -1;
        packet.skillID = skillId;
        packet.knockback = knockback;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// The event name is "itemtile_" plus the tile's data id, so id 7 gives "itemtile_7". The
    /// position sent is the unit's, not the tile's.
    /// </summary>
    private void SendTouchItemTile(Terrain2D.ItemTile itemTile)
    {
        Scene_Game.Get().room.HandleItemTileTouched(itemTile);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.EventTouched;

        lesiam.EventTouched packet = new lesiam.EventTouched();
        packet.name = string.Format("itemtile_{0}", itemTile.data.id);
        packet.position.Add(gamePosition.x);
        packet.position.Add(gamePosition.y);
        packet.fieldID = Scene_Game.Get().terrain.fieldID;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// The event carries the map object's own name and coordinates together with the current field
    /// id.
    /// </summary>
    public void SendTouchMapObject(Vector3 pos, MapData.MapObject mapObject)
    {
        Scene_Game.Get().room.HandleMapObjectTouched(mapObject);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.EventTouched;

        lesiam.EventTouched packet = new lesiam.EventTouched();
        packet.name = mapObject.name;
        packet.position.Add(mapObject.x);
        packet.position.Add(mapObject.y);
        packet.fieldID = Scene_Game.Get().terrain.fieldID;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }

    /// <summary>
    /// Reports the shot to the room, then sends the skill, direction, position, arrow skin, special
    /// flag and target; only x and y of pos and dir are sent.
    /// </summary>
    private void SendShotSkill(int skillId, long targetPlayerId, Vector3 pos, Vector3 dir, bool shootSpecial)
    {
        Scene_Game.Get().room.HandleShootSkill(skillId, targetPlayerId, pos, dir, shootSpecial);

        lesiam.Packet p = new lesiam.Packet();
        p.type = lesiam.Packet.Type.ShotSkill;

        lesiam.ShotSkill packet = new lesiam.ShotSkill();
        packet.skillID = skillId;
        packet.direction.Add(dir.x);
        packet.direction.Add(dir.y);
        packet.position.Add(pos.x);
        packet.position.Add(pos.y);
        packet.arrowSkinID = _arrowSkinId;
        packet.special = shootSpecial;
        packet.unitID = targetPlayerId;

        p = Utility.AppendValue(p, packet);
        ClientManager.SendPacket(p, true);
    }
}
