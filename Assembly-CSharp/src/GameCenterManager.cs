/*
 * Wraps Unity's Social API for the local Game Center user, covering sign-in, profile picture,
 * achievements, name, id and an email built from the id. Login authenticates only when needed and
 * sends both cases through LoginCallback, which records the outcome in logined and clears the
 * one-shot callback. The profile image and the built email are cached after the first successful
 * lookup and reused after that. Most getters check Social.localUser.authenticated and return null
 * or an empty string when the user is not signed in. One shared instance is reached through Get.
 */
using UnityEngine;
using System;
using System.Text;

using UnityEngine.SocialPlatforms;

public class GameCenterManager
{
    /// <summary>
    /// Appended to the local user id by GetUserEmail.
    /// </summary>
    private const string TEMP_EMAIL_POSTFIX = "@talvavio.example";

    private string _tempEmail;
    /// <summary>
    /// Stays null until a usable picture is found, so each call tries again until then.
    /// </summary>
    private Texture2D _profileImage;
    private Action<bool> _loginCallback;

    public GameCenterManager()
    {
    }

    private static GameCenterManager _singleton = new GameCenterManager();
    public static GameCenterManager Get()
    {
        return _singleton;
    }

    public bool logined
    {
        get; set;
    }

    public void Initialize()
    {
    }

    public void Login(Action<bool> callback)
    {
        _loginCallback = callback;

        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(LoginCallback);
        }
        else
        {
            // An already signed-in user is reported through the same path, synchronously.
            LoginCallback(true);
        }
    }

    private void LoginCallback(bool result)
    {
        logined = result;

        if(_loginCallback != null)
        {
            _loginCallback(logined);
        }

        // Cleared so that a later authentication cannot call a stale callback.
        _loginCallback = null;

        Utility.Log("Login Result : " + logined);
    }

    public void GetProfileImage(Action<Texture2D> profileCallback)
    {
		Utility.Log("Query GameCenter profile picture");

        if(Social.localUser.authenticated)
        {
            if(_profileImage == null)
            {
                _profileImage = Social.localUser.image;

                // Images narrower than 128 pixels are rejected and kept as null, so the next call
                // reads localUser.image again.
                if(_profileImage == null || _profileImage.width < 128)
                {
                    Utility.LogError("Unable to obtain profile image - img : " + (_profileImage == null ? 0 : _profileImage.width) + " : returning null");

                    _profileImage = null;
                }
            }
        }
        else
        {
            Utility.Log("GameCenter user is not authenticated");

            // Returns here without touching the cached image.
            profileCallback(null);
            return;
        }

        profileCallback(_profileImage);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public string GetName()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        return null;
    }

    public void SetAchievement(string id, bool value)
    {
        string _id = id;
        bool _value = value;

        // The bool becomes 100 or 0 percent progress, and the outcome is only logged.
        Social.ReportProgress(_id, _value ? 100 : 0, delegate(bool success)
        {
            Utility.Log(string.Format("Achievement reported : {0} {1} {2}", _id, _value, success));
        });
    }

    public string GetID()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.id;
        }
        return null;
    }

    // Get user email - will return with id if temp email is not set
    public string GetUserEmail()
    {
        if (Social.localUser.authenticated)
        {
            // Built once and then reused: an id of 123 gives 123 followed by the suffix.
            if(!Utility.IsNullOrEmpty(_tempEmail)) return _tempEmail;

            StringBuilder str = new StringBuilder();
            str.Append(Social.localUser.id);
            str.Append(TEMP_EMAIL_POSTFIX);

            _tempEmail = str.ToString();
            
            return _tempEmail;
        }

        // Returns an empty string rather than null when not signed in, unlike GetID and GetName.
        return String.Empty;
    }
}
