// Stand-in for the Google Play Games plug-in types the game names: nobody is signed in; clients are empty.
using System;
using System.Collections;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() { return Instance; }

		public string GetUserId() { return null; }

		public void SignOut() { }
	}

	public class PlayGamesLocalUser
	{
		public string Email { get { return null; } }
		public string accessToken { get { return null; } }
		public Texture2D image { get { return null; } }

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
