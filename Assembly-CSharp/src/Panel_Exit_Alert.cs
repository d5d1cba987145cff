/*
 * An exit alert that shows the ad texture from GameManager and only the cancel button. Tapping the
 * image opens the login result's exit ad link, with "%ID%" replaced by the advertising ID. The
 * logout and exit buttons report 1 and 2 through the callback without hiding the panel.
 */
using UnityEngine;
using lesiam;

public class Panel_Exit_Alert : Panel_Alert {
	[SerializeField]
	UITexture texture;

	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null ) {
		// Custom button labels are dropped because these buttons are hidden right after.
		base.initialize (message, buttonType, callback, null, null);
		texture.mainTexture = GameManager.Get().adExitTexture;
		
		Utility.SetActive (okayButton, false);
		Utility.SetActive (confirmButton, false);
		Utility.SetActive (cancelButton, true);
	}


	public void onClickImage()
	{
		LoginResult result = GameManager.Get ().loginResult;
		if (!string.IsNullOrEmpty (result.exitADLink)) {
			var id = AndroidManager.getAdvertisingID();
			var link = result.exitADLink.Replace("%ID%", id);
			Application.OpenURL(link);
		}
	}
	
	public void onClickLogout()
	{		
		if( callback != null ) {
			callback( this, 1 );
		}
	}
	
	public void onClickExit()
	{
		if( callback != null ) {
			callback( this, 2 );
		}
	}
}
