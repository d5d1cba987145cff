/*
 * Plays sounds by name, often from animation events that carry a file name and a volume or fade
 * time. A name unknown to AudioController is first loaded from the SFX resources and registered in
 * the "Matching" category.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour 
{
	#region Fields
	AudioCategory _category;
	#endregion

	#region Public Methods
	public void Play_Volume(AnimationEvent animationEvent)
	{
		string fileName = animationEvent.stringParameter;
		float volume = animationEvent.floatParameter;
		PlayProcess(fileName, false, volume);
	}

	public void Play(string fileName)
	{
		PlayProcess(fileName);
	}

	public void PlayBGM(string fileName)
	{
		AudioController.PlayMusic(fileName);
		Scene_Game.Get().forcePlayMusic = fileName;
	}

	public void FadeOut(AnimationEvent animationEvent)
	{
		string fileName = animationEvent.stringParameter;
		float fadeTime = animationEvent.floatParameter;

		AudioController.Stop(fileName, fadeTime);
	}

	public void PlayLoop(string fileName)
	{
		PlayProcess(fileName, true);
	}

	public void StopLoop(string fileName)
	{
		AudioController.Stop(fileName);
	}
	#endregion
	
	#region Private Methods
	void PlayProcess(string fileName, bool loop = false, float volume = 1f)
	{
		if(AudioController.GetAudioItem(fileName) == null)
		{
			if(_category == null)
			{
				_category = AudioController.GetCategory("Matching");
			}
			
			var reference = Utility.LoadResource(string.Format("SFX/{0}", fileName), typeof(AudioClip), true) as AudioClip;
			// The loop mode is set only when the item is first registered, so a later PlayLoop on
			// a name already registered as non-looping keeps DoNotLoop.
			AudioController.AddToCategory(_category, reference, fileName).Loop = (loop == true) ? AudioItem.LoopMode.LoopSubitem : AudioItem.LoopMode.DoNotLoop;
		}
		
		AudioController.Play(fileName, volume);
	}
	#endregion
}
