/*
 * Plays a short siren alert. The alert slides the object into view, cycles four siren sprites
 * every 0.1 s for about 1.5 s, then slides it back and hides it. Calling Play again while the
 * alert is running restarts the coroutine and the sound from the beginning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Panel_ZombieTrigger : MonoBehaviour
{
    private const int COUNT = 4;
    private const float PLAY_TIME = 1.5F;

    [SerializeField] private UISprite _siren;
    [SerializeField] private GameObject _gameObject;

    private bool _isPlaying = false;
    private int _idx;
    private float _playTime;
    private Coroutine _coroutine;

    public void Play()
    {
        _gameObject.SetActive(true);
        _gameObject.transform.DOLocalMove(new Vector3(130F, 50F), 0.3F);

        _idx = 0;
        _isPlaying = true;
        _playTime = 0;

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        _coroutine = StartCoroutine(PlaySiren());
        AudioController.Play("ObstacleSiren");
    }

    IEnumerator PlaySiren()
    {
        // _playTime is only a counter, raised by 0.1 each tick, so the run lasts about as long as
        // the number of ticks times 0.1 s.
        while (_playTime <= PLAY_TIME)
        {
            // After 1.1 s, the slide back out is issued again on every tick until the loop ends.
            if (_playTime > 1.1F)
            {
                _gameObject.transform.DOLocalMove(new Vector3(-130F, 50F), 0.3F);
            }

            // Sprite names run from 1 to 4, while _idx wraps from 0 to 3.
            _siren.spriteName = "gui_btn_siren" + (_idx + 1);
            _idx = (_idx + 1) % COUNT;

            _playTime += 0.1F;
            yield return new WaitForSeconds(0.1F);
        }

        Stop();
    }

    private void Stop()
    {
        _isPlaying = false;

        // Pauses any running tweens and snaps the object to the outgoing position, so the next
        // Play starts from the same place.
        _gameObject.transform.DOPause();
        _gameObject.transform.localPosition = new Vector3(-130F, 50F);
        _gameObject.SetActive(false);
        AudioController.Stop("ObstacleSiren");
    }
}
