using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// 游戏界面
/// </summary>
public partial class Scene_Game : Scene_Base
{
#if LEFT_OUT_REPEAT // repeats of members kept in Scene_Game.cs / Scene_Game.Lifecycle.cs
    #region 定义

    /// <summary>
    /// 出场动画（上下屏）
    /// </summary>
    Animator elevatorBg, elevatorFg;

    /// <summary>
    /// EP2 Boss的模式
    /// </summary>
    string _ep2BossMode = "";

    /// <summary>
    /// 正在播放的动画
    /// </summary>
    Animator _playingAnimPrefab = null;

    /// <summary>
    /// 清除技能物体的事件
    /// </summary>
    Dictionary<Transform, Coroutine> skillDespawnCoroutines = new Dictionary<Transform, Coroutine>();

    /// <summary>
    /// 警告动画
    /// </summary>
    Animator[,] _warnings = null;

    bool _isDuringEffect = false;

    #endregion

    #region 变量

    /// <summary>
    /// 获取房间
    /// </summary>
    public Room room { get { return (Room)data; } }

    /// <summary>
    /// 大地图
    /// </summary>
    public Terrain2D terrain;

    /// <summary>
    /// 绘图用的画布
    /// </summary>
    public Canvas worldCanvas;

    #endregion
#endif

    #region 游戏逻辑相关

