// Stand-in for Unity's animation and audio classes: they keep parameters, the state played and settings; nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}
	public sealed class AnimationEvent
	{
		public float floatParameter { get; set; }
		public string stringParameter { get; set; } = "";
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> _params = new Dictionary<string, object>();
		readonly HashSet<string> _triggers = new HashSet<string>();
		int _state;
		public float speed { get; set; } = 1f;
		public static int StringToHash(string name) { unchecked { int h = 0; foreach (char c in name) h = h * 31 + c; return h; } }
		public void SetTrigger(string name) { _triggers.Add(name); }
		public void ResetTrigger(string name) { _triggers.Remove(name); }
		public void SetBool(string name, bool value) { _params[name] = value; }
		public bool GetBool(string name) { return _params.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { _params[name] = value; }
		public float GetFloat(string name) { return _params.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void Play(string stateName) { _state = StringToHash(stateName); }
		/// <summary>
		/// Reports a length of 1 whatever state is playing; Unity gives the current state's real
		/// length.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = 1f }; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class ScriptableObject : Object { }

	public sealed class AnimationState
	{
		public string name { get; set; }
		public float speed { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public string playing { get; private set; }
		public bool Play() { isPlaying = clip != null; playing = clip?.name; return isPlaying; }
		public bool Play(string animation) { isPlaying = true; playing = animation; return true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Does nothing, while Unity rewinds every animation.
		/// </summary>
		public void Rewind() { }
		public AnimationState this[string name] { get { if (!_states.TryGetValue(name, out AnimationState s)) _states[name] = s = new AnimationState { name = name }; return s; } }
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called; in Unity it turns false once a non-looping
		/// clip reaches its end.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}
