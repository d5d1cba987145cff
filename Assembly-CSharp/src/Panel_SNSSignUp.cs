/*
 * A sign-up popup for social-login accounts: it takes the provider's email at setup, checks the
 * nickname through the login scene, and hands the nickname and email to the scene for sign-up. A
 * nickname check must succeed, setting the scene's nameChecked flag, before OnSignup proceeds. Any
 * edit to the field clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_SNSSignUp : PopupPanel {
	[SerializeField]
	private InputField _nicknameField;
	private Scene_Login _scene;
	private string _email;

	/// <summary>
	/// accountType 1 is GPGS, 2 is Facebook and 3 is Game Center; any other value leaves _email
	/// unchanged.
	/// </summary>
	public void Initialize(Scene_Login scene, int accountType) {
		_scene = scene;
		// Clearing the flag forces a fresh nickname check each time the popup is set up.
		_scene.nameChecked = false;
		switch(accountType) {
		case 1: // gpgs
			_email = GooglePlayManager.Get().email;
			break;
		case 2: // facebook
			_email = FacebookManager.Get().GetEmail();
			break;
		case 3: // gamecenter
			_email = GameCenterManager.Get().GetUserEmail();
			break;
		}
	}

	public void OnSignup() {
		if(_scene == null) {
			Utility.Log("sign up!");
			return ;
		}
		string nickname = _nicknameField.text.Trim();
		string email = _email == null ? "" : _email.Trim();
		if(Utility.IsNullOrEmpty(nickname)) {
			Popup_OneBtn.Show(LocalizerUtility.Localized("login_error_blank_nickname"));
			return ;
		}
		if(Scene_Login.Get().nameChecked) {
			// If the provider gave no email, the user is asked to type one; a blank entry shows an
			// error and cancels sign-up.
			if(Utility.IsNullOrEmpty(email)) {
				Popup_Input.Show(LocalizerUtility.Localized("login_signup_nickname_desc"), (input) => {
					_email = input.Trim();
					if(Utility.IsNullOrEmpty(_email)) {
						Popup_OneBtn.Show(LocalizerUtility.Localized("login_error_email"));
						return ;
					}
					SignUp(nickname, _email);
				});
			} else {
				SignUp(nickname, email);
			}
		} else {
			Popup_OneBtn.Show(LocalizerUtility.Localized("login_error_check_nickname"));
		}
	}

	/// <summary>
	/// The values pass to the scene through its fields, which TrySignUp(true) then reads.
	/// </summary>
	private void SignUp(string nickname, string email) {
		_scene.nicknameToSNSSignUp = nickname;
		_scene.emailToSNSSignUp = email;
		_scene.TrySignUp(true);
	}

	public void OnCheckNickname() {
		if(_scene == null) {
			Utility.Log("scene is null");
			return ;
		}
		string nickname = _nicknameField.text.Trim();
		if(Utility.IsNullOrEmpty(nickname)) {
			Popup_OneBtn.Show(LocalizerUtility.Localized("login_error_blank_nickname"));
			return ;
		}
		// For Korea the too-long message asks for the Facebook nickname to be changed; elsewhere
		// it is the generic length error.
		if(Utility.IsTooLongNickname(nickname)) {
			Popup_OneBtn.Show(Global.GlobalManager.Get().nation == Global.Nations.KOREA ?
				LocalizerUtility.Localized("login_error_have_to_change_facebook_nickname") :
				LocalizerUtility.Localized("login_error_too_long_nickname"));
			return ;
		}
		_scene.TryNameCheck(nickname);
	}

	/// <summary>
	/// Any change to the nickname makes the earlier check stale.
	/// </summary>
	public void NameChanged() {
		_scene.nameChecked = false;
	}

	public void OnCancel() {
		Utility.SetActive(this, false);
	}

	/// <summary>
	/// Returns true only when the popup was open and has been closed, so the back action is
	/// consumed.
	/// </summary>
	public override bool OnBack() {
		if(isOpen)
			OnCancel();
		else
			return false;
		return true;
	}
}
