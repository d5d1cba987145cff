/*
 * Runs a moving unit's timed effects as coroutines: a delayed respawn that resets the unit and
 * shows success UI, a spin that turns the facing direction in steps while the local player's
 * controls are locked, and sprite effects for hit, infection and death. Each effect coroutine
 * clears its own "during" flag at its end. When addEffect is set, it also despawns the pooled icon
 * held in the shared _effectObj. The death effect can destroy the unit once its fade is done.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using lesiam;
using PathologicalGames;

public partial class MovableUnit : UnitBase, EventListener
{
    public IEnumerator MyUnitRespawnDelay()
    {
        // Sound, reset and UI all wait for this fixed 2-second delay.
        yield return new WaitForSeconds(2f);

        AudioController.Play("respawn");


        Reset();            // Movable 속성에 있는 값들 초기화

        // The flag is passed in reverse, so cannotSurvive being true shows the UI with false.
        if (cannotSurvive)
            Scene_Game.Get().ShowRespawnSuccessUI(false);            // 부활 성공 UI 띄우기.
        else
            Scene_Game.Get().ShowRespawnSuccessUI(true);

        // In medic respawn mode, enemyTag 1 shows the medic UI with true and enemyTag 2 with
        // false. Any other tag shows no medic UI.
        if (Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode) && unitInfo.enemyTag == 1)
            Scene_Game.Get().ShowMedicSuccessUI(true);

        if (Constants.Mode.IsMedicRespawnMode(GameManager.Get().room.mode) && unitInfo.enemyTag == 2)
            Scene_Game.Get().ShowMedicSuccessUI(false);
    }

    public IEnumerator Spinning(float duration)
    {
        // The spin starts only once isMoving is true, and then calls stop().
        while (isMoving == false)
            yield return new WaitForEndOfFrame();

        stop();

        _isSpinning = true;
        var remainTime = duration;

        if (isMe)
        {
            Scene_Game.Get().SetController(false);
            Scene_Game.Get().SetSkillBtn(false);
        }

        while (remainTime > 0)
        {
            // Mapping (x, y) to (y, -x) turns the direction 90 degrees clockwise, so (0, 1)
            // becomes (1, 0).
            gameDirection = new Vector2(gameDirection.y, -gameDirection.x);

            yield return new WaitForSeconds(SPIN_TERM);
            // If SPIN_TERM were 0.25, a duration of 1 would run four turns: 1, 0.75, 0.5, 0.25,
            // then 0 ends the loop.
            remainTime -= SPIN_TERM;

            // 회전 도중 move가 false가 되는 상황 처리 ex)지뢰 터짐
            while (!isMoving || !_isSpinning)
                yield return new WaitForEndOfFrame();
        }

        // Controls are given back only after all turns are done.
        if (isMe)
        {
            Scene_Game.Get().SetController(true);
            Scene_Game.Get().SetSkillBtn(true);
        }

        _isSpinning = false;
        _spinCoroutine = null;
    }

    private IEnumerator TProcDuringHitEffect(bool addEffect, bool isCritical, GameSprite sprite)
    {
        if (addEffect == true)
            AddEffect(isCritical ? "icon_effect_skill_critical" : "icon_hit_normal");
        // The sprite shakes through offsets -5, 5, -4 and 3 every 0.04 s, then holds at 0 for 0.08
        // s, which is 0.24 s in total.
        sprite.transform.localPosition = new Vector3(-5, 0);
        yield return new WaitForSeconds(0.04f);
        sprite.transform.localPosition = new Vector3(5, 0);
        yield return new WaitForSeconds(0.04f);
        sprite.transform.localPosition = new Vector3(-4, 0);
        yield return new WaitForSeconds(0.04f);
        sprite.transform.localPosition = new Vector3(3, 0);
        yield return new WaitForSeconds(0.04f);
        sprite.transform.localPosition = new Vector3(0, 0);
        yield return new WaitForSeconds(0.08f);

        if(addEffect == true)
        {
            if (_effectObj != null)
            {
                Scene_Game.Get().poolUnitEffect.Despawn(_effectObj, true);
                _effectObj = null;
            }
        }

        _duringHitEffect = false;
    }

    private IEnumerator TProcDuringInfectionEffect(GameSprite sprite, bool addEffect)
    {
        _2dxFX_ColorRGB rgbEffect = sprite.fxRGB;
        // The tint steps from white down to black at 1, 0.8, 0.5, 0.2 and 0 over about 0.31 s.
        rgbEffect.SetRGB(true, 1f, 1f, 1f);
        yield return new WaitForSeconds(0.05f);

        if(addEffect == true)
            AddEffect("icon_infect");

        yield return new WaitForSeconds(0.08f);
        rgbEffect.SetRGB(true, 0.8f, 0.8f, 0.8f);
        yield return new WaitForSeconds(0.06f);
        rgbEffect.SetRGB(true, 0.5f, 0.5f, 0.5f);
        yield return new WaitForSeconds(0.06f);
        rgbEffect.SetRGB(true, 0.2f, 0.2f, 0.2f);
        yield return new WaitForSeconds(0.06f);
        rgbEffect.SetRGB(true, 0f, 0f, 0f);

        if(addEffect == true)
        {
            if (_effectObj != null)
            {
                Scene_Game.Get().poolUnitEffect.Despawn(_effectObj, true);
                _effectObj = null;
            }
        }

        _duringInfectionEffect = false;
    }

    // 사망
    private IEnumerator TProcDuringDieEffect(GameSprite sprite, bool destroy, bool addEffect)
    {
        _2dxFX_ColorRGB rgbEffect = sprite.fxRGB;
        rgbEffect.SetRGB(true, 1f, 1f, 1f);
        yield return new WaitForSeconds(0.05f);
        rgbEffect.SetRGB(true, 1f, 0f, 0f);
        yield return new WaitForSeconds(0.05f);
        // In DOTween the second argument is the duration, so alpha fades toward 0 over
        // TRANSPARENT_ALPHA seconds. It is then set to TRANSPARENT_ALPHA itself below.
        sprite.spriteRenderer.DOFade(0f, TRANSPARENT_ALPHA);
        yield return new WaitForSeconds(0.4f);
        rgbEffect.SetRGB(true, 0f, 0f, 0f);

        if(addEffect)
            AddEffect("icon_effect_die");
        sprite.spriteRenderer.color = new Color(1, 1, 1, TRANSPARENT_ALPHA);

        if(addEffect == true)
        {
            if (_effectObj != null)
            {
                Scene_Game.Get().poolUnitEffect.Despawn(_effectObj, true);
                _effectObj = null;
            }
        }

        _duringDieEffect = false;

        // Destruction comes last, after the effect object is despawned and the flag is cleared.
        if (destroy == true)
            this.destroy();
    }

    /// <summary>
    /// The values run from Up = 0 through Right = 3.
    /// </summary>
    private enum ActionDirection
    {
        Up = 0,
        Down,
        Left,
        Right,
    };
}
