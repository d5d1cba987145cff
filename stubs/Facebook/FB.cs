// Stand-in for the Facebook SDK (Facebook.Unity): initializes, but nobody is logged in; a login or a Graph call answers with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IGraphResult : IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
		Texture2D Texture { get; }
	}

	class RefusedResult : ILoginResult, IGraphResult
	{
		public string Error { get { return "Facebook is not available"; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get { return null; } }
		public IDictionary<string, object> ResultDictionary { get { return null; } }
		public Texture2D Texture { get { return null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }
		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null) callback(new RefusedResult());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			if (callback != null) callback(new RefusedResult());
		}
	}

	public static class Utilities
	{
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object v;
			if (dictionary != null && dictionary.TryGetValue(key, out v) && v is T)
			{
				value = (T)v;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
