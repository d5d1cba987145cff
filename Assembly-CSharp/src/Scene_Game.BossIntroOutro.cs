using UnityEngine;

public partial class Scene_Game : Scene_Base
{
	/// <summary>
	/// Any background already playing is torn down first, so at most one background prefab exists
	/// at a time.
	/// </summary>
	public void PlayBackground(int id)
	{
		if (_playingBackgroundPrefab != null)
		{
			EndBackground();
		}
		ResourceAnimation resourceAnimation = ResourceManager.Get().GetAnimationById(id);
		if (resourceAnimation == null)
		{
			return;
		}
		if (resourceAnimation.prefabName == null)
		{
			return;
		}
		playingBackground = resourceAnimation;
		Animator prefab = Resources.Load<Animator>(Module1.pr<string>(3809628835u) + resourceAnimation.prefabName);
		// The instance is parented to worldCanvas before placement so the localPosition set below
		// is in canvas space.
		_playingBackgroundPrefab = UnityEngine.Object.Instantiate<Animator>(prefab);
		_playingBackgroundPrefab.transform.SetParent(worldCanvas.transform);
		// If the spawn object is missing, the background stays instantiated at its default
		// position and HandleShowAnimation and refresh are skipped.
		GameObject spawnObject = terrain.GetMapObjectByName(resourceAnimation.spawnPos);
		if (spawnObject == null)
		{
			return;
		}
		Vector3 spawnPosition = spawnObject.transform.localPosition;
		// Z comes from the spawn point's y through Utility.GetZPos, so depth follows vertical map
		// position; the fixed -16 y shift is applied before the per-animation offsets. Example:
		// spawn (100, 50), offsets (10, 0, 0) gives (110, 34, GetZPos(50)).
		_playingBackgroundPrefab.transform.localPosition = new Vector3(spawnPosition.x, spawnPosition.y, Utility.GetZPos(spawnPosition.y)) + new Vector3(0f, -16f) + new Vector3((float)resourceAnimation.offsetX, (float)resourceAnimation.offsetY, (float)resourceAnimation.offsetZ);
		room.modeManager.HandleShowAnimation(resourceAnimation);
		refresh();
	}

	/// <summary>
	/// Does nothing unless both the prefab and its animation record are set, so a half-started
	/// background is not cleared here.
	/// </summary>
	public void EndBackground()
	{
		if (_playingBackgroundPrefab == null)
		{
			return;
		}
		if (playingBackground == null)
		{
			return;
		}
		UnityEngine.Object.Destroy(_playingBackgroundPrefab.gameObject);
		playingBackground = null;
		_playingBackgroundPrefab = null;
		refresh();
	}

	/// <summary>
	/// Clears the effect flag even when no animation prefab is playing, so the flag can be reset
	/// without an active cutscene.
	/// </summary>
	public void EndAnimation()
	{
		_isDuringEffect = false;
		if (_playingAnimPrefab == null)
		{
			return;
		}
		if (playingAnimation != null)
		{
			// The server is told which animation ended so it can fire its custom event; this only
			// happens when the animation record is known.
			lesiam.Packet.Type type = lesiam.Packet.Type.REQ_FIRE_CUSTOM_EVENT;
			lesiam.FireCustomEvent val = new lesiam.FireCustomEvent();
			val.eventType = lesiam.FireCustomEvent.ReqFireCustomEventType.ANIMATION_END;
			val.eventIndex.Add(playingAnimation.id);
			ClientManager.SendPacket(type, val);
			if (playingAnimation.setBlackAtEnd)
			{
				BlackOut();
			}
			else
			{
				Utility.SetActive(black, false);
			}
			if (_playingAnimPrefab != null)
			{
				UnityEngine.Object.Destroy(_playingAnimPrefab.gameObject);
			}
			// Camera zoom is restored to 200 after cutscenes that may change it.
			followCamera.GetComponent<Camera>().orthographicSize = 200f;
			ShowPlayers();
			Utility.SetActive(npcDialog, false);
			if (playingAnimation.playMusicAfterEnd != null)
			{
				forcePlayMusic = playingAnimation.playMusicAfterEnd;
			}
			else
			{
				forcePlayMusic = null;
			}
		}
		else
		{
			// With a prefab but no animation record, the screen is blacked out and any forced
			// music is cleared.
			BlackOut();
			forcePlayMusic = null;
		}
		playingAnimation = null;
		_playingAnimPrefab = null;
		refresh();
	}

