/*
 * Drives a language popup list. Awake fills it with the names of the languages usable for the
 * current nation and selects the current language. OnSelectLanguage asks for confirmation through
 * a two-button alert before storing a different choice.
 */
using UnityEngine;

public class SelectGlobalSettings : MonoBehaviour
{
  #region Fields
  [SerializeField] UISprite _toggleBtn;
  [SerializeField] UILabel _titleLabel;
  [SerializeField] UILabel _curSettingLabel;
  [SerializeField] UIPopupList _popupList;
  readonly string ARROW_DOWN = "about_selectlanguage_btn_2";
  readonly string ARROW_UP = "about_selectlanguage_btn_1";
  #endregion
  

  #region Private Methods
  void Awake()
  {
    _curSettingLabel.text = Global.GlobalUtility.GetLanguageName(Global.GlobalManager.Get().language);
    var usables = Global.GlobalManager.Get().GetUsableLanguage(Global.GlobalManager.Get().nation);
    _popupList.items.Clear();
    for(int i = 0; i < usables.Count; ++i)
    {
      _popupList.items.Add(Global.GlobalUtility.GetLanguageName(usables[i]));
    }
    _popupList.value = Global.GlobalUtility.GetLanguageName(Global.GlobalManager.Get().language);
  }
  #endregion

  #region Callback Methods
  public void OnSelectLanguage()
  {
    var curLangName = Global.GlobalUtility.GetLanguageName(Global.GlobalManager.Get().language);
    // Picking the language already in use does nothing. The lambda reads _popupList.value when it
    // runs, not when the alert is shown.
    if(_popupList.value != curLangName)
    {
      Singleton<PopupManager>.Get().ShowTwoBtnAlert(
        LocalizerUtility.Localized("okky0216_ui_language_msg_1"),
        (a,b) => { Global.GlobalManager.Get().language = Global.GlobalUtility.NameToLanguage(_popupList.value); }
        );
    }
  }
  #endregion
}
