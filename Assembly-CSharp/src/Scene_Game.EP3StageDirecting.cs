/*
 * Stage-specific presentation for a multi-stage defense episode, plus credits, fades, a bomb
 * effect and tile placement on the shared game scene. Each Init method loads prefabs from
 * Resources and attaches them under the world canvas or the camera. It stores the animators it
 * needs in shared fields (IntroAnim, IntroAnim2, DJBossSkill, Stage4Bg) and sets _stageInited,
 * which intro coroutines such as HeroesEp1Intro wait on. The matching Clear methods destroy those
 * objects, or the spawn pools looked up by name in PoolManager.Pools. Stage 1's camera setting
 * toggles between a flowing camera that tracks a given unit and normal player-following, and
 * relies on the wall tiles placed during init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;
using DG.Tweening;

public partial class Scene_Game : Scene_Base
{
    #region defense2ep3
    /// <summary>
    /// Creates a column of wall tiles just right of the current view, saving each tile it replaces
    /// with its position in oldInvisibleWalls before overwriting it.
    /// </summary>
    private void InitEP3Stage1Directing()
    {
        GameObject obj;
        GameObject chatBalloonsObj = Resources.Load("Pools/[POOL] ChatBalloons") as GameObject;
		GameObject introObj = Resources.Load("DefenseIntro") as GameObject;
		GameObject introTextObj = Resources.Load("DefenseIntroText") as GameObject;
        obj = Resources.Load("Pools/[POOL] DefEp3_Stage1") as GameObject;
        // The returned SpawnPool is discarded; ClearEP3Stage1Directing reaches this pool later
        // through PoolManager.Pools by its name.
        NGUITools.AddChild(worldCanvas.gameObject, chatBalloonsObj).GetComponent<SpawnPool>();
        IntroAnim = NGUITools.AddChild(worldCanvas.gameObject, introObj).GetComponent<Animator>();
        IntroAnim.transform.localPosition = new Vector3(432f, 720f);
        IntroAnim.gameObject.SetActive(true);
        IntroAnim2 = NGUITools.AddChild(worldCanvas.gameObject, introTextObj).GetComponent<Animator>();
        IntroAnim2.transform.localPosition = new Vector3(9400f, 432f);
        IntroAnim2.gameObject.SetActive(true);

        Vector3 pos3 = followCamera.transform.localPosition;
        // One tile (32 units) past the visible right edge, e.g. camera x 1000 and orthoWidth 864
        // give 1000 + 432 + 32 = 1464.
        float progressX = pos3.x + followCamera.orthoWidth / 2 + 32;
        Vector3 pos1 = followCamera.target.transform.localPosition;
        Vector2 pos2;
        invisibleWall = new Terrain2D.ItemTile(6301);
        oldInvisibleWalls.Clear();
        // Runs Capacity times, not Count, because the list was just cleared, so the list's
        // capacity sets the wall height: with capacity 10, tiles sit at target y, y+32, ... y+288.
        for (int j = 0; j < oldInvisibleWalls.Capacity; j++)
        {
            pos2 = new Vector2(progressX, pos1.y + j * 32);
            oldInvisibleWalls.Add(new OldItemTile(terrain.GetItemTile(pos2), pos2));
            terrain.SetItemTile(pos2, invisibleWall, true);
        }
        NGUITools.AddChild(worldCanvas.gameObject, obj).GetComponent<SpawnPool>();
        _stageInited = true;
    }

    /// <summary>
    /// The ContainsKey checks let this run when a pool was never created or is already gone.
    /// </summary>
    private void ClearEP3Stage1Directing()
    {
        if (PoolManager.Pools.ContainsKey("[POOL] DefEp3_Stage1"))
            PoolManager.Pools.Destroy("[POOL] DefEp3_Stage1");
        if (PoolManager.Pools.ContainsKey("[POOL] ChatBalloons"))
            PoolManager.Pools.Destroy("[POOL] ChatBalloons");
    }

    /// <summary>
    /// param1 is the unit to follow and param2 the camera speed. A call while the camera is not
    /// flowing starts the flow, and a call while it is flowing ends it, so calls must alternate.
    /// </summary>
    private void OnDefense2Ep3Stage1CameraSetting(int param1, int param2)
    {
        MovableUnit mu;
        // free move mode
        if (followCamera.IsFlow == false)
        {
            mu = GetUnitByID(param1);
            if (mu == null)
                return;
            mu.SetBoxColider(false);
            followCamera.SetTarget(mu.gameObject);
            followCamera.SetSpeed(param2);
            // Calling LateUpdate directly snaps the camera to the new target before flow starts,
            // rather than waiting a frame.
            followCamera.LateUpdate();
            // The two negations cancel, giving +0.45 × orthoWidth, e.g. 864 wide gives an x offset
            // of 388.8.
            followCamera.SetFlow(true, new Vector3(-0.45f * -followCamera.orthoWidth, 0));
            _duringCameraMoveEffect = true;
            if (GameManager.Get().UseNewDF2EP3Stage1Enabled)
            {
                threeHeadZombieObject.SetActive(true);
                threeHeadZombieObject.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
            }
        }
        // general mode
        else
        {
            followCamera.SetFlow(false);
            Utility.SetActive(progressPanel, false);
            oldInvisibleWalls.Clear();
            _duringCameraMoveEffect = false;
            // In observer mode the camera keeps its current target instead of returning to the
            // player.
            if (!_observerMode)
                followCamera.SetTarget(player.gameObject);
            SetCameraToTarget();
            threeHeadZombieObject.SetActive(false);
        }
    }
    #endregion
    #region defense2stage2
    /// <summary>
    /// Returns a hand-written iterator object that holds a back-reference to this scene, so its
    /// steps can reach scene fields.
    /// </summary>
    IEnumerator Defense2Ep3Stage2Intro()
    {
        return new Ep3Stage2IntroIterator { owner = this };
    }

    IEnumerator Defense2Ep3Stage2Outro()
    {
        yield return null;
    }

    private void InitEP3Stage2Directing()
    {
        // Clearing first keeps a repeated init from leaving an earlier animator instance behind.
        ClearEP3Stage2Directing();

        GameObject introObj = Resources.Load("Pools/[POOL] Defense2Ep3_Stage2") as GameObject;
        DJBossSkill = NGUITools.AddChild(worldCanvas.gameObject, introObj).GetComponent<Animator>();
        DJBossSkill.transform.localPosition = new Vector3(1296f, 1647f, -225.7f);
        _stageInited = true;
    }

    private void ClearEP3Stage2Directing()
    {
        if (DJBossSkill != null)
        {
            NGUITools.Destroy(DJBossSkill.gameObject);
        }
    }

    IEnumerator ShowDJBossSKill(int bossID, int time)
    {
        yield return null;
    }

    #endregion
    #region defense2stage3
    IEnumerator Defense2Ep3Stage3Intro()
    {
        yield return null;
    }

    IEnumerator Defense2Ep3Stage3Outro()
    {
        yield return null;
    }

    private void InitEP3Stage3Directing()
    {
        GameObject introObj = Resources.Load("DefenseIntroStage3") as GameObject;
        GameObject introTextObj = Resources.Load("DefenseIntroStage3Text") as GameObject;
		GameObject introSpawerObj = Resources.Load("Pools/[POOL] Defense2End") as GameObject;
        IntroAnim = NGUITools.AddChild(worldCanvas.gameObject, introObj).GetComponent<Animator>();
        IntroAnim.transform.localPosition = new Vector3(624f, 784f);
        IntroAnim2 = NGUITools.AddChild(worldCanvas.gameObject, introTextObj).GetComponent<Animator>();
        IntroAnim2.transform.localPosition = new Vector3(688f, 784f);
        NGUITools.AddChild(worldCanvas.gameObject, introSpawerObj).GetComponent<SpawnPool>();
        _stageInited = true;
    }

    private void ClearEP3Stage3Directing()
    {
        if (PoolManager.Pools.ContainsKey("[POOL] Defense2End"))
        {
            PoolManager.Pools.Destroy("[POOL] Defense2End");
        }
    }
    #endregion
    #region defense2stage4
    /// <summary>
    /// Finds the unit's child Animator, caches it in _harleyQuinnSkill and fires the skill's
    /// effectTrigger on it. It returns silently when the unit, animator, skill or trigger is
    /// missing.
    /// </summary>
    private void UseHarleyQuinnSkill(int unitId, int skillId)
    {
        MovableUnit unit = GetUnitByID(unitId);
        if (unit == null)
        {
            return;
        }
        // isActiveAndEnabled is false for a disabled component or an inactive object, so the
        // cached animator is destroyed and searched for again on the current unit.
        if (_harleyQuinnSkill != null && !_harleyQuinnSkill.isActiveAndEnabled)
        {
            Destroy(_harleyQuinnSkill.gameObject);
            _harleyQuinnSkill = null;
        }
        if (_harleyQuinnSkill == null)
        {
            Animator[] anims = unit.GetComponentsInChildren<Animator>();
            Animator skillAnim = null;
            for (int i = 0; i < anims.Length; i++)
            {
                skillAnim = anims[i];
                // The search stops at the first child Animator whose name matches.
                if (skillAnim == null || skillAnim.name != "HarleyQuinn")
                    continue;
                break;
            }
            if (skillAnim != null)
            {
                _harleyQuinnSkill = skillAnim;
            }
        }
        if (_harleyQuinnSkill == null)
        {
            return;
        }
        // The skill record supplies the trigger name, so the animator's transitions must use the
        // same trigger strings as the skill data.
        ResourceSkill skill = ResourceManager.Get().getSkillByID(skillId);
        if (skill == null)
        {
            return;
        }
        string trigger = skill.effectTrigger;
        if (Utility.IsNullOrEmpty(trigger))
        {
            return;
        }
        _harleyQuinnSkill.SetTrigger(trigger);
    }
    #endregion

    #region defense2stage5
    /// <summary>
    /// Waits one second, then polls every frame until _archWizard is assigned elsewhere, and only
    /// then moves the intro and hides the background.
    /// </summary>
    IEnumerator Defense2Ep3Stage4Intro()
    {
        yield return new WaitForSeconds(1.0f);
        while (_archWizard == null)
        {
            yield return null;
        }
        IntroAnim.transform.localPosition = new Vector3(368f, 1936f, -212.8571f);
        Stage4Bg.gameObject.SetActive(false);
    }

    IEnumerator Defense2Ep3Stage4Outro()
    {
        yield return null;
    }

    private void InitEP3Stage4Directing()
    {
        GameObject introObj = Resources.Load("DefenseIntro2") as GameObject;
        GameObject bgObj = Resources.Load("DefenseIntro2Bg") as GameObject;
        GameObject introSpawerObj = Resources.Load("Pools/[POOL] ArchWizard") as GameObject;
        IntroAnim = NGUITools.AddChild(worldCanvas.gameObject, introObj).GetComponent<Animator>();
        IntroAnim.transform.localPosition = new Vector3(368f, 1936f, -212.8571f);
        // The background is parented to the camera so it follows the view, and it starts hidden.
        Stage4Bg = NGUITools.AddChild(followCamera.gameObject, bgObj).GetComponent<Animator>();
        Stage4Bg.gameObject.SetActive(false);
        NGUITools.AddChild(worldCanvas.gameObject, introSpawerObj).GetComponent<SpawnPool>();
        _stageInited = true;
    }

    private void ClearEP3Stage4Directing()
    {
        if (Stage4Bg != null)
        {
            NGUITools.Destroy(Stage4Bg.gameObject);
        }
        if (PoolManager.Pools.ContainsKey("[POOL] ArchWizard"))
        {
            PoolManager.Pools.Destroy("[POOL] ArchWizard");
        }
    }

    /// <summary>
    /// Works like UseHarleyQuinnSkill but never re-checks whether the cached animator is still
    /// active, so the first one found stays in use until the field is cleared.
    /// </summary>
    private void UseSamuelSkill(int unitId, int skillId)
    {
        MovableUnit unit = GetUnitByID(unitId);
        if (unit == null)
        {
            return;
        }
        if (_samuelSkill == null)
        {
            Animator[] anims = unit.GetComponentsInChildren<Animator>();
            Animator skillAnim = null;
            for (int i = 0; i < anims.Length; i++)
            {
                skillAnim = anims[i];
                if (skillAnim == null || skillAnim.name != "Samuel")
                    continue;
                break;
            }
            if (skillAnim != null)
            {
                _samuelSkill = skillAnim;
            }
        }
        if (_samuelSkill == null)
        {
            return;
        }
        ResourceSkill skill = ResourceManager.Get().getSkillByID(skillId);
        if (skill == null)
        {
            return;
        }
        string trigger = skill.effectTrigger;
        if (Utility.IsNullOrEmpty(trigger))
        {
            return;
        }
        _samuelSkill.SetTrigger(trigger);
    }
    #endregion
    #region eldes4p1
    IEnumerator ShowCredits()
    {
        // The credits appear 17 seconds after this coroutine starts, unless they were skipped by then.
        yield return new WaitForSeconds(17.0f);
        if (!_duringCredits) yield break;
        EndingCredits.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resetting the flag first makes a pending ShowCredits exit after its wait instead of
    /// activating an object destroyed here.
    /// </summary>
    public void ClearCredits()
    {
        _duringCredits = false;
        if (EndingCredits != null)
        {
            NGUITools.Destroy(EndingCredits.gameObject);
        }
    }
    #endregion

    #region heroesep1

    IEnumerator HeroesEp1Intro()
    {
        // Both flags must be set, the stage init and the dialog receipt, before the intro
        // proceeds.
        while (!_stageInited || !_dialogReceived)
        {
            yield return null;
        }

    }

    IEnumerator HeroesEp1Outro()
    {
        yield return null;
    }

    public void BlackOut()
    {
        // Sets full opacity immediately and shows the overlay together with the chat balloon pool.
        black.alpha = 1.0f;
        Utility.SetActive(black, true);
        Utility.SetActive(poolChatBalloons, true);
    }

    public void FadeOut(float time, System.Action action = null)
    {
        // Passes from 0 to 1 to FadeInner; FadeIn passes the reverse.
        StartCoroutine(FadeInner(0, 1, time, action));
    }

    public void FadeIn(float time, System.Action action = null)
    {
        StartCoroutine(FadeInner(1, 0, time, action));
    }

    /// <summary>
    /// Invokes the callback at once, before its single one-frame yield, so the action runs when the
    /// coroutine starts.
    /// </summary>
    IEnumerator FadeInner(float from, float to, float time, System.Action action)
    {
        if (action != null)
            action();
        yield return null;
    }
    #endregion

    #region xmas event
    private IEnumerator ShowIceWallWarning(int level)
    {
        yield return new WaitForSeconds(1.0f);
    }
    #endregion

    #region bomb

    /// <summary>
    /// Spawns the bomb effect from spawnPoolEffect, placing the pool prefab first when its pool is
    /// absent. It returns the instance to the pool nine seconds later.
    /// </summary>
    IEnumerator ShowBombEffect(int x, int y, int id)
    {
        Transform bombInstance = null;
        Vector2 position = new Vector2(x, y);
        if (PoolManager.Pools.ContainsKey("[POOL] EffectByBomb"))
        {
            bombInstance = spawnPoolEffect.Spawn(EffectByBomb.gameObject, new Vector3(0, 0, 0), new Quaternion());
        }
        else
        {
            GameObject bomb = Resources.Load("PoolObject/EffectByBomb") as GameObject;
            NGUITools.AddChild(gameObject, bomb);
            bombInstance = spawnPoolEffect.Spawn(EffectByBomb.gameObject, new Vector3(0, 0, 0), new Quaternion());
            ResourceObject obj = ResourceManager.Get().getObjectByID(id);
            UISprite sprite = bombInstance.gameObject.GetComponent<UISprite>();
            UI2DSprite sprite2d = bombInstance.gameObject.GetComponent<UI2DSprite>();
            // An object with no sprite name gets both sprite renderers disabled.
            if (obj.getFirstSpriteName().Equals(""))
            {
                sprite.enabled = false;
                sprite2d.enabled = false;
            }
            else
            {

                // The first character's code is the index into the sprite maps, e.g. 'A' selects
                // entry 65.
                sprite.spriteName = Resource.spriteMap[(int)obj.getFirstSpriteName()[0]];
                sprite2d.sprite2D = Resource.spriteMap2D[(int)obj.getFirstSpriteName()[0]];
            }
        }

        // Grid y maps to world z with world y fixed at 0, and x is shifted 80 units left.
        bombInstance.position = new Vector3(position.x - 80, 0, position.y);
        yield return new WaitForSeconds(9.0f);
        spawnPoolEffect.Despawn(bombInstance);
        yield return null;
    }
    #endregion

    /// <summary>
    /// Always changes the local terrain first, then optionally reports the change to the server.
    /// </summary>
    public void PutItemTile(Vector2 position, int tileID, bool sendPacket = true, int scaleX = -1, int scaleY = -1)
    {
        terrain.PutItemTile(position, tileID, true, scaleX, scaleY);
        if (sendPacket)
        {
            lesiam.Packet packet = new lesiam.Packet();
            packet.type = lesiam.Packet.Type.PUT_ITEM_TILE;
            lesiam.PutItemTile putItemTile = new lesiam.PutItemTile();
            // The cast happens before the integer division, so pixel 95.9 becomes 95 / 32 = 2, and
            // small negatives such as -10 truncate toward zero to 0.
            putItemTile.x = (int)position.x / 32;
            putItemTile.y = (int)position.y / 32;
            putItemTile.tileId = tileID;
            Utility.AppendValue(packet, putItemTile);
            ClientManager.SendPacket(packet, true);
        }
    }

    /// <summary>
    /// The three buttons map to zero-based indexes 0, 1 and 2.
    /// </summary>
    public void onClickCustom1()
    {
        OnClickCustom(0);
    }

    public void onClickCustom2()
    {
        OnClickCustom(1);
    }

    public void onClickCustom3()
    {
        OnClickCustom(2);
    }
}
