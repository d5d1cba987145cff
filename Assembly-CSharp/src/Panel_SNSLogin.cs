/*
 * Decides which login buttons to show from platform flags and the current nation, hides the rest,
 * and lays out the visible ones in a fixed pattern. Awake sets visibility and positions once, and
 * both use SupplyLogin, so they always agree. Clicks arrive as an integer matching the LoginType
 * order and are routed to the login scene singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Panel_SNSLogin : MonoBehaviour {
	public enum LoginType {
		Facebook = 0,
		Line,
		GPGS,
		GameCenter,
		ZH,
		Guest,
		Count
	};

	[SerializeField]
	private Button _facebookLoginButton;
	[SerializeField]
	private Button _lineLoginButton;
	[SerializeField]
	private Button _GPGSLoginButton;
	[SerializeField]
	private Button _gameCenterLoginButton;
	[SerializeField]
	private Button _ZHLoginButton;
	[SerializeField]
	private Button _guestLoginButton;

	private void Awake() {
		Utility.SetActive(_facebookLoginButton, SupplyLogin(LoginType.Facebook));
		Utility.SetActive(_lineLoginButton, SupplyLogin(LoginType.Line));
		Utility.SetActive(_GPGSLoginButton, SupplyLogin(LoginType.GPGS));
		Utility.SetActive(_gameCenterLoginButton, SupplyLogin(LoginType.GameCenter));
		Utility.SetActive(_ZHLoginButton, SupplyLogin(LoginType.ZH));
		Utility.SetActive(_guestLoginButton, SupplyLogin(LoginType.Guest));
		// Positioning runs after activation and only moves the buttons that SupplyLogin reports as
		// available.
		AdjustPosition();
	}

	/// <summary>
	/// Collects the available buttons in enum order and places them by count; with five or more,
	/// positions are left as they are.
	/// </summary>
	private void AdjustPosition() {
		var l = new List<Button>();
		if(SupplyLogin(LoginType.Facebook)) {
			l.Add(_facebookLoginButton);
		}
		if(SupplyLogin(LoginType.Line)) {
			l.Add(_lineLoginButton);
		}
		if(SupplyLogin(LoginType.GPGS)) {
			l.Add(_GPGSLoginButton);
		}
		if(SupplyLogin(LoginType.GameCenter)) {
			l.Add(_gameCenterLoginButton);
		}
		if(SupplyLogin(LoginType.ZH)) {
			l.Add(_ZHLoginButton);
		}
		if(SupplyLogin(LoginType.Guest)) {
			l.Add(_guestLoginButton);
		}

		// Example: in Korea outside development mode, Facebook, GPGS and ZH are available, so the
		// count is 3: Facebook goes top-left (-250, -104), GPGS top-right (250, -104) and ZH
		// centred below at (0, -218).
		if(l.Count == 1) {
			l[0].transform.localPosition = new Vector3(0, -164);
		}
		if(l.Count == 2) {
			// When one of the two is the guest button, the pair is stacked vertically instead of
			// placed side by side.
			if(l.Contains(_guestLoginButton)) {
				l[0].transform.localPosition = new Vector3(0, -104);
				l[1].transform.localPosition = new Vector3(0, -218);
			} else {
				l[0].transform.localPosition = new Vector3(-250, -164);
				l[1].transform.localPosition = new Vector3(250, -164);
			}
		}
		if(l.Count == 3) {
			l[0].transform.localPosition = new Vector3(-250, -104);
			l[1].transform.localPosition = new Vector3(250, -104);
			l[2].transform.localPosition = new Vector3(0, -218);
		}
		if(l.Count == 4) {
			l[0].transform.localPosition = new Vector3(-250, -104);
			l[1].transform.localPosition = new Vector3(250, -104);
			l[2].transform.localPosition = new Vector3(-250, -218);
			l[3].transform.localPosition = new Vector3(250, -218);
		}
	}

	/// <summary>
	/// GPGS is always on and Game Center always off here. Line is never offered, ZH needs
	/// development mode or Korea, and Guest needs Taiwan.
	/// </summary>
	private bool SupplyLogin(LoginType type) {
		bool gpgs = true;
		bool gameCenter = false;

		switch(type) {
		case LoginType.Facebook:
			return true;
		case LoginType.Line:
			return false;
		case LoginType.GPGS:
			return gpgs;
		case LoginType.GameCenter:
			return gameCenter;
		case LoginType.ZH:
			return Constants.DEVELOPMENT_MODE || Global.GlobalManager.Get().nation == Global.Nations.KOREA;
		case LoginType.Guest:
			return Global.GlobalManager.Get().nation == Global.Nations.TAIWAN;
		}
		// Reached only for values outside the listed cases, such as Count.
		return false;
	}

	/// <summary>
	/// The integer must follow the LoginType order, Facebook = 0 through Guest = 5; Line and
	/// unknown values do nothing.
	/// </summary>
	public void OnClick(int type) {
		LoginType t = (LoginType)type;
		switch(t) {
		case LoginType.Facebook:
			Scene_Login.Get().OnLoginFacebook();
			break;
		case LoginType.Line:
			break;
		case LoginType.GPGS:
			Scene_Login.Get().OnLoginGPGS();
			break;
		case LoginType.GameCenter:
			Scene_Login.Get().OnLoginGameCenter();
			break;
		case LoginType.ZH:
			Scene_Login.Get().ShowZHLogin();
			break;
		case LoginType.Guest:
			Scene_Login.Get().OnLoginGuest();
			break;
		}
	}
}
