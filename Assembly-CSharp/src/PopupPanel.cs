/*
 * Base for popup panels: while enabled, the panel is registered with GameManager and isOpen is
 * true. The close button routes to OnBack, which subclasses override.
 */
using UnityEngine;

public class PopupPanel : MonoBehaviour
{
  #region Properties
  public bool isOpen
  {
    get
    {
      return _isOpen;
    }
  }
  #endregion

  #region Fields
  protected bool _isOpen = false;
  #endregion

  #region Public Methods
  public void OnClickCloseButton()
  {
    OnBack();
  }
  
  public virtual bool OnBack()
  {
    return false;
  }
  #endregion

  #region Private Methods
  public virtual void OnEnable()
  {
    GameManager.Get().addPopup(this);
    _isOpen = true;
  }

  void OnDisable()
  {
    GameManager.Get().removePopup(this);
    _isOpen = false;
  }
  #endregion
}
