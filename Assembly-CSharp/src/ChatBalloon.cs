/*
 * Shows a text balloon for its unit for five seconds, then hides it and hands the balloon's
 * transform back to the unit. Initialize must run first: it records the background's height and
 * starts hidden. Each Show resizes the background to fit the text and restarts the five-second
 * timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatBalloon : MonoBehaviour {
    public const int DEFAULT_BALLOON_ID = 0;

    public Text chat;
    public Image background;
    public Image tail;
    public Image acc;
    public Image acc2;

    MovableUnit _unit;
    int _id;
    float originHeight = -1f;
    Coroutine _coroutine;

    public void Initialize(MovableUnit unit, int id) {
        _unit = unit;
        _id = id;
        // The value -1 means no height has been recorded yet. Later Initialize calls keep the
        // first height, not one already stretched by earlier text.
        if (originHeight == -1f)
            originHeight = background.rectTransform.sizeDelta.y;
        this.gameObject.SetActive(false);
    }

    public void Show(string text) {
        if (_coroutine != null) {
            StopCoroutine(_coroutine);
        }
        this.gameObject.SetActive(true);
        // Unity cannot start a coroutine on an object that is inactive in the hierarchy. So the
        // timer starts only when every parent is active too.
        if (this.gameObject.activeInHierarchy) {
            _coroutine = StartCoroutine(ShowInner(text));
        }
    }

    IEnumerator ShowInner(string text) {
        this.gameObject.SetActive(true);
        RectTransform bgRect = background.rectTransform;
        this.chat.text = text;

        // Adjust balloon
        bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, originHeight - 21 + this.chat.preferredHeight);
        yield return new WaitForSeconds(5f);
        Hide();
    }

    public void Hide() {
        this.gameObject.SetActive(false);
        // If Initialize had no unit, the balloon is only hidden.
        if (_unit != null) {
            _unit.DespawnChatBalloon(this.transform);
        }
    }
}
