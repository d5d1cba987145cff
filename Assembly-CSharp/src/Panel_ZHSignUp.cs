/*
 * Sign-up popup that collects an ID, name, email and password, checks them, and passes sign-up to
 * Scene_Login. The name must pass a duplicate check first. NameCheck asks the scene to verify the
 * name, and the scene's nameChecked flag records the result. Init and any edit to the name field
 * clear that flag, so SignUp refuses until the check is run again. Certain exact name strings act
 * as commands that switch the nation or development mode instead of being checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_ZHSignUp : PopupPanel {

	[SerializeField]
	private InputField _id;
	[SerializeField]
	private InputField _name;
	[SerializeField]
	private InputField _Email;
	[SerializeField]
	private InputField _password;
	[SerializeField]
	private InputField _confirmPassword;

	public string Id
	{
		get
		{
			return _id.text.Trim();
		}
	}

	public string Name
	{
		get
		{
			return _name.text.Trim();
		}
	}

	public string Email
	{
		get
		{
			return _Email.text.Trim();
		}
	}

	public string Password
	{
		get
		{
			return _password.text.Trim();
		}
	}

	public override bool OnBack ()
	{
		if (!isOpen) {
			return false;
		}
		// ZHLoginに戻る
		Scene_Login.Get().ShowZHLogin();
		return true;
	}
			
	public void Init()
	{
		_id.text = string.Empty;
		_Email.text = string.Empty;
		_name.text = string.Empty;
		_password.text = string.Empty;
		_confirmPassword.text = string.Empty;
		Scene_Login.Get().nameChecked = false;
	}

	public void SignUp()
	{
		// Ignores the tap while a loading popup is showing, so a request in progress is not sent
		// twice.
		if (Singleton<PopupManager>.Get().Contains(PopupManager.Type.Popup_Loading)) {
			return;
		}
		// Each required field is checked after trimming, so input made only of spaces counts as
		// empty. The first empty field stops the sign-up.
		if (_id.text.Trim().Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("IDを入力してください。"), null, null, null);
			return;
		}

		if (_Email.text.Trim().Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("IDを入力してください。"), null, null, null);
			return;
		}

		if (_name.text.Trim().Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("IDを入力してください。"), null, null, null);
			return;
		}

		if (_password.text.Trim().Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("IDを入力してください。"), null, null, null);
			return;
		}

		if (_confirmPassword.text.Trim().Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("IDを入力してください。"), null, null, null);
			return;
		}

		if (!Scene_Login.Get().nameChecked)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("重複確認をして下さい。"), null, null, null);
			return;
		}

		// This compares the untrimmed texts, so a trailing space in only one of the two fields
		// fails the match even though both passed the empty checks.
		if (_password.text != _confirmPassword.text)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("パスワードが一致しません。"), null, null, null);
			return;
		}

		Scene_Login.Get().TrySignUp(false);
	}

	public void NameCheck()
	{
		string name = _name.text.Trim();

		if (name.Length == 0)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("名前を入力してください。"), null, null, null);
			return;
		}
		// The reserved names below return without a length or duplicate check. openDebugMode is
		// the exception and still runs the duplicate check.
		if (_name.text.Trim().Equals("KOREA")) // 韓国クライアント
		{
			Global.GlobalManager.Get().nation = Global.Nations.KOREA;
			return;
		}
		if (_name.text.Trim().Equals("TAIWAN")) // 台湾クライアント
		{
			Global.GlobalManager.Get().nation = Global.Nations.TAIWAN;
			return;
		}
		// Each debug toggle works only from the opposite mode. For example, typing openDebugMode
		// while already in development mode falls through to the normal length and duplicate
		// checks.
		if (!Constants.DEVELOPMENT_MODE && _name.text.Trim().Equals("openDebugMode")) // 開発モード ON
		{
			Constants.DEVELOPMENT_MODE = true;
			Constants.USE_AKAMAI = false;
			Scene_Login.Get().TryNameCheck(_name.text.Trim());
			return;
		}
		if (Constants.DEVELOPMENT_MODE && _name.text.Trim().Equals("closeDebugMode")) // 開発モードOFF
		{
			Constants.DEVELOPMENT_MODE = false;
			Constants.USE_AKAMAI = true;
			AssetBundleManager.get().ResetLoad(true);
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Title_Production");
			return;
		}
		if (Utility.IsTooLongNickname(name))
		{
			if (Global.GlobalManager.Get().nation == Global.Nations.JAPAN) {
				Popup_OneBtn.Show (LocalizerUtility.Localized ("就任官名称は10文字以内で設定してください。"), null, null, null);
			} else {
				Popup_OneBtn.Show (LocalizerUtility.Localized ("就任官名称は10文字以内で設定してください。"), null, null, null);
			}
			return;
		}
		Scene_Login.Get().TryNameCheck(_name.text.Trim());
	}
	
	/// <summary>
	/// 名前フィールドが変更されたとき
	/// </summary>
	public void NameChanged()
	{
		// Any edit undoes an earlier duplicate check, so NameCheck must run again before SignUp.
		Scene_Login.Get().nameChecked = false;
	}
}
