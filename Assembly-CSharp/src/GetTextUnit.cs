/*
 * Shows a floating text such as a "+N" gain by setting a UI Text and replaying its animation.
 * Dispose hides the object and despawns it from the "GetTextUnit" pool if that pool spawned it.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class GetTextUnit : MonoBehaviour
{
  #region Fields
  [SerializeField] Animation _animation;
  [SerializeField] Text _text;
  #endregion
  

  #region Public Methods
  public void Init(string text)
  {
    if(_text)
    {
      _text.text = text;
      _text.color = Color.white;
      // Stop and Rewind come before Play so the clip restarts from its first frame, even if an
      // earlier showing is still running.
      _animation.Stop();
      _animation.Rewind();
      _animation.Play();
    }
  }

  public void Init(int value)
  {
    string text = string.Format("+{0}", value);
    gameObject.SetActive(true);
    Init(text);
  }

  public void Dispose()
  {
    gameObject.SetActive(false);
    var pool = PoolManager.Pools["GetTextUnit"];
    if(pool != null && pool.IsSpawned(transform))
    {
      pool.Despawn(transform, true);
    }
  }
  #endregion
}
