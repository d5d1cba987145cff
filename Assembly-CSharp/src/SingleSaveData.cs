/*
 * Shows the label at full alpha, then a coroutine waits 2 s, fades it to zero over 1 s with the
 * tween, waits 1 s more, resets the tween and hides the object.
 */
using UnityEngine;
using System.Collections;

public class SingleSaveData : MonoBehaviour
{
    [SerializeField] private UILabel _label;
    [SerializeField] private TweenAlpha _ta;

    public void Show(bool show)
    {
        if(show)
        {
            gameObject.SetActive(true);
            _label.alpha = 1f;
            StartCoroutine(FadeOut());
        }
        else
        {
            // Deactivating the object also stops a running fade coroutine.
            gameObject.SetActive(false);
        }
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(2.0f);

        _ta.from = 1f;
        _ta.to = 0f;
        _ta.duration = 1f;
        _ta.PlayForward();

        yield return new WaitForSeconds(1.0f);

        _ta.ResetToBeginning();
        Show(false);
    }
}