    /// <summary>
    /// 显示特效
    /// </summary>
    Transform ShowEffectInner(ResourceSkill skill, MovableUnit unit, ShotSkillUnit shotSkill, Vector3? pos)
    {
        if (string.IsNullOrEmpty(skill.effect)) return null;

        SpawnPool pool = PoolManager.Pools["Skill"];
        if (skill.effectType == ResourceSkill.EffectType.WITCH) pool = PoolManager.Pools[Setting.POOL_WITCH];
        else if (skill.effectType == ResourceSkill.EffectType.EP3_BOSS) pool = PoolManager.Pools[Setting.POOL_EP3_BOSS];
        if (pool == null) return null;

        string path = skill.effect;
        bool hasDir = skill.effectHasDirection;
        if (hasDir)
        {
            Vector2 dir;
            // Explosions face the way the projectile flew; every other directed effect faces the
            // casting unit, so unit must not be null here.
            if (skill.effectType == ResourceSkill.EffectType.EXPLODE) dir = shotSkill.gameDirection; else dir = unit.gameDirection;
            // 左右方向
            if (dir.x != 0) path += Setting.SKILL_EFFECT_RIGHT;
            // 上下方向
            else if (dir.y >= 0) path += Setting.SKILL_EFFECT_UP;
            else path += Setting.SKILL_EFFECT_DOWN;
        }

        // 队伍颜色
        if (skill.teamColorEffect)
        {
            // Needs a unit whose player is present in the room, because Team is read without a
            // null check.
            lesiam.TPlayer player = room.GetTPlayerByID(unit.unitInfo.PlayerId);
            path += player.Team == 0 ? Setting.SKILL_EFFECT_TEAM_A : Setting.SKILL_EFFECT_TEAM_B;
        }

        // The pool needs a prefab whose name matches the full suffixed path; for example, a
        // right-facing team-B effect is skill.effect + SKILL_EFFECT_RIGHT + SKILL_EFFECT_TEAM_B.
        Transform t = pool.Spawn(path);
        Animator a = t.GetComponent<Animator>();
        if (a != null) a.enabled = true;

        if (shotSkill != null) shotSkill.effects.Add(t);

        Vector3 p;
        if (pos.HasValue) p = pos.Value;
        else if (skill.effectOnUsingPos || shotSkill == null) p = unit.transform.position;
        else p = shotSkill.transform.localPosition;

        // 设置位置
        if (skill.effectOnUsingPos)
        {
            // Shifts by half the gap between a 32-unit cell and the unit's height; for example, a
            // unit 48 tall moves down 8.
            p.y += (32f - unit.height) / 2f;
            // Y offsets are negated because the game direction's y points the other way from world
            // y.
            t.localPosition = p + new Vector3(skill.effectX * unit.gameDirection.x, skill.effectY * unit.gameDirection.y * -1f + skill.effectHeight / 2);
        }
        else if (skill.effectOnUnit || skill.effectOnUnitBottom)
        {
            // Attached effects are parented to the unit, so the positions below are local to it.
            unit.AddSkillEffect(t, skill);
            if (skill.effectOnUnitBottom) t.localPosition = new Vector3(0, (skill.effectHeight - unit.height) / 2f);
            else t.localPosition = new Vector3(skill.effectX * unit.gameDirection.x, skill.effectY * unit.gameDirection.y * -1f);
        }
        else if (skill.effectOnSkillBottom)
        {
            Vector2 skillDir;
            if (shotSkill != null) skillDir = shotSkill.gameDirection; else skillDir = unit.gameDirection;
            // The z sign is flipped when the unit faces right, matching the depth swap done for
            // mirrored effects below.
            t.position = new Vector3(p.x + skill.effectX * skillDir.x, p.y + skill.effectY * skillDir.y * -1f + (skill.effectHeight - 32) / 2, unit.gameDirection.x > 0 ? -p.z : p.z);
        }
        else
        {
            t.position = new Vector3(p.x + skill.effectX * unit.gameDirection.x, p.y + skill.effectY * unit.gameDirection.y * -1f);
        }

        // 绘图表示重设
        t.localScale = new Vector3(1, 1, 1);
        if (skill.effectRotate)
        {
            // Effects that already have up and down variants are only mirrored for horizontal
            // facing, never rotated.
            if (!hasDir || unit.gameDirection.y == 0)
            {
                if (unit.gameDirection.x > 0)
                {
                    // 绘图表示反转
                    t.localScale = new Vector3(-1, 1, 1);
                    // 转换面向前后的特效的深度
                    Vector3 localPos = t.localPosition;
                    // Mirroring by negative x scale also flips which layer sits in front, so the
                    // local z is negated.
                    t.localPosition = new Vector3(localPos.x, localPos.y, -localPos.z);
                }
                else if (unit.gameDirection.x < 0)
                {
                    t.localScale = new Vector3(1, 1, 1);
                }
                else if (unit.gameDirection.y > 0)
                {
                    t.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if (unit.gameDirection.y < 0)
                {
                    t.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                }
            }
        }
        else if (skill.effectRotateAccordingSkill)
        {
            // 按技能的方向旋转
            bool keepVertical = (skill.id == 1230 || skill.id == 1232) && shotSkill.gameDirection.y != 0;
            if (!keepVertical)
            {
                if (shotSkill.gameDirection.x > 0)
                {
                    // A 180 degree turn about y faces the effect right; facing left keeps the
                    // default rotation.
                    t.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
                else if (shotSkill.gameDirection.y > 0)
                {
                    t.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if (shotSkill.gameDirection.y < 0)
                {
                    t.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                }
            }
        }

        // A pooled Transform can come back from Spawn while its earlier despawn timer is still
        // pending; stop and drop that timer so it cannot despawn this new use early, and so the
        // Add below does not throw on a duplicate key.
        if (skillDespawnCoroutines.ContainsKey(t))
        {
            Coroutine oldCoroutine = skillDespawnCoroutines[t];
            if (oldCoroutine != null)
            {
                StopCoroutine(oldCoroutine);
                // The entry is removed only when a coroutine is stored, so a null entry stays in
                // the map and the Add below would then throw.
                skillDespawnCoroutines.Remove(t);
            }
        }

        // Every spawn is despawned after effectTime seconds, and the unit argument lets the
        // despawn detach it from the unit too.
        Coroutine despawnRoutine = StartCoroutine(DespawnSkill(pool, t, unit, skill.effectTime));
        skillDespawnCoroutines.Add(t, despawnRoutine);

        return t;
    }

    /// <summary>
    /// 特效終了，开放场面
    /// </summary>
    IEnumerator DespawnSkill(SpawnPool pool, Transform effectTransform, MovableUnit unit, float time)
    {
        yield return new WaitForSeconds(time);
        // Despawn runs first, and the map entry is removed last so a new spawn of the same
        // Transform is not seen as stale.
        pool.Despawn(effectTransform);
        if (unit != null) unit.RemoveSkillEffect(effectTransform);
        // The entry may already be gone if a newer spawn of this Transform replaced it.
        if (skillDespawnCoroutines.ContainsKey(effectTransform))
        {
            skillDespawnCoroutines.Remove(effectTransform);
        }
    }

    #endregion

#if LEFT_OUT_TRANSPLANT // calls names the project lacks; ShowEffect uses ShotSkillEffectIterator (Scene_Game.HelpersAndNestedTypes.cs)
    #region Witch 专用 // データが足りないので、コードで特別処理

    /// <summary>
    /// 额外显示的Witch特效
    /// </summary>
    IEnumerator ShowAdditionalWitchEffect(ResourceSkill skill, MovableUnit unit, ShotSkillUnit shotSkill)
    {
        switch (skill.id)
        {
            case Skill.MASOSHI:
                {
                    // 召唤兽击飞
                    float intervalTime = 0.1f;
                    Vector2 dir = unit.gameDirection;
                    KeyValuePair<MovableUnit, Room.thisPointList[]> targets = room.GetMoveInfoByDirection(unit);
                    // Uses the first target returned; the loop below runs once for each point
                    // list, each time pushing that same target.
                    Animator targetAnimator = targets.Key.transform.gameObject.GetComponent<Animator>();
                    for (int i = 0; i < targets.Value.Length; i++)
                    {
                        Vector2 blowDir = new Vector2(room.CorrectXPos(unit.transform.position.x + 8 * dir.x) / Setting.GRID_SIZE, room.CorrectYPos(unit.transform.position.y + 8 * -dir.y) / Setting.GRID_SIZE);
                        Room.thisPointList item = room.GetPointList(blowDir);
                        Room.thisPointList check = new Room.thisPointList();
                        Room.thisPointList pos = new Room.thisPointList();

                        int lastIndex = 0;
                        // イベントオブジェクトがあるかどうかを検査
                        for (int index = 0; index < targets.Value[i].Count; index++)
                        {
                            bool isIn = false;
                            for (int j = 0; j < item.Count; j++)
                            {
                                if (item[j].x == targets.Value[i][index].x && item[j].y == targets.Value[i][index].y)
                                {
                                    isIn = true;
                                    break;
                                }
                            }
                            if (isIn && index > 0)
                            {
                                // Records the cell just before an event-object cell, so the target
                                // stops short of it.
                                check.Add(targets.Value[i][index - 1]);
                                lastIndex = index;
                            }
                        }

                        // The +90 degrees lines the sprite's facing up with the blow direction.
                        Vector3 rot = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90);
                        // With no block found pos stays empty, and the target is given an empty
                        // move.
                        if (check.Count > 0) pos.Add(new Room.thisPoint(check[0].x, check[0].y));
                        targets.Key.ChangeMove(pos, skill.effectTime);
                        SetAnimationAngle(targetAnimator, rot, skill.effectTime);
                        // The angle is reset only after the move has run for the full effectTime.
                        yield return new WaitForSeconds(skill.effectTime);
                        targetAnimator.SetAngle(0);
                        // シーンをずらす
                        if (lastIndex > 0 && (room.CorrectXPos(unit.transform.position.x) != room.CorrectXPos(targets.Key.transform.position.x) || room.CorrectYPos(unit.transform.position.y) != room.CorrectYPos(targets.Key.transform.position.y)))
                        {
                            Vector3 shaking = new Vector3(unit.gameDirection.x * 10f, -unit.gameDirection.y * 10f, 0);
                            // The camera jolts toward the blow and back, each tween taking 0.1
                            // seconds.
                            cameraShake.TweenPos((root.localPosition + shaking), 0, 0.1f);
                            cameraShake.TweenPos(root.localPosition, 0, 0.1f);
                        }
                        if (lastIndex > 0 && room.CorrectXPos(unit.transform.position.x) == room.CorrectXPos(targets.Key.transform.position.x) && room.CorrectYPos(unit.transform.position.y) == room.CorrectYPos(targets.Key.transform.position.y))
                        {
                            Vector3 shaking = new Vector3(0, 0, 0);
                            cameraShake.TweenPos((root.localPosition + shaking), 0, 0.1f);
                        }
                        if (lastIndex == 0 && room.CorrectXPos(unit.transform.position.x) != room.CorrectXPos(targets.Key.transform.position.x) && room.CorrectYPos(unit.transform.position.y) != room.CorrectYPos(targets.Key.transform.position.y))
                        {
                            Vector3 shaking = new Vector3(unit.gameDirection.x * 10f, -unit.gameDirection.y * 10f, 0);
                            cameraShake.TweenPos((root.localPosition - shaking), 0, 0.1f);
                            cameraShake.TweenPos(root.localPosition, 0, 0.1f);
                        }
                        targets.Key.CloseMove();
                        targets.Key.CloseAction();
                        // The short pause plus one frame lets the closed move settle before the
                        // next list.
                        yield return new WaitForSeconds(intervalTime);
                        yield return null;
                    }
                    break;
                }
            case Skill.KURAGARI:
                {
                    //キラゴリラ
                    SpawnPool pool = null;
                    foreach (Transform t in shotSkill.effects)
                    {
                        // Only effects with a child named Z get the trail; the Y child is the
                        // prefab that is spawned.
                        if (!t.FindChild("Z")) continue;
                        pool = PoolManager.Pools["Skill"];

                        for (int i = 1; i <= 8; i++)
                        {
                            // Eight copies evenly spaced from the effect toward Z, with the spread
                            // growing from 0 to 8 as Timer.timing moves from 3 to 11.
                            pool.Spawn(t.FindChild("Y").transform, t.transform.position + (t.FindChild("Z").transform.position - t.transform.position) * (1f / 8f) * Mathf.Clamp(Timer.timing - 3, 0, 8) * i,
                                t.rotation);
                        }
                    }
                    break;
                }
        }

        yield return null;
    }

    #endregion
#endif

    #region 全黑 // 黑屏

    /// <summary>
    /// 设置全黑 // 黑屏处理
    /// </summary>
    IEnumerator SetEP2BossBerserk()
    {
        // The 0.2 second delay comes before the berserk animation starts on both screens.
        yield return new WaitForSeconds(0.2f);
        setEP2BossMode(Setting.EP2_BOSS_MODE_BERSERK);
    }

    /// <summary>
    /// 设置BOSS状态
    /// </summary>
    private void setEP2BossMode(string mode)
    {
        _ep2BossMode = mode;
        // The mode string is used directly as the Animator state name on both screens.
        if (elevatorBg != null) elevatorBg.Play(mode);
        if (elevatorFg != null) elevatorFg.Play(mode);
    }

    #endregion

    #region 警告

    /// <summary>
    /// BOSS的攻撃予告
    /// </summary>
    IEnumerator ShowBossAttackRoute(int skillID)
    {
        Transform t;
        switch (skillID)
        {
            case 3090: // ふとんぼん
                t = PoolManager.Pools["Skill"].Spawn(Setting.SKILL_EFFECT_DIR + Setting.EP2_BOSS_DAIKAI_ATTENTION_EFFECT);
                // The attack warning for skill 3090 stays for 3 seconds and is then returned to
                // the pool.
                yield return new WaitForSeconds(3f);
                PoolManager.Pools["Skill"].Despawn(t);
                break;
        }
        yield return null;
    }

    /// <summary>
    /// 初始化危险地带表示
    /// </summary>
    public void InitWarnings(Vector2 startPoint, int width, int height)
    {
        // Clears any existing grid first so markers never pile up between calls.
        DestroyWarning();
        _warnings = new Animator[width, height];
        for (int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                GameObject w1 = Resources.Load(Setting.OBJ_WARNING, (typeof(GameObject))) as GameObject;
                GameObject w2 = NGUITools.AddChild(worldCanvas.gameObject, w1);
                // Each cell is 32 units; rows run downward, so cell (2,1) sits at startPoint +
                // (64, -32).
                w2.transform.localPosition = startPoint + new Vector2(w * 32, -h * 32);
                w2.SetActive(true);
                _warnings[w, h] = w2.GetComponent<Animator>();
            }
        }
    }

    /// <summary>
    /// 危险地带消失
    /// </summary>
    public void DestroyWarning()
    {
        if (_warnings == null) return;
        for (int w = 0; w < _warnings.GetLength(0); w++)
        {
            for (int h = 0; h < _warnings.GetLength(1); h++)
            {
                Animator a = _warnings[w, h];
                // Cells can be null if the prefab lacks an Animator, and those are skipped.
                if (a != null) NGUITools.Destroy(a.gameObject);
            }
        }
        _warnings = null;
    }

    #endregion

    #region 演出

    /// <summary>
    /// 播放画面效果
    /// </summary>
    public void PlayAnimation(int id)
    {
        // Only one scene animation plays at a time, so the current one is ended first.
        if (_playingAnimPrefab != null)
        {
            EndAnimation();
        }

        ResourceAnimation animation = ResourceManager.Get().GetAnimationById(id);
        if (animation == null || animation.prefabName == null)
        {
            return;
        }

        playingAnimation = animation;
        _isDuringEffect = true;

        Animator anim = Resources.Load<Animator>(Setting.PREFAB_ROOT + animation.prefabName);
        _playingAnimPrefab = Instantiate(anim);
        _playingAnimPrefab.transform.SetParent(worldCanvas.transform);

        GameObject spawnObj = terrain.GetMapObjectByName(animation.spawnPos);
        Vector3 spawnPos;
        if (spawnObj == null)
        {
            // If no map object has this name, the position is looked up as a named point on the
            // terrain.
            spawnPos = terrain.GetObjectPos(animation.spawnPos);
        }
        else
        {
            spawnPos = spawnObj.transform.position;
        }
        // Depth comes from the y position so lower items draw in front, then the scene is shifted
        // down 16 and the per-animation offset is added.
        _playingAnimPrefab.transform.localPosition = new Vector3(spawnPos.x, spawnPos.y, Utility.GetZPos(spawnPos.y)) + new Vector3(0, -16, 0) + new Vector3(animation.offsetX, animation.offsetY, animation.offsetZ);
        room.modeManager.HandleShowAnimation(animation);

        refresh();
    }

    #endregion
}
#pragma warning restore 628
