/*
 * A top bar that shows the player's mineral and cash amounts and an optional scene name, with
 * buttons that open the settings scene and the purchase or offer popups. Get returns the instance
 * stored in Awake and returns null once it is destroyed. Reload reads the amounts from the local
 * player, so it must be called again after they change.
 */
using UnityEngine;

public class Panel_TopBar : MonoBehaviour {
	static Panel_TopBar _singleton;
	
	public UILabel sceneNameLabel;
	
	public UILabel mineralLabel;
	public UILabel cashLabel;
	
	public static Panel_TopBar Get() { return _singleton; }
	
	void Awake() {
		_singleton = this;
	}
	
	void OnDestroy() {
		_singleton = null;
	}
	
	public void Start() {
		Reload();
	}
	
	public void Init(string sceneName = null) {
		// A null scene name hides the label, and any other value shows it with that text.
		Utility.SetActive(sceneNameLabel, sceneName != null);
		
		if (sceneName != null)
		{
			sceneNameLabel.text = sceneName;
		}
		
		Reload();
	}
	
	public void Reload() {
		mineralLabel.text = GameManager.Get().myPlayer.tplayer.@private.gameMoney.ToString();
		cashLabel.text = GameManager.Get().myPlayer.tplayer.@private.cashMoney.ToString();
	}
	
	public void OnClickSetting() {
		AwesomeSceneManager.Get().Load(Module1.po<string>(2382440540u));
	}
	
	public void OnClickCashCharge() {
		Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Gas>(PopupManager.Type.Popup_Gas, true, true);
	}
	
	public void OnClickMineralCharge() {
		Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Mineral>(PopupManager.Type.Popup_Mineral, true, true);
	}
	
	public void OnClickFreeGas() {
		Singleton<PopupManager>.Get().OpenFromPrefab<Popup_OfferWall>(PopupManager.Type.Popup_OfferWall, true, true);
	}
}
