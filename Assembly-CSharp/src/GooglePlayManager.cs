/*
 * Wraps Google Play Games sign-in behind one shared instance, obtained through Get(). Login stores
 * the caller's callback, then either authenticates directly or first obtains the Android
 * GET_ACCOUNTS permission, re-entering Login once it is granted. A successful sign-in does not
 * report back at once: LoginCallback starts a coroutine that polls for the account email, and the
 * stored callback fires with true only after the email arrives. Profile images are loaded by
 * coroutine and cached, and the getters return null while no user is authenticated. Initialize
 * must run before Login so the Play Games platform backs Social, which the casts to
 * PlayGamesLocalUser rely on.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayManager {

    private string _email;
	private Texture2D _profileImage;
	/// <summary>
	/// Held from Login until LoadEmail reports success or the permission request fails; a failed
	/// authentication invokes it with false but leaves it set.
	/// </summary>
	private Action<bool> _loginCallback = null;

    private static GooglePlayManager _singleton = new GooglePlayManager();
    public static GooglePlayManager Get() {
        return _singleton;
    }
		
	public string email {
        get { return _email; }
    }

    public bool logined { get; set; }

	public GooglePlayManager() {

	}

    public void Initialize() {
        logined = false;

        GooglePlayGames.PlayGamesPlatform.Activate();

        Utility.Log("GooglePlayManager initialized" );
    }

    public void Login(Action<bool> callback) {
        _loginCallback = callback;

        // With the permission granted, an already authenticated user goes straight to
        // LoginCallback(true) without a second Authenticate call.
        if (AndroidManager.IsPermitted(AndroidManager.AndroidPermission.GET_ACCOUNTS)) {
            if (!Social.localUser.authenticated) {
                Social.localUser.Authenticate(LoginCallback);
            } else {
                LoginCallback(true);
            }
        } else {
            if (AndroidManager.ShouldShowExplanation(AndroidManager.AndroidPermission.GET_ACCOUNTS)) {
                GameManager.Get().showAlert(LocalizerUtility.Localized("pm_permissionexplanation"), Panel_Alert.ButtonType.OKAY, PermissionExplanationCallback);
            } else {
                AndroidManager.RequestPermission(AndroidManager.AndroidPermission.GET_ACCOUNTS, OnRequestPermissionSuccess, OnRequestPermissionFailed);
            }
        }
    }

    /// <summary>
    /// The alert result is ignored, so the permission request follows whichever button closes the
    /// explanation.
    /// </summary>
    public void PermissionExplanationCallback(Panel_Alert alert, int result) {
        AndroidManager.RequestPermission(AndroidManager.AndroidPermission.GET_ACCOUNTS, OnRequestPermissionSuccess, OnRequestPermissionFailed);
    }

    /// <summary>
    /// Restarts Login with the stored callback, so the permission check now passes and
    /// authentication proceeds.
    /// </summary>
    public void OnRequestPermissionSuccess() {
        Login(_loginCallback);
    }

    /// <summary>
    /// The stored callback is dropped without being invoked; only the loading alert on the login
    /// scene is hidden.
    /// </summary>
    public void OnRequestPermissionFailed() {
        Scene_Login.Get().hideLoadingAlert();

        _loginCallback = null;
    }

    public void LoginCallback(bool result) {
        logined = result;

        if (logined) {
            // Success reporting is deferred to LoadEmail, which invokes the callback once the
            // email is known.
            GetUserEmail();
        } else {
            if (_loginCallback != null) {
                _loginCallback.Invoke(logined);
            } else {
                ExceptionHandler.Get().PostError("Google Play Services Login Callback is empty");
            }
        }

        Utility.Log("GooglePlayManager.LoginCallback() : " + logined );
    }

    /// <summary>
    /// Polls once per second until the Play Games user exposes a non-empty email; the loop has no
    /// limit and ends early only if the scene component running it stops its coroutines.
    /// </summary>
    IEnumerator LoadEmail() {
        while (Utility.IsNullOrEmpty(((GooglePlayGames.PlayGamesLocalUser)Social.localUser).Email)) {
            yield return new WaitForSeconds(1.0f);
        }

        _email = ((GooglePlayGames.PlayGamesLocalUser)Social.localUser).Email;

        // Cleared after one call so a later LoadEmail run without a new Login cannot fire the same
        // callback twice.
        if (_loginCallback != null) {
            _loginCallback.Invoke(true);

            _loginCallback = null;
        }
    }

    public void LogoutGPGS() {
        if (Social.localUser.authenticated) {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            logined = false;

            Utility.Log("GooglePlayManager Logout.");
        }
    }

    public void GetProfileImage(Action<Texture2D> profileCallback) {
        Utility.Log("GooglePlayManager GetProfileImage();");
		if (!Social.localUser.authenticated) {
			Utility.Log("GooglePlayManager GetProfileImage(); not authed");
			profileCallback (null);
			return;
		}

		// A cached image is returned immediately; a null result from an earlier load leaves the
		// cache empty, so the next call loads again.
		if (_profileImage != null) {
			profileCallback.Invoke (_profileImage);
		} else {
			GameManager.Get ().currentScene.StartCoroutine(LoadProfileImage(profileCallback));
		}
    }

    IEnumerator LoadProfileImage(Action<Texture2D> profileCallback) {
        Utility.Log("GooglePlayManager LoadProfileImage;");

		// Waits for the Play Games image loader to finish before reading image, which may still be
		// null afterwards.
		yield return GameManager.Get().currentScene.StartCoroutine(((GooglePlayGames.PlayGamesLocalUser)Social.localUser).LoadImage());
        Utility.Log("GooglePlayManager LoadProfileImage; load done");

        _profileImage = ((GooglePlayGames.PlayGamesLocalUser)Social.localUser).image;
        if (_profileImage == null) {
			Utility.Log("GooglePlayManager LoadProfileImage; no image");
		}

        profileCallback.Invoke(_profileImage);
    }

    public string GetName() {
        if (Social.localUser.authenticated) {
            return Social.localUser.userName;
        }

        return null;
    }

    public void ShowAchievements() {
        Social.ShowAchievementsUI();
    }

    public void SetAchievement(string id, bool value) {
        // true reports 100 percent progress and false reports 0; the outcome is only logged, not
        // returned to the caller.
        Social.ReportProgress(id, value ? 100 : 0, (success) => {
            Utility.Log(string.Format("GooglePlayManager.SetAchievement({0}, {1}) : {2}", id, value, success));
        });
    }

    public string GetID() {
        if (Social.localUser.authenticated) {
            return GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
        }

        return null;
    }

    /// <summary>
    /// Null while signed out; otherwise the token read from the Play Games local user.
    /// </summary>
    public string GetAccessToken() {
        if (Social.localUser.authenticated) {
            return ((GooglePlayGames.PlayGamesLocalUser)Social.localUser).accessToken;
        }

        return null;
    }    

    /// <summary>
    /// Does nothing if the user is no longer authenticated, in which case the stored callback is
    /// not invoked.
    /// </summary>
    private void GetUserEmail() {
        if (Social.localUser.authenticated) {
            GameManager.Get().currentScene.StartCoroutine(LoadEmail());
        }
    }
}
