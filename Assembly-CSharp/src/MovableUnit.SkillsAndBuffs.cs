using UnityEngine;
using lesiam;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;

/// <summary>
/// 움직이는 캐릭터(플레이어, 몬스터)에 사용되는 클래스
/// </summary>
public partial class MovableUnit : UnitBase, EventListener
{
    /// <summary>
    /// 카메라 화면 밖에서의 업데이트, 물리 처리에 사용한다.
    /// </summary>
    private void OutCameraUpdate()
    {
        Vector2 dir;
        // While not dashing and not being pushed, movement off-screen is resolved as an instant
        // one-cell step instead of the in-camera path; dashing or pushed units fall through to
        // InCameraUpdate even off-screen.
        if (isDashing == false) //돌진 중이 아닐 때
        {
            if (!isPushing)
            {
                // The player's own unit is not stepped here unless something else is moving it; it
                // is only marked as not moving.
                if (isMe && !_isMovingByOther)
                {
                    isMoving = false;
                    return;
                }

                dir = moveDirection;

                // The int cast truncates, so a component such as 0.5 counts as zero, and x wins
                // over y: dir (1, 1) steps only on x.
                if ((int)dir.x != 0)
                {
                    // When another unit drives the movement, the short-circuit skips go(), so the
                    // step does not depend on go() accepting it.
                    if (_isMovingByOther || go(new Vector2(dir.x, 0)))
                    {
                        Vector3 pos;
                        pos = movePosition;
                        // The target cell is gridPos plus dir; if the terrain reports a collision
                        // the position stays as it is.
                        if (Scene_Game.Get().terrain.IsCollideWith(this, (int)(gridPos.x + dir.x), (int)(gridPos.y + dir.y)) == false)
                        {
                            // One cell is 32 game units, based on movePosition: from x = 64 moving
                            // right gives 96.
                            gamePosition = new Vector2(pos.x + dir.x * 32, pos.y);
                        }
                    }

                    // Cleared whether or not the step happened, so the same step is not tried
                    // again next update.
                    moveDirection = Vector2.zero;
                    isMoving = false;
                    return;
                }
                else if ((int)dir.y != 0)
                {
                    if (_isMovingByOther || go(new Vector2(0, dir.y)))
                    {
                        Vector3 pos;
                        pos = movePosition;
                        if (Scene_Game.Get().terrain.IsCollideWith(this, (int)(gridPos.x + dir.x), (int)(gridPos.y + dir.y)) == false)
                        {
                            gamePosition = new Vector2(pos.x, pos.y + dir.y * 32);
                        }

                        moveDirection = Vector2.zero;
                        isMoving = false;
                        return;
                    }

                    // When go() refuses a vertical step, only isMoving is cleared and
                    // moveDirection is left as is.
                    isMoving = false;
                    return;
                }

                isMoving = false;
                return;
            }
        }

        InCameraUpdate();
    }

    /// <summary>
    /// 업데이트 루프 제어
    /// </summary>
    public virtual void LateUpdate()
    {
        // _updated limits handleStatusUpdated to one call until _updated is set false again; units
        // with no resource data or with ignoreUpdate never get it.
        if (_resourceUnit != null && _resourceUnit.ignoreUpdate == false && _updated == false)
        {
            handleStatusUpdated();
            _updated = true;
        }
    }

