/*
 * Runs the onPress delegates when a touch begins outside this object's box collider. It casts a
 * ray from the UI camera for each new touch and checks whether that collider is among the hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReversalAreaEventTrigger : MonoBehaviour
{
  #region Fields
  BoxCollider _collider;
  UIEventTrigger _eventTrigger;
  public List<EventDelegate> onPress = new List<EventDelegate>();
  #endregion


  #region Private Methods
  void Awake()
  {
    try
    {
      _collider = GetComponent<BoxCollider>();
    }
    catch(System.Exception e)
    {
      Utility.LogError(e);
    }
  }

  void Update()
  {
    bool _clicked = false;
    Touch[] touches = Input.touches;
    for(int i = 0; i < touches.Length; ++i)
    {
      Touch touch = touches[i];
      if(touch.phase == TouchPhase.Began)
      {
        _clicked = true;
        Ray ray = UICamera.currentCamera.ScreenPointToRay(touch.position);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        for(int j = 0; j < hits.Length; ++j)
        {
          if(hits[j].collider == _collider)
          {
            // The outcome follows the last touch that began this frame: a hit on the collider
            // clears the flag, and any later new touch sets it again.
            _clicked = false;
            break;
          }
        }
      }
    }
    
    if(_clicked)
    {
      EventDelegate.Execute(onPress);
    }
  }
  #endregion
}
