// Stand-in for the Facebook SDK (Facebook.Unity): a login signs in the user that FACEBOOK_USER_ID names (e-mail FACEBOOK_USER_EMAIL, when set) and
// answers with an error when none is named; the Graph call "/me" answers that user's id and e-mail, any other an error.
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

	class UserResult : ILoginResult, IGraphResult
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public UserResult(string id, string email)
		{
			_values["id"] = id;
			if (!string.IsNullOrEmpty(email)) _values["email"] = email;
		}

		public string Error { get { return null; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get { return Newtonsoft.Json.JsonConvert.SerializeObject(_values); } }
		public IDictionary<string, object> ResultDictionary { get { return _values; } }
		public Texture2D Texture { get { return null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// The permissions are ignored in this stub, unlike the Facebook SDK, which asks the
			// user to grant the listed read permissions.
			string id = System.Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
			AccessToken.CurrentAccessToken = string.IsNullOrEmpty(id) ? null : new AccessToken { UserId = id };
			if (callback != null) callback(IsLoggedIn ? (ILoginResult)new UserResult(id, null) : new RefusedResult());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			if (callback == null) return;
			// The HTTP method is ignored here and only the exact query "/me" gets an answer,
			// unlike the Facebook SDK, which sends any Graph API path with the given method.
			if (IsLoggedIn && query == "/me") callback(new UserResult(AccessToken.CurrentAccessToken.UserId, System.Environment.GetEnvironmentVariable("FACEBOOK_USER_EMAIL")));
			else callback(new RefusedResult());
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
