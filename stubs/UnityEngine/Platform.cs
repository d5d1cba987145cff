// Stand-in for Unity's platform services: the Android bridge, Social, JsonUtility, WWW, Unity Ads, Profiler and GUI, all offline (sign-in and installed apps come from settings).
using System;
using System.Net;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// No Java VM headless: calls do nothing and return default values (a Java object comes back as a blank one).
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
		public void Call(string methodName, params object[] args) { }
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

	// No network headless: every request finishes at once with an error.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot resolve destination host"; } }
		public byte[] bytes { get { return new byte[0]; } }
		public string text { get { return ""; } }
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public override bool keepWaiting { get { return false; } }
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
