using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;


public partial class Scene_Game : Scene_Base
{
#if LEFT_OUT_HALF_CLASS // half of a decompiled iterator whose other half is missing; never created
    private sealed partial class fd : IEnumerator<object>, IEnumerator, IDisposable
    {
        public bool MoveNext()
        {
            // The state is read and then set to -1 before the switch, so a step that throws or
            // finishes leaves the iterator ended, and any later MoveNext falls through to the
            // default case and returns false.
            int state = khh;
            khh = -1;
            switch (state)
            {
                case 0:
                    khj._duringCameraMoveEffect = true;
                    khf = new Vector2(2080f, 2460f);
                    // The trap tile is created on the world canvas at (2080, 2460), and the follow
                    // camera is pointed at it so the reveal starts centred on the tile.
                    khj._trapTileSprite = NGUITools.AddChild<GameSprite>(khj.worldCanvas.gameObject);
                    khj._trapTileSprite.resourceSprite = ResourceManager.Get().GetSprite(Module1.pq<string>(726332890u));
                    khj._trapTileSprite.actionName = Module1.po<string>(2664373852u);
                    khj._trapTileSprite.SetOriginPosition(khf);
                    // Both circle mask renderers stay hidden while the dark mask covers the
                    // screen, and case 3 turns them back on. An early exit between the two steps
                    // leaves the circle mask hidden.
                    khj.circleMask.GetComponent<MeshRenderer>().enabled = false;
                    khj.circleMask.quad.GetComponent<MeshRenderer>().enabled = false;
                    khj.followCamera.SetTarget(khj._trapTileSprite.gameObject);
                    // The dark mask is parented to the scene object rather than the world canvas,
                    // so it stays fixed on screen while the camera moves. Depth 100 keeps it drawn
                    // above the other widgets.
                    khj._darkMask = NGUITools.AddChild<UI2DSprite>(khj.gameObject);
                    khj._darkMask.sprite2D = Utility.LoadResource(Module1.pr<string>(2946280442u), typeof(Sprite), true) as Sprite;
                    khj._darkMask.SetDimensions(1680, 800);
                    khj._darkMask.alpha = 0.35f;
                    khj._darkMask.depth = 100;
                    khi = new WaitForSeconds(2f);
                    khh = 1;
                    return true;
                case 1:
                    // The tile animation starts only after the 2 second hold, so it is seen behind
                    // the 0.35 alpha mask.
                    khj._trapTileSprite.Play(-1);
                    AudioController.Play(Module1.pp<string>(514092047u));
                    khj.ShowPlayersEmoticon(Module1.po<string>(2824575374u), 3);
                    khi = new WaitForSeconds(0.3f);
                    khh = 2;
                    return true;
                case 2:
                    // A new TweenAlpha component is added to the mask on each run. It darkens the
                    // mask from 0.35 to 0.75 over 0.15 s while the camera travels 1500 units down
                    // over 1 s.
                    khg = khj._darkMask.gameObject.AddComponent<TweenAlpha>();
                    khg.from = 0.35f;
                    khg.to = 0.75f;
                    khg.duration = 0.15f;
                    khg.ResetToBeginning();
                    khg.PlayForward();
                    // CameraWalking is given the camera's current position, so the 1500 unit drop
                    // is relative to where case 0 left the camera.
                    khj.CameraWalking(khj.followCamera.transform.position, khj.followCamera.transform.position - new Vector3(0f, 1500f, 0f), 1f);
                    khi = new WaitForSeconds(0.5f);
                    khh = 3;
                    return true;
                case 3:
                    khj.circleMask.GetComponent<MeshRenderer>().enabled = true;
                    khj.circleMask.quad.GetComponent<MeshRenderer>().enabled = true;
                    // The null checks allow for the mask or tile having been destroyed elsewhere
                    // during the waits. Each one also runs if only one of the two objects is still
                    // alive.
                    if (khj._darkMask != null)
                    {
                        NGUITools.Destroy(khj._darkMask.gameObject);
                    }

                    if (khj._trapTileSprite != null)
                    {
                        NGUITools.Destroy(khj._trapTileSprite.gameObject);
                    }

                    khi = new WaitForSeconds(0.5f);
                    khh = 4;
                    return true;
                case 4:
                    // The shake comes 0.5 s after the tile and mask are removed. Clearing the
                    // camera target and the _duringCameraMoveEffect flag last means other code
                    // treats the camera as busy until the whole reveal is over.
                    ShakeCamera.Shake(12f, 0.7f);
                    khj.followCamera.SetTarget(null);
                    khj._duringCameraMoveEffect = false;
                    return false;
                default:
                    return false;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            khh = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
#endif

    private sealed class FadeOutIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal int state;

        internal object current;

        internal Scene_Game owner;

        [DebuggerHidden]
        public FadeOutIterator()
        {
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        public bool MoveNext()
        {
            // This runs as a one-step coroutine: the first MoveNext starts a 0.5 s fade and
            // returns false, and every later call does nothing.
            int previous = state;
            state = -1;
            if (previous == 0)
            {
                owner.FadeOut(0.5f, null);
            }

            return false;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed class Defense2IntroIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal int state;

        internal object current;

        internal Scene_Game owner;

        [DebuggerHidden]
        public Defense2IntroIterator()
        {
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        public bool MoveNext()
        {
            int previous = state;
            state = -1;
            switch (previous)
            {
                case 0:
                    // _isDuringDefense2Intro is set before any waits and is cleared only by
                    // whatever OnDefense2IntroEnd does. Ending this iterator early skips that
                    // call.
                    owner._isDuringDefense2Intro = true;
                    owner.InitEP3Stage1Directing();
                    ChattingManager.Get().SetOneLineUI();
                    owner.SetEffectStart(new Vector3(432f, 670f, -2000f), false);
                    owner.IntroAnim.SetTrigger(Module1.pq<string>(2314260305u));
                    // The single-frame wait lets the intro animator take the trigger before the
                    // black cover is hidden in case 1, so the first visible frame already shows
                    // the intro.
                    current = new WaitForEndOfFrame();
                    state = 1;
                    return true;
                case 1:
                    Utility.SetActive(owner.black, false);
                    current = new WaitForSeconds(2f);
                    state = 2;
                    return true;
                case 2:
                    ShakeCamera.Shake(10f, 1.5f);
                    current = new WaitForSeconds(0.5f);
                    state = 3;
                    return true;
                // This step only waits, which adds a further 2 s after the 0.5 s that follows the
                // shake.
                case 3:
                    current = new WaitForSeconds(2f);
                    state = 4;
                    return true;
                case 4:
                    owner.ShowPlayersEmoticon(Module1.pq<string>(3501013661u), 1);
                    current = new WaitForSeconds(2f);
                    state = 5;
                    return true;
                case 5:
                    owner.ShowPlayersEmoticon(Module1.pp<string>(475015627u), 1);
                    ShakeCamera.Shake(5f, 0.5f);
                    current = new WaitForSeconds(2f);
                    state = 6;
                    return true;
                case 6:
                    ShakeCamera.Shake(5f, 0.5f);
                    current = new WaitForSeconds(2f);
                    state = 7;
                    return true;
                case 7:
                    // The terrain's follow camera is moved to the second intro animator before
                    // that animator is triggered. The camera therefore tracks it from its first
                    // frame.
                    owner.terrain.followCamera.SetTarget(owner.IntroAnim2.gameObject);
                    owner.IntroAnim2.SetTrigger(Module1.pq<string>(2314260305u));
                    current = new WaitForEndOfFrame();
                    state = 8;
                    return true;
                case 8:
                    ShakeCamera.Shake(3f, 3f);
                    current = new WaitForSeconds(3f);
                    state = 9;
                    return true;
                case 9:
                    // Total length is one frame plus 2 + 0.5 + 2 + 2 + 2 + 2 + 3 seconds, which is
                    // about 13.5 s, before the end callback runs.
                    owner.OnDefense2IntroEnd(false);
                    return false;
                default:
                    return false;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed class Defense2OutroIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal GameObject outroPrefab;

        internal int state;

        internal object current;

        internal Scene_Game owner;

        [DebuggerHidden]
        public Defense2OutroIterator()
        {
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        public bool MoveNext()
        {
            int previous = state;
            state = -1;
            switch (previous)
            {
                case 0:
                    owner._isDuringDefense2Outro = true;
                    // The loaded prefab is used with no null check. If the resource is missing,
                    // case 0 throws, and because the state was already set to -1 the iterator
                    // simply ends. In that case the _isDuringDefense2Outro flag set above stays
                    // set.
                    outroPrefab = Resources.Load(Module1.ps<string>(1064479341u), typeof(GameObject)) as GameObject;
                    owner.OutroAnim = NGUITools.AddChild(owner.worldCanvas.gameObject, outroPrefab.gameObject).GetComponent<Animator>();
                    // The outro is placed at x 10064, and the effect start on the next lines uses
                    // the same x and y with z -2000. These two positions have to be kept in step.
                    owner.OutroAnim.transform.localPosition = new Vector3(10064f, 432f);
                    owner.OutroAnim.gameObject.SetActive(true);
                    owner.OutroAnim.SetTrigger(Module1.pr<string>(2753043969u));
                    owner.SetEffectStart(new Vector3(10064f, 432f, -2000f), false);
                    current = new WaitForSeconds(1.5f);
                    state = 1;
                    return true;
                case 1:
                    ShakeCamera.Shake(8f, 0.5f);
                    current = new WaitForSeconds(0.5f);
                    state = 2;
                    return true;
                case 2:
                    ShakeCamera.Shake(2f, 0.5f);
                    current = new WaitForSeconds(10f);
                    state = 3;
                    return true;
                case 3:
                    // BlackOut comes after the 10 s hold, and the single-frame wait lets the cover
                    // draw before OnDefense2OutroEnd runs.
                    owner.BlackOut();
                    current = new WaitForEndOfFrame();
                    state = 4;
                    return true;
                case 4:
                    owner.OnDefense2OutroEnd(false);
                    return false;
                default:
                    return false;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed class Ep3Stage2IntroIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal Vector3 cameraTarget;

        internal int state;

        internal object current;

        internal Scene_Game owner;

        [DebuggerHidden]
        public Ep3Stage2IntroIterator()
        {
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        public bool MoveNext()
        {
            int previous = state;
            state = -1;
            switch (previous)
            {
                case 0:
                    // This boss intro reuses the defence intro flag and end callback, so the rest
                    // of the scene cannot tell the two intros apart.
                    owner._isDuringDefense2Intro = true;
                    // The stage 1 directing is cleared before stage 2 is set up, so objects from
                    // the first stage are not left over.
                    owner.DF2EP3DirectingClear();
                    owner.InitEP3Stage2Directing();
                    owner.SetEffectStart(new Vector3(2020f, 1600f, -2000f), false);
                    owner.DJBossSkill.SetTrigger(Module1.ps<string>(1463145154u));
                    current = new WaitForEndOfFrame();
                    state = 1;
                    return true;
                case 1:
                    Utility.SetActive(owner.black, false);
                    current = new WaitForSeconds(0.5f);
                    state = 2;
                    return true;
                case 2:
                    owner.ShowPlayersEmoticon(Module1.pq<string>(3462848635u), 1);
                    // The camera target is stored in a field so the fixed camera position matches
                    // the end point of the 32-unit walk.
                    cameraTarget = owner.followCamera.transform.position - new Vector3(0f, 32f, 0f);
                    owner.CameraWalking(owner.followCamera.transform.position, cameraTarget, 1f);
                    owner.followCamera.SetFix(true, cameraTarget);
                    current = new WaitForSeconds(2.5f);
                    state = 3;
                    return true;
                case 3:
                    owner.followCamera.SetTarget(owner.DJBossSkill.gameObject);
                    // The orthographic size steps through 150 for the boss close-up, 320 for the
                    // wide view and 200 at the end. Whatever the size is when this iterator
                    // finishes is the size the stage continues with.
                    owner.followCamera.GetComponent<Camera>().orthographicSize = 150f;
                    current = new WaitForSeconds(4f);
                    state = 4;
                    return true;
                case 4:
                    // This sets the fixed point on the terrain's follow camera, while the size
                    // change uses the scene's followCamera. It assumes both refer to the same
                    // camera.
                    owner.terrain.followCamera.SetFix(true, new Vector3(1296f, 1420f, -2000f));
                    owner.followCamera.GetComponent<Camera>().orthographicSize = 320f;
                    current = new WaitForEndOfFrame();
                    state = 5;
                    return true;
                case 5:
                    owner.CameraWalking(owner.followCamera.transform.position, owner.followCamera.transform.position + new Vector3(0f, 20f, 0f), 4f);
                    current = new WaitForSeconds(1.2f);
                    state = 6;
                    return true;
                case 6:
                    AudioController.PlayMusic(Module1.pq<string>(262745094u));
                    current = new WaitForSeconds(2.8f);
                    state = 7;
                    return true;
                case 7:
                    owner.followCamera.GetComponent<Camera>().orthographicSize = 200f;
                    // The size is reset to 200 before the end callback so the stage starts at that
                    // zoom.
                    owner.OnDefense2IntroEnd(false);
                    return false;
                default:
                    return false;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

#if LEFT_OUT_HALF_CLASS // half of a decompiled iterator whose other half is missing; never created
    private sealed partial class fi : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal int kii;

        internal MovableUnit kij;

        internal MyPlayerUnit kik;

        internal int kil;

        internal object kim;

        internal Scene_Game kin;

        [DebuggerHidden]
        public fi()
        {
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return kim;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return kim;
            }
        }
    }
#endif
}
