/*
 * Plays one named action of a ResourceSprite on this object's UI Image as a looping preview. Show
 * activates the object, Init finds the Image and starts PreviewAction, and each run of
 * PreviewAction shows one shot, waits the action's delay, then starts itself again. Hide
 * deactivates the object, which in Unity also stops its running coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimatedUGUISprite : MonoBehaviour
{
    private Image _targetImage;
    private string _actionName;
    private ResourceSprite _sprite;
    private Coroutine _coroutine;
    private int _currentPreviewIndex;

    public void Show(TextAsset text, Texture2D texture, string actionName = "down_idle")
    {
        Init(new ResourceSprite(text.text, texture), actionName);
    }

    public void Show(ResourceSprite sprite, string actionName = "down_idle")
    {
        Init(sprite, actionName);
    }

    private void Init(ResourceSprite sprite, string actionName)
    {
        gameObject.SetActive(true);
        _targetImage = GetComponent<Image>();
        if (_targetImage == null)
        {
            Utility.Log("add image for SetSprite");
            return;
        }
        _sprite = sprite;
        _actionName = actionName;
        _coroutine = StartCoroutine(PreviewAction());
    }

    IEnumerator PreviewAction()
    {
        if (_actionName == null)
            yield break;

        // The action must exist in the sprite's actions; only a null action name ends the loop
        // early.
        var action = _sprite.actions[_actionName];

        if (action.shots.Count > 0)
        {
            _targetImage.sprite = action.shots[_currentPreviewIndex].sprite;

            _targetImage.rectTransform.sizeDelta = new Vector2(_targetImage.sprite.rect.width, _targetImage.sprite.rect.height);

            // The index wraps to 0 after the last shot, so with 3 shots the preview cycles 0, 1,
            // 2, 0.
            _currentPreviewIndex += 1;
            if (_currentPreviewIndex >= action.shots.Count)
                _currentPreviewIndex = 0;
        }
        yield return new WaitForSeconds(action.delayTime);

        // Each frame starts a fresh coroutine instead of looping, and _coroutine keeps only the
        // newest one.
        _coroutine = StartCoroutine(PreviewAction());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
