/*
 * Login popup that reads the trimmed ID and password from two input fields and forwards button
 * clicks to the Scene_Login singleton. The login button sets the account type to 0 before starting
 * the login. Back goes to the SNS login panel, but only while this popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_ZHLogin : PopupPanel
{
	[SerializeField]
	private InputField _id;
	[SerializeField]
	private InputField _password;

    public string Id
    {
        get
        {
            return _id.text.Trim();
        }
    }
    
    public string Password
    {
        get
        {
            return _password.text.Trim();
        }
    }

	public void OnClickLogin()
	{
		GameManager.Get().accountType = 0;
		Scene_Login.Get().Login(false);
	}

	public void OnClickSignUp()
	{
		Scene_Login.Get().ShowZHSignUp();
	}

	public void OnClickManageAccount()
	{
		Application.OpenURL (LocalizerUtility.Localized ("http://account.example/"));
	}

	public override bool OnBack ()
	{
		// Returning false when closed reports that this panel did not handle the back press.
		if (!isOpen) {
			return false;
		}

		// SNSログインへ戻る
		Scene_Login.Get().ShowSNSLogin();
		return true;
	}

	public void SetSavedAccount(string id, string password)
	{
		_id.text = id;
		_password.text = password;
	}
}