    /// <summary>
    /// 스킬 발동 루틴
    /// 
    /// * DF2EP3
    /// 스킬을 발생시킨다.
    /// * SkillManager
    /// </summary>
    /// <param name="skillID"></param>
    /// <param name="pos"></param>
    /// <param name="dir"></param>
    /// <param name="skinID"></param>
    /// <param name="special"></param>
    /// <returns></returns>
    public virtual bool ShootSkill(int skillID, Vector3 pos, Vector3 dir, int skinID = -1, bool special = false)
    {
        ResourceSkill skill;
        ShotSkillUnit unit;
        ResourceSkill.EffectType type;
        bool rt = true;

        // Cleared before the skill lookup, so even an unknown skill id resets duringSpecialAction
        // for any unit whose uid is not -1.
        if (unitInfo.uid != -1L)
            duringSpecialAction = false;

        skill = ResourceManager.Get().getSkillByID(skillID);

        // Unknown ids return false with no animator trigger and no spawned unit.
        if (skill == null)
            return false;

        if (skill.senderAnimatorTrigger != null && unitAnimator != null)
            unitAnimator.SetTrigger(skill.senderAnimatorTrigger);

        type = skill.effectType;

        // Only DASH_ATTACK and effect types other than the listed ones reach the ShotSkillUnit
        // spawn; EFFECT, CHARGE_START, CHARGE, INTERACTION and NONE return true early without one.
        switch (type)
        {
            case ResourceSkill.EffectType.DASH_ATTACK: //돌진 이펙트일 때
                // Unity cannot start a coroutine on an inactive object, so the dash is skipped
                // then, but the shot unit below is still spawned.
                if (isActiveAndEnabled)
                    _dashCoroutine = StartCoroutine(dash(skill)); //대시 시작
                if (skillID == 1110)
                    _endBombing = true;
                break;
            case ResourceSkill.EffectType.EFFECT:
                Scene_Game.Get().ShowEffect(skill, this);
                return true;
            case ResourceSkill.EffectType.CHARGE_START:
                _duringCharge = true;
                // The old charge effect is removed first so _chargeEffect holds at most one live
                // effect.
                if (_chargeEffect != null)
                    RemoveSkillEffect(_chargeEffect, true);
                _chargeEffect = Scene_Game.Get().ShowEffect(skill, this);
                return true;
            case ResourceSkill.EffectType.CHARGE:
                _duringCharge = false;
                return true;
            case ResourceSkill.EffectType.INTERACTION:
                return true;
            default:
                if (type == ResourceSkill.EffectType.NONE)
                {
                    // The bits are OR-ed into the state and never cleared here, then the updated
                    // info is passed to HandleTUnit.
                    if (skillID == 201 || skillID == 202)
                    {
                        _unitInfo.state |= 0x10;
                        HandleTUnit(_unitInfo, false);
                    }

                    if (skillID == 800)
                    {
                        _unitInfo.state |= 0x80;
                        HandleTUnit(_unitInfo, false);
                    }

                    // NONE skills can still dash; this path checks Utility.IsActive rather than
                    // isActiveAndEnabled.
                    if (skill.isDash && Utility.IsActive(this))
                        _dashCoroutine = StartCoroutine(dash(skill)); //대시 시작

                    return true;
                }

                // Any other effect type sets _endBombing and falls through to the spawn.
                _endBombing = true;
                break;
        }

        try
        {
            // A failure while spawning from the pool or in Init is logged and turned into a false
            // result instead of propagating to the caller.
            unit = Scene_Game.Get().poolShotSkillUnit.Spawn("ShotSkillUnit").GetComponent<ShotSkillUnit>();
            unit.Init(this, skill, pos, dir, skinID, special);
            unit.gameObject.SetActive(true);
        }
        catch (System.Exception e)
        {
            Utility.LogException(e);
            rt = false;
        }

        return rt;
    }

    /// <summary>
    /// 버프 셋 생성 및 시전
    /// 
    /// * DF2EP3
    /// 지정된 버프의 ID로 생성
    /// </summary>
    /// <param name="dataID"></param>
    /// <param name="time"></param>
    public virtual void shootBuff(int dataID, float time)
    {
        bool redundancyBuff = false;
        BuffBase buff = null;

        // Any existing buff with this id is destroyed first, so a new one replaces it instead of
        // stacking; this happens even for ids with no case, which leaves the unit without that
        // buff.
        cancelBuff(dataID);

        // redundancyBuff only decides whether the item-use sound plays below (ids 1–6, 8–10 and
        // 14).
        switch (dataID)
        {
            case 1:
                redundancyBuff = true;
                buff = new BuffDefault(this, dataID, time);
                break;
            case 2:
                redundancyBuff = true;
                buff = new Buff2(this, dataID, time);
                break;
            case 3:
                redundancyBuff = true;
                buff = new Buff3(this, dataID, time);
                break;
            case 4:
                redundancyBuff = true;
                buff = new Buff4(this, dataID, time);
                break;
            case 5:
                redundancyBuff = true;
                buff = new Buff5(this, dataID, time);
                break;
            case 6:
                redundancyBuff = true;
                buff = new Buff6(this, dataID, time);
                break;
            case 7:
            case 17:
            case 18:
            case 19:
            case 20:
                buff = new BuffDefault(this, dataID, time);
                // Only ids 7 and 17–20 are flagged as default buffs; id 16 also uses BuffDefault
                // but is not flagged.
                buff.isDefaultBuff = true;
                break;
            case 8:
                redundancyBuff = true;
                buff = new Buff8(this, dataID, time);
                break;
            case 9:
                redundancyBuff = true;
                buff = new Buff9(this, dataID, time);
                break;
            case 10:
                redundancyBuff = true;
                buff = new Buff10(this, dataID, time);
                break;
            case 11:
                buff = new Buff11(this, dataID, time);
                break;
            case 12:
            case 21:
                buff = new Buff12(this, dataID, time);
                break;
            case 13:
                buff = new Buff13(this, dataID, time);
                // The lock-on sound plays on creation for any unit, not only the player's.
                AudioController.Play("SFX_TargetLock");
                break;
            case 14:
                redundancyBuff = true;
                buff = new Buff14(this, dataID, time);
                break;
            case 15:
                buff = new Buff15_SnowFight(this, dataID, time);
                break;
            case 16:
                buff = new BuffDefault(this, dataID, time);
                break;
            default:
                break;
        }

        if (redundancyBuff)
        {
            // The sound plays only when this is the local player's unit, and the clip depends on
            // whether its tag is human.
            if (GameManager.Get().myPlayerUnit == this) //내 유닛
            {
                if (Constants.EnemyTag.IsHuman(unitInfo.tag))
                    AudioController.Play("Item/ItemUse01");
                else
                    AudioController.Play("Item/ItemUse02");
            }
        }

        // For unrecognised ids the old buff has already been cancelled and nothing new is added.
        if (buff == null)
            return;

        // The buff is in the list before start() runs, so hasBuff already sees it during start.
        buffs.Add(buff);
        buff.start();
    }

