/*
 * Plays the second defense stage's ending cutscene as a coroutine on the game scene. It spawns two
 * outro prefabs under the world canvas and hides the gameplay panels and particles. It then runs a
 * timed chain of full-screen white, black and red overlay fades, sounds, grayscale and
 * color-filter flashes and a camera shake. Each step waits a fixed WaitForSeconds after the
 * previous one, so all timing is cumulative. It sets the outro and effect flags before the first
 * wait and ends by calling OnDefense2OutroEnd.
 */
using UnityEngine;

using System.Collections;

public partial class Scene_Game : Scene_Base {
    private IEnumerator Defense2OutroSequence()
    {
        // Both prefabs come from Resources by key, and the as-cast gives null if the asset is not
        // a GameObject.
        GameObject outroObjectPrefab = Resources.Load(Module1.pp<string>(2687053491u), typeof(GameObject)) as GameObject;
        GameObject outroAnimPrefab = Resources.Load(Module1.pp<string>(2667515281u), typeof(GameObject)) as GameObject;
        EP2_OutroObject = NGUITools.AddChild(worldCanvas.gameObject, outroObjectPrefab);
        // The outro object and the animator object are placed at the same local point (400, 387),
        // so they overlap.
        EP2_OutroObject.transform.localPosition = new Vector3(400f, 387f);
        OutroAnim = NGUITools.AddChild(worldCanvas.gameObject, outroAnimPrefab).GetComponent < Animator > ();
        OutroAnim.transform.localPosition = new Vector3(400f, 387f);
        // Each particle object is disabled only if it is assigned, so a missing one does not stop
        // the sequence.
        if (particleGlass != null) {
            particleGlass.gameObject.SetActive(false);
        }
        if (particleDust != null) {
            particleDust.gameObject.SetActive(false);
        }
        if (particleShake != null) {
            particleShake.gameObject.SetActive(false);
        }
        Utility.SetActive(defense2BossHP, false);
        // Both flags are set before the first yield, so they hold from the outro's first frame.
        _isDuringDefense2Outro = true;
        _isDuringEffect = true;
        UpdateUnitLayouts(false, false);
        circleMask.GetComponent < MeshRenderer > ().enabled = false;
        Utility.SetActive(inGamePanel, false);
        Utility.SetActive(commonPanel, false);
        Utility.SetActive(chattingManager, false);
        if (elevatorFg != null) {
            elevatorFg.SetTrigger(Module1.pr<string>(3716438267u));
        }
        // The white mask is added with its default alpha, sized 1680 by 800 at depth 100. After
        // 0.5 s its tween fades it from 1 to 0 over 2 s, revealing the outro object.
        whiteMask = NGUITools.AddChild < UI2DSprite > (gameObject);
        whiteMask.sprite2D = Utility.LoadResource(Module1.pq<string>(194548332u), typeof(Sprite), true) as Sprite;
        whiteMask.SetDimensions(1680, 800);
        whiteMask.depth = 100;
        yield return new WaitForSeconds(0.5f);
        if (EP2_OutroObject != null) {
            EP2_OutroObject.SetActive(true);
        }
        TweenAlpha whiteTween = whiteMask.gameObject.AddComponent < TweenAlpha > ();
        whiteTween.from = 1f;
        whiteTween.to = 0f;
        whiteTween.duration = 2f;
        whiteTween.ResetToBeginning();
        whiteTween.PlayForward();
        yield return new WaitForSeconds(5f);
        // The black mask sits at depth 101, above the white mask at 100. The wait below is no
        // explicit play call, so the tween runs only as the component does on its own when added.
        blackMask = NGUITools.AddChild < UI2DSprite > (gameObject);
        blackMask.sprite2D = Utility.LoadResource(Module1.ps<string>(1236527007u), typeof(Sprite), true) as Sprite;
        blackMask.SetDimensions(1680, 800);
        blackMask.depth = 101;
        TweenAlpha blackTween = blackMask.gameObject.AddComponent < TweenAlpha > ();
        blackTween.from = 0f;
        blackTween.to = 1f;
        blackTween.duration = 0.5f;
        yield return new WaitForSeconds(0.5f);
        if (EP2_OutroObject != null) {
            EP2_OutroObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        AudioController.Play(Module1.po<string>(947729786u));
        yield return new WaitForSeconds(1f);
        SetEffectStart(new Vector3(400f, 435f, 0f), true);
        if (OutroAnim != null) {
            OutroAnim.gameObject.SetActive(true);
        }
        setEP2BossMode(Module1.po<string>(2079465480u));
        HidePlayersOld();
        yield return new WaitForSeconds(1f);
        // The black tween is reused. ResetToBeginning rewinds it to the new from value, so the
        // fade starts at fully opaque.
        blackTween.from = 1f;
        blackTween.to = 0f;
        blackTween.duration = 0.5f;
        blackTween.ResetToBeginning();
        blackTween.PlayForward();
        yield return new WaitForSeconds(4f);
        AudioController.Play(Module1.ps<string>(2817590326u));
        yield return new WaitForSeconds(2.7f);
        // The screen flashes white over 0.5 s. Grayscale and an orange photo filter (1, 0.5, 0)
        // switch on while it is opaque, and the white then clears in 0.2 s. A second flash 3.1 s
        // later switches them off the same way.
        whiteTween.from = 0f;
        whiteTween.to = 1f;
        whiteTween.duration = 0.5f;
        whiteTween.ResetToBeginning();
        whiteTween.PlayForward();
        yield return new WaitForSeconds(0.5f);
        SetGrayscale(true);
        photoFilter.enabled = true;
        photoFilter.color = new Color(1f, 0.5f, 0f);
        whiteTween.from = 1f;
        whiteTween.to = 0f;
        whiteTween.duration = 0.2f;
        whiteTween.ResetToBeginning();
        whiteTween.PlayForward();
        yield return new WaitForSeconds(3.1f);
        whiteTween.from = 0f;
        whiteTween.to = 1f;
        whiteTween.duration = 0.5f;
        whiteTween.ResetToBeginning();
        whiteTween.PlayForward();
        yield return new WaitForSeconds(0.7f);
        SetGrayscale(false);
        photoFilter.enabled = false;
        whiteTween.from = 1f;
        whiteTween.to = 0f;
        whiteTween.duration = 0.2f;
        whiteTween.ResetToBeginning();
        whiteTween.PlayForward();
        yield return new WaitForSeconds(1f);
        string stepSound = Module1.pq<string>(2969229103u);
        // There are 16 footstep sounds with shrinking gaps, from 0.75 s down to 0.1 s, so they
        // speed up. The last gap of 0.98 s is the pause before the next sound. The loop takes 5.48
        // s in total.
        float[] stepIntervals = new float[] {
            0.75f, 0.6f, 0.5f, 0.4f, 0.35f, 0.32f, 0.3f, 0.28f,
            0.25f, 0.2f, 0.15f, 0.1f, 0.1f, 0.1f, 0.1f, 0.98f
        };
        foreach (float interval in stepIntervals) {
            AudioController.Play(stepSound);
            yield return new WaitForSeconds(interval);
        }
        AudioController.Play(Module1.pq<string>(460440611u));
        yield return new WaitForSeconds(1.2f);
        ShakeCamera.Shake(12f, 3f);
        AudioController.Play(Module1.pq<string>(1714834857u));
        yield return new WaitForSeconds(0.55f);
        // The red mask shares depth 100 with the white mask and sits below the black mask at 101.
        redMask = NGUITools.AddChild < UI2DSprite > (gameObject);
        redMask.sprite2D = Utility.LoadResource(Module1.ps<string>(1587767673u), typeof(Sprite), true) as Sprite;
        redMask.SetDimensions(1680, 800);
        redMask.depth = 100;
        TweenAlpha redTween = redMask.gameObject.AddComponent < TweenAlpha > ();
        redTween.from = 0f;
        redTween.to = 1f;
        redTween.duration = 1.67f;
        redTween.ResetToBeginning();
        redTween.PlayForward();
        // The wait matches the red tween's 1.67 s, so the red is fully opaque before the black
        // fade-in starts.
        yield return new WaitForSeconds(1.67f);
        blackTween.from = 0f;
        blackTween.to = 1f;
        blackTween.duration = 0.5f;
        blackTween.ResetToBeginning();
        blackTween.PlayForward();
        yield return new WaitForSeconds(1f);
        // The ending object is shown for 2.5 s and hidden again before OnDefense2OutroEnd runs.
        Utility.SetActive(defense2_ending, true);
        yield return new WaitForSeconds(2.5f);
        Utility.SetActive(defense2_ending, false);
        OnDefense2OutroEnd(false);
    }
}
