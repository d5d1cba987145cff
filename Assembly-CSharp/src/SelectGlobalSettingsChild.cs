/*
 * One entry of a nation list: Initialize maps the serialized index to a nation, shows its name and
 * checks the entry if it is the current nation. SetChecked swaps the check sprite and switches the
 * label between CHECK_COLOR and white.
 */
using UnityEngine;

public class SelectGlobalSettingsChild : MonoBehaviour
{
	#region Constants
	const string CHECK_SPRITE_NAME = "sv_list_check_p";
	const string UNCHECK_SPRITE_NAME = "sv_list_check_n";
	#endregion


  #region Fields
  UnityEngine.Color CHECK_COLOR = new UnityEngine.Color(1.0f, 0.99607843f, 0.003921569f);
  [SerializeField] UILabel _label;
  [SerializeField] UISprite _checked;
  [SerializeField] int _idx;
  SelectGlobalSettings _parent;
  Global.Nations _nation;
  #endregion
  

  #region Public Methods
  public void Initialize(SelectGlobalSettings parent)
  {
    _parent = parent;
    // _idx must equal the integer value of a Global.Nations member.
    _nation = (Global.Nations)_idx;
    _label.text = Global.GlobalUtility.Name(_nation);
    SetChecked(_nation == Global.GlobalManager.Get().nation);
  }
  
  public void OnClickChild()
  {
  }

  public void SetChecked(bool check)
  {
    _checked.spriteName = (check) ? CHECK_SPRITE_NAME : UNCHECK_SPRITE_NAME;
    _label.color = (check) ? CHECK_COLOR : UnityEngine.Color.white;
  }
  #endregion
}