	/// <summary>
	/// Stops any running intro and destroys leftover intro objects so repeated calls never stack
	/// two intros.
	/// </summary>
	public void StartDefense2BossIntro()
	{
		if (defense2Intro != null)
		{
			StopCoroutine(defense2Intro);
		}
		if (IntroAnim != null)
		{
			NGUITools.Destroy(IntroAnim.gameObject);
		}
		if (IntroAnim2 != null)
		{
			NGUITools.Destroy(IntroAnim2.gameObject);
		}
		_defense2EffectStartTime = UnityEngine.Time.fixedTime;
		_stageInited = false;
		int dataID = terrain.dataID;
		ResourceMap map = ResourceManager.Get().getMapByID(dataID);
		// The intro flag is only raised when the map defines a positive intro time.
		if (map != null && map.introEffectTime > 0f)
		{
			_isDuringDefense2Intro = true;
		}
		// The EP1 stage 4 map skips the dedicated intros and always falls through to the generic
		// map-driven animation below.
		if (!StoryModeConstants.IsDF2EP1Stage4(dataID))
		{
#if LEFT_OUT_TRANSPLANT
			if (StoryModeConstants.IsDF2EP2Stage5(dataID))
			{
				defense2Intro = StartCoroutine(Defesne2Ep2BossIntro());
				return;
			}
			if (StoryModeConstants.IsDF2EP3Stage1(dataID))
			{
				defense2Intro = StartCoroutine(Defense2Ep3Stage1Intro());
				return;
			}
#endif
			if (StoryModeConstants.IsDF2EP3Stage2(dataID))
			{
				defense2Intro = StartCoroutine(Defense2Ep3Stage2Intro());
				return;
			}
			if (StoryModeConstants.IsDF2EP3Stage3(dataID))
			{
				defense2Intro = StartCoroutine(Defense2Ep3Stage3Intro());
				return;
			}
			if (StoryModeConstants.IsDF2EP3Stage4(dataID))
			{
				defense2Intro = StartCoroutine(Defense2Ep3Stage4Intro());
				return;
			}
			if (StoryModeConstants.IsHeroesEP1Stage3(dataID))
			{
				defense2Intro = StartCoroutine(HeroesEp1Intro());
				return;
			}
		}
		// Maps without a dedicated intro use the map's configured intro animation, if there is
		// one.
		if (map == null)
		{
			return;
		}
		ResourceAnimation animation = ResourceManager.Get().GetAnimationById(map.introEffectID);
		if (animation == null)
		{
			return;
		}
		defense2Intro = StartCoroutine(StartResourceAnimation(true, animation, map.introEffectTime));
	}

	/// <summary>
	/// Unlike the intro, every listed story stage, EP1 stage 4 included, gets its own outro
	/// coroutine.
	/// </summary>
	public void StartDefense2BossOutro()
	{
		if (defense2Outro != null)
		{
			StopCoroutine(defense2Outro);
		}
		if (OutroAnim != null)
		{
			NGUITools.Destroy(OutroAnim.gameObject);
		}
		_defense2EffectStartTime = UnityEngine.Time.fixedTime;
		int dataID = terrain.dataID;
		ResourceMap map = ResourceManager.Get().getMapByID(dataID);
		if (map != null && map.outroEffectTime > 0f)
		{
			_isDuringDefense2Outro = true;
		}
		if (StoryModeConstants.IsDF2EP1Stage4(dataID))
		{
			defense2Outro = StartCoroutine(Defense2BossEp1Outro());
			return;
		}
#if LEFT_OUT_TRANSPLANT
		if (StoryModeConstants.IsDF2EP2Stage5(dataID))
		{
			defense2Outro = StartCoroutine(Defense2BossEp2Outro());
			return;
		}
#endif
		if (StoryModeConstants.IsDF2EP3Stage0(dataID))
		{
			defense2Outro = StartCoroutine(Defense2Ep3Stage0Outro());
			return;
		}
		if (StoryModeConstants.IsDF2EP3Stage1(dataID))
		{
			defense2Outro = StartCoroutine(Defense2Ep3Stage1Outro());
			return;
		}
		if (StoryModeConstants.IsDF2EP3Stage2(dataID))
		{
			defense2Outro = StartCoroutine(Defense2Ep3Stage2Outro());
			return;
		}
		if (StoryModeConstants.IsDF2EP3Stage3(dataID))
		{
			defense2Outro = StartCoroutine(Defense2Ep3Stage3Outro());
			return;
		}
		if (StoryModeConstants.IsDF2EP3Stage4(dataID))
		{
			defense2Outro = StartCoroutine(Defense2Ep3Stage4Outro());
			return;
		}
		if (StoryModeConstants.IsHeroesEP1Stage3(dataID))
		{
			defense2Outro = StartCoroutine(HeroesEp1Outro());
			return;
		}
		if (map == null)
		{
			return;
		}
		ResourceAnimation animation = ResourceManager.Get().GetAnimationById(map.outroEffectID);
		if (animation == null)
		{
			return;
		}
		defense2Outro = StartCoroutine(StartResourceAnimation(false, animation, map.outroEffectTime));
	}

