using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Global;

// Playing scene
public partial class Scene_Game : Scene_Base
{
    /// <summary>
    /// Marks a Defense2 intro or outro as running, plays the animation and records the current
    /// _playingAnimPrefab as IntroAnim or OutroAnim. After the given time it optionally blacks out,
    /// sets _stageInited and calls the matching end handler with false.
    /// </summary>
    private IEnumerator InitializeAnimations(bool intro, ResourceAnimation animation, float time)
    {
        if (intro)
        {
            _isDuringDefense2Intro = true;
        }
        else
        {
            _isDuringDefense2Outro = true;
        }

        PlayAnimation(animation.id);

        if (intro)
        {
            IntroAnim = _playingAnimPrefab;
        }
        else
        {
            OutroAnim = _playingAnimPrefab;
        }

        yield return new WaitForSeconds(time);

        if (animation.setBlackAtEnd)
        {
            BlackOut();

            // Lets the frame that called BlackOut finish before the stage is marked initialized
            // and the end handler runs.
            yield return new WaitForEndOfFrame();
        }

        _stageInited = true;

        if (intro)
        {
            OnDefense2IntroEnd(false);
        }
        else
        {
            OnDefense2OutroEnd(false);
        }
    }

    /// <summary>
    /// Runs two passes over worldCanvas children, one fixed step apart, so that labels are set
    /// before layouts are updated. A unit is picked if its enemyTag is human, or if it is 2 and
    /// withNpcs is true.
    /// </summary>
    IEnumerator InitializeUnits(bool withNpcs = false)
    {
        yield return new WaitForFixedUpdate();

		// Set labels to all units.
		for(int i=0; i < worldCanvas.transform.childCount; ++i)
		{
            MovableUnit movableUnit = worldCanvas.transform.GetChild(i).GetComponent<MovableUnit>();

            // Children without a MovableUnit are skipped.
            if (movableUnit == null)
            {
                continue;
            }

            if (Constants.EnemyTag.IsHuman(movableUnit.unitInfo.enemyTag) == true ||
                (withNpcs == true && movableUnit.unitInfo.enemyTag == 2))
            {
                movableUnit.SetLabels(false);
            }
		}

        yield return new WaitForFixedUpdate();

		// Apply starting levels to each units.
		for(int i=0; i < worldCanvas.transform.childCount; ++i)
		{
            // The child list is read again here, so units added during the wait are included.
            MovableUnit movableUnit = worldCanvas.transform.GetChild(i).GetComponent<MovableUnit>();

            if (movableUnit == null)
            {
                continue;
            }

            if (Constants.EnemyTag.IsHuman(movableUnit.unitInfo.enemyTag) == true ||
                (withNpcs == true && movableUnit.unitInfo.enemyTag == 2))
            {
                movableUnit.updateLayout( false, true );
            }
		}
    }

    /// <summary>
    /// Plays the RPG intro: it spawns the jumper animator, shows three client dialogs with waits
    /// that depend on the nation, hides the panels, triggers the animator and then ends the intro.
    /// </summary>
    IEnumerator OnRPGEnter()
    {
        _isDuringDefense2Intro = true;
        SetEffectStart(new Vector3(560, 381, -2000), true);

        GameObject ani = Resources.Load("jumper", typeof(GameObject)) as GameObject;

        IntroAnim = NGUITools.AddChild(worldCanvas.gameObject, ani.gameObject).GetComponent<Animator>();
        IntroAnim.transform.localPosition = new Vector3(560, 400);
        IntroAnim.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        Utility.SetActive(rpgPanel, true);

        rpgTop.SetActive(false);

        rpgTopLeft.SetActive(false);
        rpgTopRight.SetActive(false);

        Utility.SetActive(npcDialog, true);
        npcDialog.ShowClientDialog(11, false, null);

        Global.Nations nation = Global.GlobalManager.Get().nation;

        // Nations other than KOREA, TAIWAN and USA keep 0, so their dialogs follow each other with
        // no pause. USA waits 8+6+5 = 19 seconds, and KOREA or TAIWAN wait 3 × 3.5 = 10.5 seconds.
        float wait = 0.0f;

        if (nation == Global.Nations.KOREA ||
            nation == Global.Nations.TAIWAN)
            wait = 3.5f;
        else if (nation == Global.Nations.USA)
            wait = 8.0f;

        yield return new WaitForSeconds(wait);

        npcDialog.ShowClientDialog(12, false, null);

        if (nation == Global.Nations.KOREA ||
            nation == Global.Nations.TAIWAN)
            wait = 3.5f;
        else if (nation == Global.Nations.USA)
            wait = 6.0f;

        yield return new WaitForSeconds(wait);

        npcDialog.ShowClientDialog(13, false, null);

        if (nation == Global.Nations.KOREA ||
            nation == Global.Nations.TAIWAN)
            wait = 3.5f;
        else if (nation == Global.Nations.USA)
            wait = 5.0f;

        yield return new WaitForSeconds(wait);

        Utility.SetActive(npcDialog, false);

        Utility.SetActive(rpgPanel, false);

        // Fires the "set" trigger on the jumper animator once the dialogs are hidden.
        IntroAnim.SetTrigger("set");

        yield return new WaitForSeconds(1.0f);

        AudioController.Play("rpg_item_spawn");

        yield return new WaitForSeconds(1.5f);

        AudioController.Play("rpg_item_equip");

        yield return new WaitForSeconds(3.5f);

        // The intro ends 1 + 1.5 + 3.5 = 6 seconds after the trigger, with the two sounds played
        // on the way.
        OnDefense2IntroEnd(false);
    }
}
