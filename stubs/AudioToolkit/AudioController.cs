// Stand-in for ClockStone Audio Toolkit (AudioController, AudioObject, AudioItem, AudioSubItem, AudioCategory): categories, items and the playing music are kept; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float Volume = 1f;
}

public class AudioItem
{
	public enum LoopMode { DoNotLoop, LoopSubitem }

	public string Name;
	public LoopMode Loop;
	public AudioCategory category;
	public AudioSubItem[] subItems;
}

public class AudioSubItem
{
	public AudioClip Clip;
}

public class AudioObject : MonoBehaviour
{
	internal string id;
	internal bool loop;
	internal float startedAt, startTime;

	public string audioID { get { return id; } }
	/// <summary>
	/// Counted from Time.time, not from a playing clip as in Audio Toolkit, so a looping object
	/// never wraps. Started at Time.time 10 with startTime 2, it reads 5 at time 13.
	/// </summary>
	public float audioTime { get { return Time.time - startedAt + startTime; } }

	public void DestroyAudioObject() { Destroy(gameObject); }

	// A sound that does not loop is over after its first frame.
	void Update() { if (!loop) DestroyAudioObject(); }

	void OnDestroy() { AudioController.playing.Remove(this); }
}

public static class AudioController
{
	static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	internal static readonly List<AudioObject> playing = new List<AudioObject>();
	static AudioObject music;

	/// <summary>
	/// An ID with no registered item still gets an object here, while Audio Toolkit warns and
	/// returns null for an unknown audio ID.
	/// </summary>
	static AudioObject Start(string audioID, Transform parent, float startTime, bool loop)
	{
		var go = new GameObject("AudioObject " + audioID);
		if (parent != null) go.transform.SetParent(parent, false);
		AudioObject o = go.AddComponent<AudioObject>();
		AudioItem item = GetAudioItem(audioID);
		o.id = audioID;
		o.loop = loop || (item != null && item.Loop == AudioItem.LoopMode.LoopSubitem);
		o.startedAt = Time.time;
		o.startTime = startTime;
		playing.Add(o);
		return o;
	}

	public static AudioObject Play(string audioID) { return Start(audioID, null, 0f, false); }
	/// <summary>
	/// Volume and delay are ignored here, so sound starts at once, unlike Audio Toolkit, which
	/// applies both.
	/// </summary>
	public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f) { return Start(audioID, null, startTime, false); }
	public static AudioObject Play(string audioID, float volume, bool loop, float delay) { return Start(audioID, null, 0f, loop); }
	public static AudioObject Play(string audioID, Transform parentObj, float volume, float delay, float startTime) { return Start(audioID, parentObj, startTime, false); }
	public static AudioObject PlayMultiple(string audioID) { return Play(audioID); }

	public static AudioObject PlayMusic(string audioID) { return PlayMusic(audioID, 1f, 0f, 0f); }

	public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime)
	{
		StopMusic();
		music = Start(audioID, null, startTime, true);
		Object.DontDestroyOnLoad(music.gameObject);
		return music;
	}

	public static AudioObject GetCurrentMusic() { return music; }

	public static void StopMusic() { if (music != null) music.DestroyAudioObject(); music = null; }
	/// <summary>
	/// The fade is ignored and music stops at once, whereas Audio Toolkit fades it out over fadeOut
	/// seconds.
	/// </summary>
	public static void StopMusic(float fadeOut) { StopMusic(); }
	public static void StopBGM(string audioID) { StopMusic(); }

	public static void Stop(string audioID)
	{
		foreach (AudioObject o in playing.ToArray()) if (o.id == audioID) o.DestroyAudioObject();
	}

	public static void Stop(string audioID, float fadeOut) { Stop(audioID); }

	public static void StopAll()
	{
		foreach (AudioObject o in playing.ToArray()) o.DestroyAudioObject();
		music = null;
	}

	public static bool IsPlaying(string audioID) { return playing.Exists(o => o != null && o.id == audioID); }

	public static bool IsValidAudioID(string audioID) { return audioID != null && items.ContainsKey(audioID); }

	public static AudioItem GetAudioItem(string audioID)
	{
		AudioItem item;
		return audioID != null && items.TryGetValue(audioID, out item) ? item : null;
	}

	// A category the scene's controller would hold but that is not there is made blank.
	public static AudioCategory GetCategory(string name)
	{
		AudioCategory c;
		if (!categories.TryGetValue(name, out c)) categories.Add(name, c = new AudioCategory { Name = name });
		return c;
	}

	public static void SetCategoryVolume(string name, float volume) { GetCategory(name).Volume = volume; }

	public static AudioItem AddToCategory(AudioCategory category, AudioClip audioClip, string audioID)
	{
		var item = new AudioItem { Name = audioID, category = category, subItems = new[] { new AudioSubItem { Clip = audioClip } } };
		items[audioID] = item;
		return item;
	}
}
