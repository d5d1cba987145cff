// Stand-in for Unity's platform services: the Android bridge, Social, JsonUtility, WWW (fetches for real), Unity Ads, Profiler and GUI, the rest offline (sign-in and installed apps come from settings).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// No Java VM headless: calls return default values (a Java object comes back as a blank one); a call without a result
	// prints what it would ask of Android (an app to open, an ad to show).
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
		public void Call(string methodName, params object[] args) { Debug.Log("Android: " + methodName + "(" + string.Join(", ", args) + ")"); }
		// The device grants every permission; the apps installed on it are the list in ANDROID_INSTALLED_APPS (comma-separated IDs);
		// its ANDROID_ID is Unity's device identifier. A method asked for a string that returns an object fails, as through JNI.
		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getContentResolver" && typeof(T) == typeof(string)) throw new Exception("java.lang.NoSuchMethodError: getContentResolver()Ljava/lang/String;");
			if (methodName == "isPermitted") return (T)(object)true;
			if (methodName == "isAppInstalled") return (T)(object)(Array.IndexOf((Environment.GetEnvironmentVariable("ANDROID_INSTALLED_APPS") ?? "").Split(','), (string)args[0]) >= 0);
			return Blank<T>();
		}
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return methodName == "getString" && (string)args[1] == "android_id" ? (T)(object)SystemInfo.deviceUniqueIdentifier : Blank<T>(); }
		public T Get<T>(string fieldName) { return Blank<T>(); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return fieldName == "ANDROID_ID" ? (T)(object)"android_id" : Blank<T>(); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
	public class AndroidJavaProxy { public AndroidJavaProxy(string javaInterface) { } }

	public static class Social
	{
		// Game Center signs in the local user that GAMECENTER_USER_ID names, and refuses when none is named.
		sealed class LocalUser : ILocalUser
		{
			string _id;
			public bool authenticated { get { return _id != null; } }
			public void Authenticate(Action<bool> callback)
			{
				_id = Environment.GetEnvironmentVariable("GAMECENTER_USER_ID");
				if (_id == "") _id = null;
				callback?.Invoke(_id != null);
			}
			public string userName { get { return _id ?? ""; } }
			public string id { get { return _id ?? "0"; } }
			public Texture2D image { get { return null; } }
		}
		sealed class Local : ISocialPlatform
		{
			readonly ILocalUser _user = new LocalUser();
			public ILocalUser localUser { get { return _user; } }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
			public void ShowAchievementsUI() { }
		}
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
		public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type); }
		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
		public static string ToJson(object obj, bool prettyPrint) { return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None); }
	}

	// Fetches its URL for real, in the background (http, https, file); the coroutine that yields it waits until it is done.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> _fetch;
		public WWW(string url) { this.url = url; _fetch = Fetch(url); }
		static async Task<byte[]> Fetch(string url)
		{
			if (url.StartsWith("file://"))
				return await File.ReadAllBytesAsync(url.Substring(7));
			using (HttpResponseMessage response = await client.GetAsync(url))
			{
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync();
			}
		}
		public string url { get; private set; }
		public bool isDone { get { return _fetch.IsCompleted; } }
		public string error { get { return !isDone || _fetch.Status == TaskStatus.RanToCompletion ? null : _fetch.Exception?.InnerException.Message ?? "Request timeout"; } }
		public byte[] bytes { get { return _fetch.Status == TaskStatus.RanToCompletion ? _fetch.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	// Before Unity 5.5 the profiler was UnityEngine.Profiler, as the game calls it.
	public static class Profiler
	{
		public static int GetRuntimeMemorySize(Object o) { return 0; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}
	// An ad never fills.
	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return false; }
		public static void Show(string placementId, ShowOptions showOptions) { showOptions?.resultCallback?.Invoke(ShowResult.Failed); }
	}
}
