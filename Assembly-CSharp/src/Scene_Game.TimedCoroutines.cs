/*
 * Runs the game scene's timed coroutines: a screenshot sequence, a two-second bonus banner, a
 * five-second kick-vote timeout, and a delayed return of a pooled animator. The screenshot routine
 * hides the UI panels and shows a badge, then captures. After that it flashes a white overlay,
 * restores the panels and waits for the file before post-processing it and refreshing the scene.
 * The kick-vote routine hides the popup only if `_kickVoteAnswered` is still false after five
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using lesiam;
using Global;
using PathologicalGames;
using ProtoBuf;
using UnityEngine.Advertisements;
using UnityEngine;

public partial class Scene_Game : Scene_Base
{
	private IEnumerator CaptureScreenshotRoutine()
	{
        // Disabling the collider stops a second press from starting an overlapping capture until
        // the routine re-enables it after the flash.
        this._screenShotButton.GetComponent<BoxCollider>().enabled = false;

        // Hiding the panels leaves only the game view and the badge in the capture; chat stays
        // hidden until the file wait ends.
        Utility.SetActive(this.commonPanel, false);
        Utility.SetActive(this.inGamePanel, false);
        Utility.SetActive(this.rpgPanel, false);
        Utility.SetActive(this.chattingManager, false);

		this._badgeSprite.mainTexture = Utility.LoadResource(GlobalUtility.GlobalAssetFullName(Module1.po<string>(3284976355U)), typeof(Texture2D), true) as Texture2D;
		Utility.SetActive(this._badgeSprite, true);

        // Three end-of-frame waits let the hidden panels and the shown badge render before the
        // capture is requested.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        string dtPath = Application.persistentDataPath;
        DateTime now = DateTime.Now;
        // The name comes from local time down to the second, so two captures within one second get
        // the same name.
        string filename = string.Format(Module1.po<string>(4262061729U), new object[]
		{
			now.Year,
			now.Month,
			now.Day,
			now.Hour,
			now.Minute,
			now.Second
		});

        string fullPath = Path.Combine(dtPath, filename);

        // This flag only records whether the capture call threw; it does not confirm that a file
        // was written.
        bool captured = true;
        try
        {
            Utility.Log(string.Format(Module1.po<string>(2307890981U), fullPath));
            Application.CaptureScreenshot(filename);
        }
        catch (Exception ex)
        {
            Utility.LogException(ex);
            captured = false;
        }

		string tag;
		if (captured)
		{
			tag = Module1.pp<string>(3480461063U);
		}
		else
		{
			tag = Module1.pp<string>(584585849U);
		}
		ShowCenterLabel(LocalizerUtility.Localized(tag));

        Utility.SetActive(this._badgeSprite, false);

        // Display the tweenaplha
        Utility.SetActive(this._whiteOutSprite, true);
        this._whiteOutSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        // The fade to alpha zero takes 0.3 s, the same as the wait below, so the overlay is hidden
        // as the fade ends.
        TweenAlpha.Begin(this._whiteOutSprite.gameObject, 0.3f, 0f);
        yield return new WaitForSeconds(0.3f);
		Utility.SetActive(this._whiteOutSprite, false);
        this._whiteOutSprite.color = new Color(255f, 255f, 255f, 255f);

        this._screenShotButton.GetComponent<BoxCollider>().enabled = true;

        // Panels are activated
        Utility.SetActive(this.commonPanel, true);
        Utility.SetActive(this.inGamePanel, true);
        Utility.SetActive(this.rpgPanel, true);

        // Wait for the file.
        float waitingTime = 0.0f;
		// Polls once per frame, summing deltaTime; after more than 10 s it stops waiting and
		// continues even if the file never appears.
		while (!File.Exists(fullPath))
		{
			yield return new WaitForEndOfFrame();
			waitingTime += Time.deltaTime;
			if (waitingTime > 10.0f)
			{
				break;
			}
		}

        Utility.SetActive(this.chattingManager, true);
        // Post-processing runs whether or not the file was found within the wait.
        this.AndroidScreenshotPostProc(fullPath, filename);
        this.StartCoroutine(this.ResetPlayersLabel(true));

        this.ShowCenterLabel(LocalizerUtility.Localized(Module1.pq<string>(3025074771U)));
		this.refresh();
	}

    private IEnumerator ShowTimerBonus(string text)
    {
        this.timerBonus.SetActive(true);
        this.timierBonusLabel.text = text;
        yield return new WaitForSeconds(2.0f);
        this.timerBonus.SetActive(false);
    }

    IEnumerator Kicked2VoteWaitResponse()
	{
		// Clearing the flag first means an earlier answer cannot cancel this vote's timeout.
		this._kickVoteAnswered = false;
		yield return new WaitForSeconds(5f);
		if (!this._kickVoteAnswered)
		{
			GameManager.Get().hidePopup();
		}
		yield break;
	}

	private IEnumerator PlayAndDespawnAnimator(Animator animator)
	{
        // Play the state and despawn it.
		animator.SetTrigger(Module1.pq<string>(1115560568U));

        yield return new WaitForSeconds(0.5f);
        // The 0.5 s delay lets the triggered animation play before the transform goes back to the
        // pool.
        this.poolAnimator.Despawn(animator.transform, true);
	}
}
