/*
 * Terms-of-service gate: the agree button is enabled only when every term toggle is checked.
 * Accepting stores the acceptance in PlayerPrefs and resumes the login flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Terms : MonoBehaviour {
	[SerializeField]
	private Button _agreeButton;
	[SerializeField]
	private Text _agreeButtonText;
	[SerializeField]
	private Toggle[] _checks;
	[SerializeField]
	private Text[] _texts;

	/// <summary>
	/// Indexed by the idx that the term buttons pass in.
	/// </summary>
	private string[] _termUrls = new string[] {
		"http://terms.example/term1",
		"https://terms.example/term2",
		"https://terms.example/term3"
	};

	public void Show() {
		gameObject.SetActive(true);
		RefreshAgreeButton();
	}

	public void OnClickShowTerm(int idx) {
		Application.OpenURL(_termUrls[idx]);
	}

	public void OnTermsCheckChanged(int idx) {
		// Unchecked terms dim their label to grey.
		_texts[idx].color = _checks[idx].isOn ? Color.white : new Color(0.38f, 0.38f, 0.38f);
		RefreshAgreeButton();
	}

	/// <summary>
	/// With an empty toggle array the loop never runs, so agreeing stays enabled.
	/// </summary>
	private void RefreshAgreeButton() {
		bool agree = true;
		for(int i=0;i<_checks.Length;i++) {
			if(!_checks[i].isOn) {
				agree = false;
			}
		}
		_agreeButton.interactable = agree;
		_agreeButtonText.color = agree ? Color.white : new Color(0.5f, 0.5f, 0.5f);
	}

	/// <summary>
	/// Saves immediately so the acceptance persists even if the app exits. It then sets up the
	/// login type and checks network reachability.
	/// </summary>
	public void OnClickTermAgree() {
		PlayerPrefs.SetInt("Term_Accept", 1);
		PlayerPrefs.Save();
		Utility.SetActive(this, false);
		Scene_Login.Get().InitLoginType();
		Scene_Login.Get().CheckNetworkReachability(false);
	}
}