	/// <summary>
	/// Hides the in-game, common and chat panels and fixes the camera at cameraPos for the duration
	/// of an effect.
	/// </summary>
	public void SetEffectStart(Vector3 cameraPos, bool fogSet = true)
	{
		_isDuringEffect = true;
		UpdateUnitLayouts(false, false);
		fog.SetActive(fogSet);
		terrain.followCamera.SetFix(true, cameraPos);
		Utility.SetActive(inGamePanel, false);
		Utility.SetActive(commonPanel, false);
		Utility.SetActive(chattingManager, false);
		refresh();
	}

	private void SetEffectEnd()
	{
		Utility.SetActive(npcDialog, false);
		Utility.SetActive(rpgPanel, false);
		ShakeCamera.Get().StopShaking();
		// Observer mode returns the camera to its watched target; outside credits the follow
		// target is cleared.
		if (ObserverMode)
		{
			SetCameraToTarget();
		}
		else if (!duringCredits)
		{
			followCamera.SetTarget(null);
		}
		// Forces a camera update now so the view is corrected before the panels reappear.
		followCamera.LateUpdate();
		fog.SetActive(false);
		// Chat is restored only when not in BJ mode level 1.
		if (!GameManager.Get().BJModeLevel1)
		{
			Utility.SetActive(chattingManager, true);
		}
		Utility.SetActive(inGamePanel, true);
		Utility.SetActive(commonPanel, true);
		_isDuringEffect = false;
		refresh();
		StartCoroutine(ResetPlayersLabel(false));
	}

	/// <summary>
	/// Sets the boss banner art per story stage; stages not listed keep the current banner.
	/// </summary>
	private void StartBossBattle()
	{
		if (StoryModeConstants.IsDF2EP1Stage4(terrain.dataID))
		{
			df2endingText.atlas = DataManager.get().DF2_EP1;
			df2endingText.spriteName = Module1.pr<string>(948104165u);
			df2endingText.MakePixelPerfect();
		}
		else if (StoryModeConstants.IsDF2EP2Stage5(terrain.dataID))
		{
			df2endingText.atlas = DataManager.get().DF2_EP2;
			df2endingText.spriteName = Module1.ps<string>(3745498916u);
			// Only this stage also hides the circle mask renderer.
			circleMask.GetComponent<MeshRenderer>().enabled = false;
			df2endingText.MakePixelPerfect();
		}
		else if (StoryModeConstants.IsDF2EP3Stage4(terrain.dataID))
		{
			df2endingText.atlas = DataManager.get().DF2_EP3;
			df2endingText.spriteName = Module1.ps<string>(1278227954u);
			df2endingText.MakePixelPerfect();
		}
		else if (StoryModeConstants.IsHeroesEP1Stage3(terrain.dataID))
		{
			df2endingText.atlas = DataManager.get().DF2_EP1;
			df2endingText.spriteName = Module1.po<string>(48227698u);
			df2endingText.MakePixelPerfect();
		}
		else if (StoryModeConstants.IsHeroesEP2Stage5(terrain.dataID))
		{
			df2endingText.atlas = DataManager.get().DF2_EP2;
			df2endingText.spriteName = Module1.po<string>(1102638232u);
			df2endingText.MakePixelPerfect();
		}
	}

	private void ShowPlayersEmoticon(string emoticonName, int roopTime = 3)
	{
		for (int i = 0; i < worldCanvas.transform.childCount; i++)
		{
			MovableUnit component = worldCanvas.transform.GetChild(i).GetComponent<MovableUnit>();
			if (component == null)
			{
				continue;
			}
			// Only living human-tagged units get the emoticon.
			if (!Constants.EnemyTag.IsHuman(component.unitInfo.tag))
			{
				continue;
			}
			if (component.Contains(UnitState.UNIT_STATE_DEAD, true))
			{
				continue;
			}
			component.Emoticon(emoticonName, roopTime);
		}
	}

	public void HidePlayers()
	{
		for (int i = 0; i < worldCanvas.transform.childCount; i++)
		{
			PlayerUnit playerUnit = worldCanvas.transform.GetChild(i).GetComponent<PlayerUnit>();
			if (playerUnit == null)
			{
				continue;
			}
			if (!Constants.EnemyTag.IsHuman(playerUnit.unitInfo.tag))
			{
				continue;
			}
			// Human player units are made transparent; the local player's unit is additionally
			// deactivated.
			playerUnit.SetTransparent(true, true);
			if (playerUnit is MyPlayerUnit)
			{
				MyPlayerUnit myPlayerUnit = playerUnit as MyPlayerUnit;
				Utility.SetActive(myPlayerUnit, false);
			}
		}
	}
}
