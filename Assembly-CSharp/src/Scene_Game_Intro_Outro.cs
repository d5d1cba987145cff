/*
 * Plays a scripted intro and outro cutscene on fixed timers. The intro coroutine moves the follow
 * camera, shows dialogs by id, fires animator triggers, shakes the camera and starts the boss
 * battle. It then spawns the outro animation and runs the outro coroutine alongside itself. Some
 * waits depend on the nation setting. CameraWalking drives the camera through iTween callbacks on
 * this object, and DF2EP3DirectingClear cancels those tweens and resets the camera and dialog.
 */
using System.Collections;
using UnityEngine;
using Global;

public partial class Scene_Game : Scene_Base
{
    /// <summary>
    /// Stops every iTween on this object, which cancels a running CameraWalking before it reaches
    /// OnCamera. It then releases the shake, target, blend and fix, places the camera 2000 units
    /// back on z from old_camera_pos, and resumes walking from there.
    /// </summary>
    void DF2EP3DirectingClear()
    {
        iTween.Stop(gameObject);
        ShakeCamera.ForceStop();
        followCamera.Unshake();
        followCamera.UnsetTarget();
        followCamera.StopBlending();
        followCamera.UnsetInterpolatePos();
        followCamera.SetFix(false, transform.position);
        followCamera.transform.position = old_camera_pos + new Vector3(0, 0, -2000);
        followCamera.StartWalking(followCamera.transform.position);
        npcDialog.enabled = true;
        npcDialog.CloseDialogObject();
    }

