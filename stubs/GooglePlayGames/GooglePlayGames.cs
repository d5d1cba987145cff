// Stand-in for the Google Play Games plug-in types the game names: signs in the local user that GPGS_USER_ID names (e-mail GPGS_USER_EMAIL), refuses when none is named; clients are empty.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		readonly PlayGamesLocalUser _user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return _user; } }

		public string GetUserId() { return _user.authenticated ? _user.id : null; }

		public void SignOut() { _user.SignOut(); }

		/// <summary>
		/// Never reports anything: the callback always gets false, unlike the plug-in, which sends
		/// the progress to Google Play Games and passes back whether that succeeded.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }

		/// <summary>
		/// Shows nothing here, while the plug-in opens the achievements screen.
		/// </summary>
		public void ShowAchievementsUI() { }
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		string _id;

		public bool authenticated { get { return _id != null; } }
		public string userName { get { return _id ?? ""; } }
		public string id { get { return _id ?? "0"; } }
		public string Email { get { return authenticated ? Environment.GetEnvironmentVariable("GPGS_USER_EMAIL") : null; } }
		public string accessToken { get { return null; } }
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			_id = Environment.GetEnvironmentVariable("GPGS_USER_ID");
			if (_id == "") _id = null;
			callback?.Invoke(_id != null);
		}

		public void SignOut() { _id = null; }

		public IEnumerator LoadImage() { yield break; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient { }

	public class PlayGamesClientConfiguration { }

	public class DummyClient : IPlayGamesClient { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public enum InitializationStatus { Success, VersionUpdateRequired, InternalError }

	public interface INearbyConnectionClient { }

	public class DummyNearbyConnectionClient : INearbyConnectionClient { }
}

namespace GooglePlayGames.Android
{
	public class AndroidClient { }
}

namespace GooglePlayGames.Native
{
	using GooglePlayGames.Android;
	using GooglePlayGames.BasicApi;
	using GooglePlayGames.BasicApi.Nearby;

	public class NativeClient : IPlayGamesClient
	{
		public NativeClient(PlayGamesClientConfiguration configuration, AndroidClient clientImpl) { }
	}

	public static class NativeNearbyConnectionClientFactory
	{
		public static void Create(Action<INearbyConnectionClient> callback) { callback(new DummyNearbyConnectionClient()); }
	}
}

namespace GooglePlayGames.Native.Cwrapper
{
	public static class NearbyConnectionsStatus
	{
		public enum InitializationStatus { VALID, ERROR_INTERNAL, ERROR_VERSION_UPDATE_REQUIRED }
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static void d(string msg) { }
		public static void w(string msg) { Debug.LogWarning(msg); }
	}
}