    /// <summary>
    /// 버프 해제
    /// 
    /// * DF2EP3
    /// 지정된 ID값의 버프 전체 해제 및 리스트에서 제거
    /// </summary>
    /// <param name="dataID"></param>
    public virtual void cancelBuff(int dataID)
    {
        int i;
        BuffBase buff;
        // destroy runs on every match first and removal happens afterwards in one pass, so indices
        // stay valid during the loop.
        for (i = 0; i < buffs.Count; i++)
        {
            buff = buffs[i];
            if (buff.dataID == dataID)
            {
                buff.destroy();
            }
        }

        buffs.RemoveAll((BuffBase b) => {
            return b.dataID == dataID;
        });
    }

    /// <summary>
    /// 버프 존재 여부 확인
    /// </summary>
    /// <param name="dataID">버프 ID</param>
    /// <returns>버프 존재 여부</returns>
    public virtual bool hasBuff(int dataID)
    {
        int i;


        // Linear scan that returns true on the first buff with a matching id.
        for (i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].dataID == dataID)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 推挤操作
    /// </summary>
    private void HandleDF2EP3Stage1Boss()
    {
        // In the new mode the unit is pinned to camera x minus 0.45 of orthoWidth with y kept; for
        // example, camera x 1000 and orthoWidth 400 give x = 820. No player check or progress
        // update happens in this mode.
        if (GameManager.Get().UseNewDF2EP3Stage1Enabled)
        {
            if (Scene_Game.Get().followCamera != null)
            {
                gamePosition = new Vector2(Scene_Game.Get().followCamera.transform.position.x - Scene_Game.Get().followCamera.orthoWidth * 0.45f, gamePosition.y);
            }
            return;
        }

        // Old mode: check the player against this unit, report progress from this unit's x, then
        // scale the camera speed.
        this.DF2EP3Stage1handleMyPlayer();
        Scene_Game.Get().updateProgress(gamePosition.x);

        if (Scene_Game.Get().followCamera == null)
            return;

        // The camera is only adjusted while it is following and its target is this unit.
        if (Scene_Game.Get().followCamera.IsFlow == false || Scene_Game.Get().followCamera.target != gameObject)
            return;

        if (!GameManager.Get().UseNewDF2EP3Stage1Enabled)
        {
            // The ratio is moveSpeed over maxSpeed, capped at 1: 150/200 gives 0.75 and 250/200
            // gives 1.
            Scene_Game.Get().followCamera.MoveRatio = (float)unitInfo.moveSpeed / (float)maxSpeed;

            // Written as !(x < 1) so a NaN or infinite ratio from a zero maxSpeed is also replaced
            // by 1.
            if (!(Scene_Game.Get().followCamera.MoveRatio < 1f))
                Scene_Game.Get().followCamera.MoveRatio = 1f;
            return;
        }

        if (speedTimer <= speedTerm)
        {
            if (speedTimer == -1f)
                speedTimer = Time.deltaTime;
            else
                speedTimer += Time.deltaTime;

            Scene_Game.Get().followCamera.MoveRatio = speedRatio + (1 - speedRatio) * (speedTimer / (speedTerm * 0.5f));
        }
        else
        {
            Scene_Game.Get().followCamera.MoveRatio = 1f;
        }
    }

    /// <summary>
    /// MyPlayer만 체크한다.
    /// </summary>
    private void DF2EP3Stage1handleMyPlayer()
    {
        MyPlayerUnit player = Scene_Game.Get().player;

        if (player == null)
            return;

        // Returns when the player is to the right of this unit, so only a player at or behind this
        // unit's x gets SendSelfAttacked, and only while SelfAttackedEnabled is on.
        if (player.gameObject.transform.position.x > gameObject.transform.position.x)
            return;

        if (GameManager.Get().SelfAttackedEnabled) //SelfAttacked 이벤트
            player.SendSelfAttacked(this);
    }
}
