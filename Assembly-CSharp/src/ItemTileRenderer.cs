/*
 * Draws one terrain item tile and runs its gameplay effects. Initialize reads the tile data and
 * sets up the sprite animation, an optional animation prefab, the trigger collider and the render
 * queue, then registers the renderer with the room and starts its sounds. Each frame, Update moves
 * a tile that MakePush has pushed and refreshes its depth through the gamePosition setter. Update
 * also applies tile effects while the local player's collider is inside the trigger, and stores
 * the current animation shot. Passive looping sounds are shared by all renderers with the same
 * tile data id through two static dictionaries, so each Initialize must be matched by one
 * OnDespawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTileRenderer : UnitBase
{
    [SerializeField]
    SpriteRenderer spriteRenderer;

    [SerializeField]
    AnimatedSprite animatedSprite;

    /// <summary>
    /// Set by Initialize and cleared by OnDespawned; most methods return early while it is null.
    /// </summary>
    public Terrain2D.ItemTile itemTile;

    GameObject _animPrefab;
    public Animator animPrefab
    {
        get { return _animPrefab == null ? null : _animPrefab.GetComponent<Animator>(); }
    }

    MovableUnit _pusher;
    /// <summary>
    /// Set by MakePush; Update divides it by 30 per second, so a speed of 30 moves the tile one
    /// cell per second.
    /// </summary>
    int _moveSpeed;

    public ResourceItemTile.AnimationShot curShot { get; private set; }
    const int RENDER_QUEUE_DEFAULT = 3000;
    const int RENDER_QUEUE_FOG = 3004;

    [SerializeField]
    BoxCollider2D _collider;

    BoxCollider2D _mpuCollider;

    /// <summary>
    /// Keyed by tile data id: how many renderers currently hold a claim on that id's passive sound.
    /// </summary>
    static readonly Dictionary<int, int> _itemTileRendererCount = new Dictionary<int, int>();
    /// <summary>
    /// Keyed by tile data id: the one playing passive AudioObject that all renderers of that id
    /// share.
    /// </summary>
    static readonly Dictionary<int, AudioObject> _passiveEffect = new Dictionary<int, AudioObject>();

    public override Vector2 gamePosition
    {
        get { return base.gamePosition; }
        set
        {
            base.gamePosition = value;

            Vector3 pos = transform.localPosition;

            // Depth is the fraction of map height the tile's row covers. For y=320, layerOffset 0,
            // not moving and mHeight 20, the value is 10/20=0.5, so layer 1 gives z=-200-50=-250.
            // While moving, the push direction's y is added so the tile sorts by the row it is
            // heading to.
            double tilePosInMap = (double)(gamePosition.y / 32f + itemTile.data.layerOffset + (isMoving ? gameDirection.y : 0)) / Scene_Game.Get().terrain.mapData.mHeight;
            float z = -itemTile.data.layer * 200 - (float)(100.0 * tilePosInMap);

            transform.localPosition = new Vector3(pos.x, pos.y, z);
        }
    }

    /// <summary>
    /// Reads itemTile.data without a null check, so the tile passed in must already carry its data.
    /// </summary>
    public void Initialize(Terrain2D.ItemTile itemTile)
    {
        this.itemTile = itemTile;

        ResourceItemTile rItemTile = itemTile.data;

        spriteRenderer.sprite = null;
        // The sprite shows only when the data has animation shots, and the animated sprite is only
        // initialized in that case.
        spriteRenderer.enabled = rItemTile.shots.Count > 0;

        if (rItemTile.shots.Count > 0)
            animatedSprite.Initialize(rItemTile, itemTile.scaleX, itemTile.scaleY);

        if (rItemTile.animPrefab != null)
        {
            GameObject animPrefab = Instantiate(
                (GameObject)Utility.LoadResource(string.Format("ItemTileAnims/Prefab/{0}", rItemTile.animPrefab), typeof(GameObject), true)) as GameObject;

            animPrefab.SetActive(true);
            animPrefab.transform.SetParent(this.transform);
            animPrefab.transform.localScale = Vector3.one;
            _animPrefab = animPrefab;
        }

        if (rItemTile.UseCollider() && Scene_Game.Get().room.troom.enableItemTile)
        {
            _collider.enabled = true;
            // Size is given in cells and scaled by 32 pixels, so 2x1 becomes 64x32; the offset
            // lifts the box half a cell.
            _collider.size = new Vector2(rItemTile.colliderSizeX, rItemTile.colliderSizeY) * 32f;
            _collider.offset = new Vector2(0, 16f);
        }
        else
        {
            _collider.enabled = false;
        }

        Material mat = spriteRenderer.material;
        // A higher queue renders later, so this one tile id draws after the default-queue sprites.
        mat.renderQueue = rItemTile.id == 6410 ? RENDER_QUEUE_FOG : RENDER_QUEUE_DEFAULT;

        Scene_Game.Get().room.HandleMakeItemTile(this);

        PlayEffectSound();
    }

    void Update()
    {
        if (isMoving)
        {
            // At _moveSpeed 60 and a 1/60 s frame this adds 1/30, so the push finishes after 30
            // frames.
            float speed = Time.deltaTime * _moveSpeed / 30f;
            moveRatio += speed;

            if (moveRatio >= 1.0f)
            {
                // Keeps only the overshoot, so 1.02 becomes 0.02.
                moveRatio -= (int)moveRatio;

                if (itemTile != null)
                    itemTile.AdjustRendererPos();

                gameDirection = Vector2.zero;
                isMoving = false;
            }

            // Self-assignment runs the setter again so z follows the current movement state.
            gamePosition = gamePosition;
        }

        if (_mpuCollider != null)
            EffectOnMPU();

        // When the animation reports no shot, curShot falls back to the default value.
        curShot = animatedSprite.GetCurShot().GetValueOrDefault();
    }

    /// <summary>
    /// Runs every frame while the player's collider is held, so effects repeat per frame. Only the
    /// START room state counts, and only for a human-tagged local player who is neither attacked-in
    /// nor dead.
    /// </summary>
    void EffectOnMPU()
    {
        if (Scene_Game.Get().room.state == Room.State.START)
        {
            if (itemTile != null)
            {
                MyPlayerUnit myPlayer = Scene_Game.Get().player;
                if (myPlayer.isAttackedIn || !Constants.EnemyTag.IsHuman(myPlayer.unitInfo.enemyTag))
                    return;

                if (myPlayer.Contains(UnitState.UNIT_STATE_DEAD, true))
                    return;

                for (int i = 0; i < itemTile.data.effects.Count; i++)
                {
                    ResourceItemTile.Effect effect = itemTile.data.effects[i];
                    if (!itemTile.isEffectNow || !IsEffectPos(myPlayer.gridPos))
                        continue;

                    ResourceItemTile.EffectType type = effect.type;
                    switch (type)
                    {
                        case ResourceItemTile.EffectType.Slow:
                            myPlayer.Slow();
                            break;
                        case ResourceItemTile.EffectType.KnockBack:
                            myPlayer.SendUnitAttacked(250, true);
                            break;
                        case ResourceItemTile.EffectType.Attack:
                            myPlayer.SendSelfAttacked(myPlayer);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With no offset list, the effect area is the tile's own cell. Otherwise offsets are added to
    /// the tile's grid cell: from (3,4), offsets (0,0) and (1,0) cover (3,4) and (4,4).
    /// </summary>
    bool IsEffectPos(Vector2 pos)
    {
        if (itemTile == null)
            return false;

        List<Vector2> posList = itemTile.effectPosList;
        Vector2 _gPos = gridPos;

        if (posList == null)
            return _gPos == pos;
        else
        {
            for (int i = 0; i < posList.Count; i++)
            {
                if (_gPos + posList[i] == pos)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Only the local player's collider is stored, and only when item tiles are enabled and the
    /// unit is neither shadowed nor dead; that stored collider is what lets EffectOnMPU run.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (itemTile == null || !itemTile.data.UseCollider())
            return;

        if (Scene_Game.Get().room.troom.enableItemTile)
        {
            if (c == null)
                return;

            MovableUnit unit = null;
            UnitColliderComponent crd = c.GetComponent<UnitColliderComponent>();

            if (crd != null)
                unit = crd.GetUnit();

            if (unit == null || !unit.isMe)
                return;

            if (unit.Contains(UnitState.UNIT_STATE_SHADOW, true))
                return;

            if (unit.Contains(UnitState.UNIT_STATE_DEAD, true))
                return;

            _mpuCollider = c as BoxCollider2D;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        // Clears the reference only when the same collider that was stored leaves.
        if (_mpuCollider == c)
            _mpuCollider = null;
    }
    /// <summary>
    /// Checks the next cell in dir for another item tile, any unit, the local player and the
    /// movable map. The cell comes from pixel position over 32, truncated: (96,64) with dir (1,0)
    /// gives (4,2).
    /// </summary>
    public bool IsPushable(Vector2 dir)
    {
        if (itemTile == null)
            return false;

        if (!itemTile.data.isMovableTile)
            return false;
        if (!Scene_Game.Get().room.troom.enableItemTile)
            return false;
        if (isMoving)
            return false;

        Terrain2D terrain = Scene_Game.Get().terrain;

        int posX = (int)(gamePosition.x / 32f);
        int posY = (int)(gamePosition.y / 32f);

        if (terrain.GetItemTile(gamePosition + dir * 32f) != null)
            return false;

        List<MovableUnit> units = Scene_Game.Get().units;
        for (int i = 0; i < units.Count; i++)
        {
            Vector2 unitPos = units[i].gridPos;

            if (unitPos.x == posX + dir.x)
            {
                if (unitPos.y == posY + dir.y)
                    return false;
            }
        }

        Vector2 mpuPos = Scene_Game.Get().player.gridPos;
        if (mpuPos.x == posX + dir.x)
        {
            if (mpuPos.y == posY + dir.y)
                return false;
        }

        // The movable map is indexed [y, x].
        if (!terrain.mapData.mMovables[posY + (int)dir.y, posX + (int)dir.x])
            return false;

        return true;
    }

    /// <summary>
    /// Performs no checks itself; Update finishes the move and clears the direction once moveRatio
    /// reaches 1.
    /// </summary>
    public void MakePush(Vector2 dir, int speed)
    {
        isMoving = true;
        gameDirection = dir;
        _moveSpeed = speed;
    }

    bool HasPassiveEffectSound()
    {
        return itemTile != null && itemTile.data != null && itemTile.data.passiveEffectSound != null;
    }

    bool HasSpawnEffectSound()
    {
        return itemTile != null && itemTile.data != null && itemTile.data.spawnEffectSound != null;
    }

    public void PlayEffectSound()
    {
        PlaySpawnEffectSound();
        PlayPassiveEffectSound();
    }

    public void PlaySpawnEffectSound()
    {
        if (HasSpawnEffectSound())
        {
            if (AudioController.IsPlaying(itemTile.data.spawnEffectSound))
            {
                // With playSoundSingle, a spawn sound already playing is not started again.
                if (itemTile.data.playSoundSingle)
                    return;
            }

            AudioController.Play(itemTile.data.spawnEffectSound);
        }
    }

    public void PlayPassiveEffectSound()
    {
        if (HasPassiveEffectSound())
        {
            // Only the first renderer of an id starts the sound; later ones just raise the count.
            if (_itemTileRendererCount.ContainsKey(itemTile.data.id))
            {
                _itemTileRendererCount[itemTile.data.id] = _itemTileRendererCount[itemTile.data.id] + 1;
                return;
            }

            _itemTileRendererCount.Add(itemTile.data.id, 1);

            AudioItem audioItem = AudioController.GetAudioItem(itemTile.data.passiveEffectSound);
            if (audioItem != null)
            {
                if (audioItem.subItems != null && audioItem.subItems.Length > 0)
                {
                    AudioSubItem subItem = audioItem.subItems[0];
                    if (subItem == null)
                        return;

                    float clipLength = subItem.Clip.length;
                    float roomTime = 0;
                    if (GameManager.Get().room != null)
                        roomTime = GameManager.Get().room.roomTime;
                    // Aligns the shared loop with room time. For roomTime 10.5, offset 0.5 and a 4
                    // s clip, playback starts 3 s into the clip.
                    float initTime = (roomTime + itemTile.data.passiveEffectSoundOffset) % clipLength;
                    AudioObject obj = AudioController.Play(itemTile.data.passiveEffectSound, transform, 1, 0, initTime);

                    if (obj != null)
                        _passiveEffect.Add(itemTile.data.id, obj);
                    else
                        _itemTileRendererCount.Remove(itemTile.data.id);
                }
            }
        }
    }

    public void OnDespawned()
    {
        if (HasPassiveEffectSound())
        {
            if (_itemTileRendererCount.ContainsKey(itemTile.data.id))
            {
                int cnt = _itemTileRendererCount[itemTile.data.id];

                // The last holder of the id stops and destroys the shared audio object; otherwise
                // the count just drops by one.
                if (cnt <= 1)
                {
                    _itemTileRendererCount.Remove(itemTile.data.id);

                    if (_passiveEffect.ContainsKey(itemTile.data.id))
                    {
                        AudioObject obj = _passiveEffect[itemTile.data.id];

                        if (obj != null)
                            obj.DestroyAudioObject();

                        _passiveEffect.Remove(itemTile.data.id);
                    }
                }
                else
                {
                    _itemTileRendererCount[itemTile.data.id] = cnt - 1;
                }
            }
        }

        if (_animPrefab != null)
        {
            Destroy(_animPrefab.gameObject);
            _animPrefab = null;
        }

        if (spriteRenderer != null)
            spriteRenderer.sprite = null;

        itemTile = null;
    }

    /// <summary>
    /// Passing true shows the prefab, sprite and animation and false hides them; the collider is
    /// left unchanged.
    /// </summary>
    public void SetTransparent(bool set)
    {
        if (_animPrefab != null)
            _animPrefab.SetActive(set);
        spriteRenderer.enabled = set;
        animatedSprite.enabled = set;
    }
}
