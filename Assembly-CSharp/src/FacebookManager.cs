/*
 * Signs a user in through the Facebook SDK and settles on an email for them, falling back to the
 * user id plus a fixed suffix when the profile has no email. Login stores the caller's callback
 * and initializes the SDK if needed, and ContinueLogin then either requests read permissions or
 * goes straight to the "/me" query. Each SDK reply passes through HandleResult before the stored
 * callback gets true or false. _infoInit marks that the email is resolved, so a later Login while
 * still logged in skips the query. Profile image requests use their own one-shot callback, and one
 * shared instance is reached through Get.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections.Generic;

public class FacebookManager
{
    /// <summary>
    /// Appended to the user id to form an email when the profile has none.
    /// </summary>
    private const string TALVAVIO_ENDFIX = "@talvavio.example";

    private string _email;
    /// <summary>
    /// Set only once QueryUserEmailCallback has filled _email, which lets ContinueLogin answer true
    /// without another "/me" request.
    /// </summary>
    private bool _infoInit = false;
    /// <summary>
    /// Held for the whole login chain and never cleared, so each Login call replaces it.
    /// </summary>
    private Action<bool> _loginCallback;
    private Action<Texture2D> _profileCallback;

	public FacebookManager()
	{
	}

    private static FacebookManager _singleton = new FacebookManager();
    public static FacebookManager Get()
    {
        return _singleton;
    }

    public string email
    {
        get { return _email; }
    }

    public void Login(Action<bool> callback)
    {
        Utility.Log("FacebookManager::Login");

        _loginCallback = callback;

        if(FB.IsInitialized)
        {
            ContinueLogin();
        }
        else
        {
            Utility.Log("Initializing Facebook");
            // FB.Init calls ContinueLogin once the SDK is ready, so both branches end up on the
            // same path.
            FB.Init(ContinueLogin);
        }
    }

    private void ContinueLogin()
    {
        // When already logged in, the caller either gets success at once or waits for the email
        // query first.
        if(FB.IsLoggedIn)
        {
            if( _infoInit )
            {
                if(_loginCallback != null) _loginCallback(true);

                return;
            }

            QueryUserInfo();

            return;
        }

        Utility.Log("FacebookManager::ContinueLogin");

        List<string> permission = new List<string>();

        permission.Add("public_profile");
        permission.Add("email");
        permission.Add("user_friends");

        // FacebookLoginCallback carries on from here, and a failed or cancelled login ends there
        // with false.
        FB.LogInWithReadPermissions(permission, FacebookLoginCallback);
    }

    private void FacebookLoginCallback(IResult result)
    {
        if(HandleResult(result))
        {
            QueryUserInfo();

            return;
        }

        // Only a failed login posts this error, while a failed "/me" query below only logs.
        ExceptionHandler.Get().PostError("Facebook Login failed");

        if(_loginCallback != null) _loginCallback(false);
    }

    private void QueryUserInfo()
    {
        Utility.Log("Query user info");

        FB.API("/me", HttpMethod.GET, QueryUserEmailCallback);
    }

    private void QueryUserEmailCallback(IGraphResult result)
    {
        bool success = HandleResult(result);

        if(!success)
        {
            Utility.Log("Query Facebook User email failed");

            // On a failed query _infoInit stays false and the caller is told the login failed.
            if(_loginCallback != null) _loginCallback(false);

            return;
        }

        var profile = result.ResultDictionary;
        // If the key is missing, the fallback below overwrites whatever TryGetValue left in
        // _email.
        if(!Facebook.Unity.Utilities.TryGetValue<string>(profile, "email", out _email))
        {
            Utility.Log("facebook info request failed");

            //create email with id
            _email = GetID() + TALVAVIO_ENDFIX;

            Utility.Log("Facebook Email created from id: " + email);
        }
        else
        {
            Utility.Log("Facebook Email: " + email);
        }

        _infoInit = true;

        if(_loginCallback != null) _loginCallback(true);
    }

    public string GetID()
    {
        // Reads the id from the SDK's current access token, so it depends on a completed login.
        return Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
    }

    public string GetEmail()
    {
        return email;
    }

    public void GetProfileImage(Action<Texture2D> profileCallback)
    {
        // Only one request is tracked, so a second call before the reply replaces the first
        // callback.
        _profileCallback = profileCallback;

        Utility.Log("Query Facebook profile picture");

        // Asks the Graph API for a 128 by 128 square picture, which the SDK returns as
        // result.Texture.
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, GetProfileImageCallback);
    }

    private void GetProfileImageCallback(IGraphResult result)
    {
        bool success = false;

        // Each path hands the caller the texture or null, and the callback is then dropped.
        if(result != null)
        {
            success = HandleResult(result);

            if(success)
            {
                var texture = result.Texture;

                if(_profileCallback != null) _profileCallback(texture);
            }
            else if(_profileCallback != null)
            {
                _profileCallback(null);
            }
        }
        else if(_profileCallback != null)
        {
            _profileCallback(null);
        }

        _profileCallback = null;
    }

    /// <summary>
    /// Success needs a non-null result with no error, no cancellation and a non-empty raw body,
    /// checked in that order, so a cancelled result logs its raw text and returns false.
    /// </summary>
    private bool HandleResult(IResult result)
    {
        bool success = false;

        if(result == null)
        {
            Utility.LogError("result is null");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Utility.LogError(result.Error);
        }
        else if (result.Cancelled)
        {
            Utility.LogError(result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Utility.Log(result.RawResult);

            success = true;
        }
        else
        {
            Utility.LogError("Result Raw is empty for Facebook result");
        }

        return success;
    }
}
