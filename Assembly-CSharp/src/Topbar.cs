/*
 * Top bar showing either a logo or a scene name, plus the player's two currencies read from
 * GameManager. A static reference set in Awake and cleared in OnDestroy lets other code reach the
 * live instance through Get. Its buttons open charge popups, load the settings scene or pass back
 * to the current scene.
 */
using UnityEngine;

public class Topbar : MonoBehaviour {
    static Topbar _singleton;
    
    [SerializeField]
    UnityEngine.UI.Text _sceneName;

    [SerializeField]
    UnityEngine.UI.Text _mineral;

    [SerializeField]
    UnityEngine.UI.Text _gas;

    [SerializeField]
    UnityEngine.UI.Image _logo;

    [SerializeField]
    bool _enableLogo;

    public static Topbar Get()
    {
        return _singleton;
    }

    void Awake()
    {
        _singleton = this;
    }

    void OnDestroy()
    {
        _singleton = null;
    }

    void Start()
    {
        RefreshTitle();
        RefreshMoney();
    }

    public void SetSceneName(string sceneName)
    {
		// Naming a scene switches the bar to text mode; nothing in this class sets _enableLogo
		// back to true.
		this._enableLogo = false;
        _sceneName.text = sceneName;
        RefreshTitle();
    }
	
    public void RefreshTitle()
    {
		Utility.SetActive(this._logo, this._enableLogo);
		Utility.SetActive(this._sceneName, !this._enableLogo);
    }
    
    /// <summary>
    /// Start reads the amounts once; call this again after they change.
    /// </summary>
    public void RefreshMoney()
    {
        _mineral.text = GameManager.Get().myPlayer.tplayer.@private.gameMoney.ToString();
        _gas.text = GameManager.Get().myPlayer.tplayer.@private.cashMoney.ToString();
    }
    
    public void OnClickSetting()
    {        
        AwesomeSceneManager.Get().Load("SceneName_Setting");
    }

    public void OnClickCashCharge()
    {
        PopupManager.Get().OpenFromPrefab<Popup_Gas>(PopupManager.Type.Popup_Gas, true, true);
    }

    public void OnClickMineralCharge()
    {
        PopupManager.Get().OpenFromPrefab<Popup_Mineral>(PopupManager.Type.Popup_Mineral, true, true);
    }

    public void OnClickFreeGas()
    {
        PopupManager.Get().OpenFromPrefab<Popup_OfferWall>(PopupManager.Type.Popup_OfferWall, true, true);
    }

    public void OnClickBackBtn()
    {
        GameManager.Get().currentScene.OnBack();
    }
}
