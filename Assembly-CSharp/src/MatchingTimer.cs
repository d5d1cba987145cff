/*
 * Counts up whole seconds from zero to a goal and shows the elapsed time on four digit sprites:
 * minutes:seconds, or hours:minutes from one hour on. Play resets the count and starts it. Update
 * adds frame time and steps one second whenever that time reaches tick. When the goal is reached,
 * it hides the object and fires the callback once.
 */
using UnityEngine;

public class MatchingTimer : MonoBehaviour
{
  public delegate void Callback();

  #region Fields
  [SerializeField] UISprite _L_H;
  [SerializeField] UISprite _L_L;
  [SerializeField] UISprite _R_H;
  [SerializeField] UISprite _R_L;
  [SerializeField] UISprite _colon;
  public float tick = 1f;

  float _tick;
  int _sec;
  int _goal;
  Callback _callback;
  #endregion

  #region Public Methods
  public void Play(int sec, Callback callback = null)
  {
    gameObject.SetActive(true);
    _sec = 0;
    _goal = sec;
    _callback = callback;
    _tick = 0f;
    Refresh();
  }

  public void Update()
  {
    if(_sec < _goal)
    {
      _tick += Time.deltaTime;
      if(_tick >= tick)
      {
        ++_sec;
        // The accumulator is reset rather than reduced by tick, so any frame time beyond tick is
        // dropped at each step.
        _tick = 0f;
        Refresh();

        if(_sec == _goal)
        {
          gameObject.SetActive(false);

          if(_callback != null)
          {
            _callback();
            _callback = null;
          }
        }
      }
    }
  }
  #endregion

  #region Private Methods
  void Refresh()
  {
    bool exceeded = _sec >= 3600;
    int sec = _sec % 60;

    // Example: _sec 3725 gives sec 5, min (3720 % 3600) / 60 = 2, and hour (3725 - 5 - 120) / 3600
    // = 1, shown as 01:02.
    int min = (_sec - sec) % 3600 / 60;
    if(exceeded)
    {
      int hour = (_sec - sec - min * 60) / 3600;

      _L_H.spriteName = string.Format("time_{0}", hour/10);
      _L_L.spriteName = string.Format("time_{0}", hour%10);
      _R_H.spriteName = string.Format("time_{0}", min/10);
      _R_L.spriteName = string.Format("time_{0}", min%10);
    }
    else
    {
      _L_H.spriteName = string.Format("time_{0}", min/10);
      _L_L.spriteName = string.Format("time_{0}", min%10);
      _R_H.spriteName = string.Format("time_{0}", sec/10);
      _R_L.spriteName = string.Format("time_{0}", sec%10);
    }
  }
  #endregion
}
