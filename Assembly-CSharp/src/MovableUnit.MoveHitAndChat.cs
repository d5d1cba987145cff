/*
 * Keeps a unit other than the local one in step with server updates, and drives its hit, chat and
 * emoticon feedback. handleUnitMove and handleUnitMoveShort do the same work from two record
 * shapes. Each copies the incoming state and stops early while dashing or pushing. Otherwise it
 * swaps sprites for box and ice, takes speed, position and direction while moving, and sets the
 * slow timer. handleUnitAttacked starts hit timers and effects, calls PlayAttackedSound, and shows
 * the balloon and HP bar. Say depends on DespawnChatBalloon clearing _chatBalloon before a new
 * balloon is spawned.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using lesiam;
using UnityEngine;

public partial class MovableUnit : UnitBase, EventListener
{
    public void handleUnitMove(TUnit unit)
    {
        // The local unit is skipped entirely, so incoming records never overwrite its state.
        if (this.isMe)
        {
            return;
        }
        // The state is replaced before the dash and push checks. When those return early, the new
        // flags are kept but sprites, position and the slow timer are left as they were.
        this.state = unit.state;
        if (this.isDashing)
        {
            return;
        }
        if (this.isPushing)
        {
            return;
        }
        // In box state both sprites take the sprite of the room's box skin unit and the "Box"
        // action. The resource lookup runs a second time for the transparent sprite.
        if (this.Contains(UnitState.UNIT_STATE_BOX, true))
        {
            Room room = Scene_Game.Get().room;
            this.Add(UnitState.UNIT_STATE_BOX, false);
            this._sprite.resourceSprite = ResourceManager.Get().getUnitByID(room.boxSkinUnitID).sprite;
            this._sprite.actionName = "Box";
            if (this._transparentSprite != null)
            {
                this._transparentSprite.resourceSprite = ResourceManager.Get().getUnitByID(room.boxSkinUnitID).sprite;
                this._transparentSprite.actionName = "Box";
            }
        }
        else
        {
            // Only the sprite resource is restored here; actionName keeps whatever value it last
            // had.
            this.Remove(UnitState.UNIT_STATE_BOX, false);
            this._sprite.resourceSprite = this._resourceUnit.sprite;
            if (this._transparentSprite != null)
            {
                this._transparentSprite.resourceSprite = this._resourceUnit.sprite;
            }
        }
        // Ice stops the animation of both sprites and shows the ice object. Leaving ice hides the
        // object but does not restart the animation in this method.
        if (this.Contains(UnitState.UNIT_STATE_ICE, true))
        {
            this.Add(UnitState.UNIT_STATE_ICE, false);
            this._sprite.Stop();
            if (this._transparentSprite != null)
            {
                this._transparentSprite.Stop();
            }
            this._iceObject.SetActive(true);
        }
        else
        {
            this.Remove(UnitState.UNIT_STATE_ICE, false);
            this._iceObject.SetActive(false);
            // Leaving ice resets both sprites to the unit's own sprite, unless the unit is in the
            // box state, which keeps the box sprite set above.
            if (!this.Contains(UnitState.UNIT_STATE_BOX, true))
            {
                this._sprite.resourceSprite = this._resourceUnit.sprite;
                if (this._transparentSprite != null)
                {
                    this._transparentSprite.resourceSprite = this._resourceUnit.sprite;
                }
            }
        }
        // Speed, position and direction are taken only while the moving flag is set, so a
        // stationary update leaves the last movePosition in place. The position uses the first two
        // array entries with z fixed at 0.
        if (this.Contains(UnitState.UNIT_STATE_MOVING, true))
        {
            this.unitInfo.speed = unit.speed;
            this.movePosition = new Vector3(unit.position[0], unit.position[1], 0f);
            this.moveDirection = new Vector2(unit.direction[0], unit.direction[1]);
        }
        if (this.Contains(UnitState.UNIT_STATE_SLOW, true))
        {
            this.Add(UnitState.UNIT_STATE_SLOW, false);
            // slowTimer is 1 while slowed and -1 otherwise, so any earlier countdown restarts at 1
            // on every slowed update.
            this.slowTimer = 1f;
        }
        else
        {
            this.Remove(UnitState.UNIT_STATE_SLOW, false);
            this.slowTimer = -1f;
        }
    }

    /// <summary>
    /// Mirrors handleUnitMove but reads flat fields from the compact move record. The one
    /// difference is that leaving box state also calls updateLayout.
    /// </summary>
    public void handleUnitMoveShort(TMove move)
    {
        if (this.isMe)
        {
            return;
        }
        this.state = move.state;
        if (this.isDashing)
        {
            return;
        }
        if (this.isPushing)
        {
            return;
        }
        if (this.Contains(UnitState.UNIT_STATE_BOX, true))
        {
            Room room = Scene_Game.Get().room;
            this.Add(UnitState.UNIT_STATE_BOX, false);
            this._sprite.resourceSprite = ResourceManager.Get().getUnitByID(room.boxSkinUnitID).sprite;
            this._sprite.actionName = "Box";
            if (this._transparentSprite != null)
            {
                this._transparentSprite.resourceSprite = ResourceManager.Get().getUnitByID(room.boxSkinUnitID).sprite;
                this._transparentSprite.actionName = "Box";
            }
        }
        else
        {
            this.Remove(UnitState.UNIT_STATE_BOX, false);
            this._sprite.resourceSprite = this._resourceUnit.sprite;
            this.updateLayout(false, false);
            if (this._transparentSprite != null)
            {
                this._transparentSprite.resourceSprite = this._resourceUnit.sprite;
            }
        }
        if (this.Contains(UnitState.UNIT_STATE_ICE, true))
        {
            this.Add(UnitState.UNIT_STATE_ICE, false);
            this._sprite.Stop();
            if (this._transparentSprite != null)
            {
                this._transparentSprite.Stop();
            }
            this._iceObject.SetActive(true);
        }
        else
        {
            this.Remove(UnitState.UNIT_STATE_ICE, false);
            this._iceObject.SetActive(false);
            if (!this.Contains(UnitState.UNIT_STATE_BOX, true))
            {
                this._sprite.resourceSprite = this._resourceUnit.sprite;
                if (this._transparentSprite != null)
                {
                    this._transparentSprite.resourceSprite = this._resourceUnit.sprite;
                }
            }
        }
        if (this.Contains(UnitState.UNIT_STATE_MOVING, true))
        {
            this.unitInfo.speed = move.speed;
            this.movePosition = new Vector3(move.posX, move.posY, 0f);
            this.moveDirection = new Vector2(move.directionX, move.directionY);
        }
        if (this.Contains(UnitState.UNIT_STATE_SLOW, true))
        {
            this.Add(UnitState.UNIT_STATE_SLOW, false);
            this.slowTimer = 1f;
        }
        else
        {
            this.Remove(UnitState.UNIT_STATE_SLOW, false);
            this.slowTimer = -1f;
        }
    }

    /// <summary>
    /// Checks run in order and the first match wins. No sound plays in bonus time. A human enemy
    /// tag outside modes 23 and 25 plays a single sound, and plays none while iced. In DF2 skill
    /// modes each skill family has its own sound. Every path that does not return earlier ends with
    /// the default sound.
    /// </summary>
    private void PlayAttackedSound(int skillID, bool backAttacked)
    {
        if (Scene_Game.Get().room.state == Room.State.BONUS_TIME)
        {
            return;
        }
        if (Constants.EnemyTag.IsHuman(this.unitInfo.enemyTag) && Scene_Game.Get().room.mode != 23 && Scene_Game.Get().room.mode != 25)
        {
            if (!this.Contains(UnitState.UNIT_STATE_ICE, true))
            {
                AudioController.Play("damacus_skill_sound_01");
            }
            return;
        }
        if (Constants.Mode.IsDF2SkillMode(Scene_Game.Get().room.mode))
        {
            if (ConstantExtensions.IsArcherSkill(skillID))
            {
                AudioController.Play("AD_ATK04_SFX");
                return;
            }
            if (ConstantExtensions.IsChairmanSkill(skillID))
            {
                AudioController.Play("CM_ATK01_SFX");
                return;
            }
            if (ConstantExtensions.IsMedicSkill(skillID))
            {
                AudioController.Play("MD_ATK04_SFX");
                return;
            }
            if (ConstantExtensions.IsSwordManDashSkill(skillID))
            {
                AudioController.Play("DAWN_ATK01_SFX");
                return;
            }
            if (ConstantExtensions.IsHitmanWeakSkill(skillID))
            {
                AudioController.Play("HIT_ATK01_SFX");
                return;
            }
            if (ConstantExtensions.IsHitmanStrongSkill(skillID))
            {
                AudioController.Play("HIT_ATK02_SFX");
                return;
            }
            if (ConstantExtensions.IsRangerCriticalSkill(skillID))
            {
                AudioController.Play("HAWK_ATK03_SFX");
                return;
            }
            if (ConstantExtensions.IsRangerSlowSkill(skillID))
            {
                AudioController.Play("HAWK_ATK01_SFX");
                return;
            }
            if (ConstantExtensions.IsBackAttackerSkill(skillID))
            {
                if (backAttacked)
                {
                    // For example, skillID 1050 shows the effect of skill 1051, and any other
                    // back-attacker skill shows skill 2006, followed by the critical sound.
                    ResourceSkill skillByID = ResourceManager.Get().getSkillByID((skillID == 1050) ? 1051 : 2006);
                    Scene_Game.Get().ShowEffect(skillByID, this, null, null);
                    AudioController.Play("attack_critical");
                    return;
                }
                AudioController.Play("backguard_attacked");
            }
        }
        AudioController.Play("DM_ATK01_SFX");
    }

    /// <summary>
    /// The parameters default to skillID -1 with no back attack and no critical hit.
    /// </summary>
    public void handleUnitAttacked(int skillID = -1, bool backAttacked = false, bool isCritical = false)
    {
        if (Scene_Game.Get().room.state != Room.State.BONUS_TIME)
        {
            this._attackedIn = 1f;
            ResourceSkill skillByID = ResourceManager.Get().getSkillByID(skillID);
            // The hit effect needs all four: the global UseHitEffect setting, a unit resource that
            // allows unit effects, a skill found for skillID, and that skill's useAttackedEffect
            // flag.
            this.useHitEffect = (GameManager.Get().UseHitEffect && this._resourceUnit != null && this._resourceUnit.useUnitEffect && skillByID != null && skillByID.useAttackedEffect);
            if (this.useHitEffect)
            {
                this.ShowEffectHit(isCritical);
            }
        }
        else
        {
            // In bonus time _attackedIn is -1 instead of 1, and no hit effect is shown.
            this._attackedIn = -1f;
            this.useHitEffect = false;
        }
        // From here on the steps run in every state. PlayAttackedSound itself stays silent in
        // bonus time.
        this._attackedInTempValue = 0f;
        this.PlayAttackedSound(skillID, backAttacked);
        Utility.SetActive(this._balloonSprite, true);
        this._balloonSprite.Stop();
        this._balloonSprite.actionName = "AttackedLoop";
        // The "AttackedLoop" balloon action is played with an argument of 1, unlike Emoticon's
        // default of 3.
        this._balloonSprite.Play(1);
        Utility.SetActive(this._hpBar, true);
        // The HP bar is shown, and _hpBarTime is set to 2 on every hit.
        this._hpBarTime = 2f;
        this.updateLayout(false, false);
    }

    /// <summary>
    /// An existing balloon is despawned first, so a unit never holds two balloons from this path. A
    /// player whose vehicle is dead gets no new balloon.
    /// </summary>
    public void Say(string text)
    {
        if (this._chatBalloon != null)
        {
            this.DespawnChatBalloon(this._chatBalloon.transform);
        }
        if (this._playerUnit != null && this._playerUnit.vehicle != null && this._playerUnit.vehicle.IsDead)
        {
            return;
        }
        this.SpawnChatBalloon();
        if (this._chatBalloon != null)
        {
            // For a transparent unit other than the local one, the balloon is still spawned but
            // the text is never shown.
            if (!this.isMe && this.isTransparent)
            {
                return;
            }
            this._chatBalloon.Show(text);
        }
    }

    /// <summary>
    /// roopTime is passed to Play. Like Say, nothing is shown for a transparent unit other than the
    /// local one.
    /// </summary>
    public void Emoticon(string actionName, int roopTime = 3)
    {
        if (!this.isMe && this.isTransparent)
        {
            return;
        }
        Utility.SetActive(this._balloonSprite, true);
        this._balloonSprite.Stop();
        this._balloonSprite.actionName = actionName;
        this._balloonSprite.Play(roopTime);
    }

    /// <summary>
    /// A player unit with a positive respawnTime is destroyed rather than hidden. Any other unit is
    /// flagged dead, its labels and HP bar are hidden, and its collider is turned off.
    /// </summary>
    public void hide()
    {
        if (this._playerUnit != null && this.unitInfo.respawnTime > 0L)
        {
            this.destroy();
            return;
        }
        this.Add(UnitState.UNIT_STATE_DEAD, false);
        this._nameLabel.gameObject.SetActive(false);
        this._loverLabel.gameObject.SetActive(false);
        this._hpBar.gameObject.SetActive(false);
        if (this._boxCollider != null)
        {
            this._boxCollider.enabled = false;
        }
        if (this._chatBalloon != null)
        {
            // The balloon is hidden, not despawned, so _chatBalloon still refers to it.
            this._chatBalloon.Hide();
        }
    }

    /// <summary>
    /// The transform goes back to the pool only if the pool holds it. _chatBalloon is cleared
    /// either way, so the next Say spawns a fresh balloon.
    /// </summary>
    public void DespawnChatBalloon(Transform t)
    {
        if (Scene_Game.Get().poolChatBalloons.Contains(t))
        {
            Scene_Game.Get().poolChatBalloons.Despawn(t, true);
        }
        this._chatBalloon = null;
    }
}
