/*
 * Shows the in-app price of the item with the given id, read for the current nation. It writes to
 * an NGUI UILabel if present, otherwise to a uGUI Text, and Start uses the id field.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformLabel : MonoBehaviour
{
  #region Fields
  UILabel _label;
  Text _uguiText;
  public int id;
  #endregion
  

  #region Private Methods
  void Start()
  {
    Initialize(id);
  }

  public void Initialize(int id)
  {
    _label = GetComponent<UILabel>();
    if(_label == null)
    {
      _uguiText = GetComponent<Text>();
        if(_uguiText == null)
        {
          return;
        }
    }

		bool withDiscount = true;
		ResourceItem itemRes = ResourceManager.Get().getItemByID (id);
		// withDiscount is fixed to true, so column 0 of the price row is the one read.
		string price = itemRes.IAPPrice[(int)Global.GlobalManager.Get().nation, withDiscount ? 0 : 1];
    if(_label != null)
    {
      _label.text = price;
    }
    
    if(_uguiText != null)
    {
      _uguiText.text = price;
    }
  }
  #endregion
}