    /// <summary>
    /// iTween interpolates a Vector3 from origin to target over time seconds with an ease-out sine
    /// curve. It sends each value to CtrlCamera and calls OnCamera once at the end, both on this
    /// object, so iTween.Stop(gameObject) cancels it.
    /// </summary>
    void CameraWalking(Vector3 origin, Vector3 target, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("easetype", iTween.EaseType.easeOutSine);
        args.Add("time", time);
        args.Add("onupdatetarget", gameObject);
        args.Add("onupdate", "CtrlCamera");
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "OnCamera");
        args.Add("from", origin);
        args.Add("to", target);
        iTween.ValueTo(gameObject, args);
    }

    void InitEP3Stage4Directing()
    {
        StartCoroutine(CoDF2EP3Directing_Stage4());
    }

    #region [Intro]

    IEnumerator CoDF2EP3Directing_Stage4()
    {
        _isDuringDefense2Intro = true;

        // Updates the camera now so the position read as the walk origin below is current.
        followCamera.LateUpdate();
        IntroAnim.SetTrigger("intro");
        yield return new WaitForSeconds(2);

        // Subtracting a zero vector leaves the position unchanged, and z is forced to -2000, the
        // camera depth used by this sequence.
        Vector3 pos = IntroAnim.transform.position - new Vector3(0, 0, 0);
        pos.z = -2000;
        followCamera.SetFix(true, pos);

        CameraWalking(followCamera.transform.position, pos, 3.0f);
        yield return new WaitForSeconds(3);

        npcDialog.ShowClientDialog(27);
        yield return new WaitForSeconds(2f);

        IntroAnim.SetTrigger("dust");
        yield return new WaitForEndOfFrame();

        Utility.SetActive(black, false);

        yield return new WaitForSeconds(15.5f);

        Stage4Bg.gameObject.SetActive(true);

        ShakeCamera.Shake(5, 1.5f);

        yield return new WaitForSeconds(2);

        npcDialog.ShowClientDialog(28);
        yield return new WaitForSeconds(2.5f);

        yield return new WaitForEndOfFrame();

        AudioController.PlayMusic("Fight4");

        yield return new WaitForSeconds(2.5f);

        Stage4Bg.gameObject.SetActive(false);
        followCamera.GetComponent<Camera>().orthographicSize = 150;

        // Uses localPosition, unlike the world position used earlier, and aims 32 units below the
        // intro animation.
        pos = IntroAnim.transform.localPosition - new Vector3(0, 32, 0);
        pos.z = -2000;
        followCamera.SetFix(true, pos);
        followCamera.GetComponent<Camera>().orthographicSize = 200;

        yield return new WaitForEndOfFrame();

        Utility.SetActive(npcDialog, false);

        yield return new WaitForSeconds(2.5f);

        IntroAnim.SetTrigger("batwingin");
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(2.3f);

        ShakeCamera.Shake(10, 0.5f);

        yield return new WaitForSeconds(5.5f);

        npcDialog.ShowClientDialog(29);

        yield return new WaitForSeconds(2.0f);

        npcDialog.ShowClientDialog(26);
        // Read once here and reused for all three nation-dependent waits below.
        Nations nation = GlobalManager.Get().nation;

        yield return new WaitForSeconds(4);

        float delay = 0;
        // Taiwan waits 3.5 s; every other nation, USA included, waits 4 s.
        if (nation == Nations.TAIWAN)
            delay = 3.5f;
        else if (nation == Nations.USA)
            delay = 4;
        else
            delay = 4;

        pos = IntroAnim.transform.localPosition + new Vector3(0, 32, 0);
        SetEffectStart(pos);
        followCamera.SetFix(true, pos);

        yield return new WaitForSeconds(delay);

        IntroAnim.SetTrigger("mupuin");
        StartBossBattle();

        yield return new WaitForSeconds(2.5f);

        npcDialog.ShowClientDialog(30);

        yield return new WaitForSeconds(1.5f);

        // Nudges the camera 24 units up before the zoom animation spawns.
        followCamera.transform.position = followCamera.transform.position + new Vector3(0, 24, 0);
        // Co_ShowZoom runs to its yield break inside this call, so OutroAnim is already assigned
        // when it is read a few lines below.
        StartCoroutine(Co_ShowZoom());

        float delayScale = 2;
        // The starting value of 2 is always overwritten: Taiwan gets 6 s, USA 8 s and all others 6
        // s.
        if (nation == Nations.TAIWAN)
            delayScale = 6;
        else if (nation == Nations.USA)
            delayScale = 8;
        else
            delayScale = 6;

        yield return new WaitForSeconds(delayScale);

        pos = OutroAnim.transform.localPosition + new Vector3(0, 64, 0);
        StartCoroutine(Co_OutroDirecting());

        float delayZoom = 0;
        if (nation == Nations.TAIWAN)
            delayZoom = 5.5f;
        else if (nation == Nations.USA)
            delayZoom = 6.0f;
        else
            delayZoom = 4.0f;

        yield return new WaitForSeconds(delayZoom);

        // Walks the camera for 5 s to 64 units above the outro animation while Co_OutroDirecting
        // keeps running in parallel.
        CameraWalking(followCamera.transform.localPosition, pos, 5);
    }

    #endregion

    #region [Outro]

    IEnumerator Co_ShowZoom()
    {
        // Marks the outro as running and forces the player to leave at the result screen.
        _isDuringDefense2Outro = true;
        _mustLeaveAtResult = true;
        var eff = Resources.Load("GameScene/Defense2_Ending/Defense2_Ending") as GameObject;
        OutroAnim = NGUITools.AddChild(worldCanvas.gameObject, eff).GetComponent<Animator>();
        // Places the loaded ending prefab at a fixed local position under the world canvas.
        OutroAnim.transform.localPosition = new Vector3(368, 1936f, -212.8571f);
        OutroAnim.SetTrigger("mupuzoomout");
        yield break;
    }

    IEnumerator Co_OutroDirecting()
    {
        yield return new WaitForSeconds(5);

        AudioController.PlayMusic("Boss4Dead");

        Nations nation = GlobalManager.Get().nation;
        float delay = 0;
        // For example, USA waits 11 s. The steps after this wait add 29.2 s, so the whole outro
        // takes 5 + 11 + 29.2 = 45.2 s; Taiwan takes 49.2 s and other nations 42.2 s.
        if (nation == Nations.USA)
            delay = 11;
        else if (nation == Nations.TAIWAN)
            delay = 15;
        else
            delay = 8;

        yield return new WaitForSeconds(delay);

        ShakeCamera.Shake(3, 0.5f);
        yield return new WaitForSeconds(2.2f);

        OutroAnim.SetTrigger("end");

        yield return new WaitForSeconds(3.7f);

        ShakeCamera.Shake(3, 0.5f);

        yield return new WaitForSeconds(5.5f);

        npcDialog.ShowClientDialog(31);
        yield return new WaitForSeconds(2.8f);

        Utility.SetActive(npcDialog, false);

        yield return new WaitForSeconds(6);

        ShakeCamera.Shake(3, 0.5f);
        yield return new WaitForSeconds(2.2f);

        Utility.SetActive(defense2_ending, true);

        yield return new WaitForSeconds(4.5f);

        npcDialog.ShowClientDialog(32);
        yield return new WaitForSeconds(2.3f);

        Utility.SetActive(npcDialog, false);

        // Hands control back once the last dialog is hidden.
        OnDefense2OutroEnd();
    }

    #endregion
}
