/*
 * Shows a stage banner. The text sprite is set at once from the stage number, and then an asset
 * bundle load is requested. Its callback picks the body atlas and sprite from the current
 * terrain's data ID. The stage number is kept in a field so the callback can build the matching
 * sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_Defense2Stage : MonoBehaviour
{
	private Coroutine coroutine;

	[SerializeField]
	private GameObject _gameObject;

	[SerializeField]
	private UISprite _txt;

	[SerializeField]
	private UISprite _body;

	private int _stage;

	private List<string> assetNames = new List<string>();

	public void Awake()
	{
		assetNames.Clear();
		// Built once, so every ShowStage call requests this same lowercased bundle name.
		assetNames.Add(Global.GlobalUtility.GlobalAssetFullName("DF2_EP1").ToLower());
	}

	public void ShowStage(bool show, int stage = 0)
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		if (show)
		{
			_stage = stage;
			_gameObject.SetActive(true);
			// Sprite names are zero-based: stage 1 gives GodzillaStonehenge_0.
			_txt.spriteName = "GodzillaStonehenge_" + (stage - 1);
			AssetBundleManager.get().LoadAssets(this, null, OnDF2AssetLoaded, assetNames);
		}
		else
		{
			_gameObject.SetActive(false);
		}
	}

	public void OnDF2AssetLoaded(bool success)
	{
		if (!success)
		{
			_body.atlas = null;
			return;
		}
		if (StoryModeConstants.IsDF2EP1(Scene_Game.Get().terrain.dataID))
		{
			_body.atlas = DataManager.get().DF2_EP1;
			_body.spriteName = "GodzillaAtomarium_" + (_stage - 1);
		}
		else if (StoryModeConstants.IsDF2EP2(Scene_Game.Get().terrain.dataID))
		{
			_body.atlas = DataManager.get().DF2_EP2;
			_body.spriteName = "GodzillaColdSleep_" + (_stage - 1);
		}
		else if (StoryModeConstants.IsDF2EP3(Scene_Game.Get().terrain.dataID))
		{
			_body.atlas = DataManager.get().DF2_EP3;
			_body.spriteName = "GodzillaLight_" + (_stage - 1);
		}
		else if (StoryModeConstants.IsHeroesEp2(Scene_Game.Get().terrain.dataID))
		{
			_body.atlas = DataManager.get().HEROES_EP2;
			_body.spriteName = "GodzillaDarkness_" + (_stage - 1);
			_body.MakePixelPerfect();
		}
		else
		{
			// An unrecognised terrain clears the atlas, the same as a failed load.
			_body.atlas = null;
		}
	}
}
