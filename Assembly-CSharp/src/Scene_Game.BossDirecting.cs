using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;


using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 게임 씬 클래스
/// </summary>
public partial class Scene_Game : Scene_Base
{
	/// <summary>
	/// Sends a move for the local player unit and parks every non-human unit at (1000, 1000), out
	/// of view.
	/// </summary>
	void HidePlayersOld()
	{
		foreach (Transform child in worldCanvas.transform)
		{
			MovableUnit pm = child.GetComponent<MovableUnit>();
			if (pm != null)
			{
				if (pm is MyPlayerUnit)
				{
					MyPlayerUnit mu = (MyPlayerUnit) pm;
					mu.SendMove();
				}
				
				if (Constants.EnemyTag.IsHuman(pm.unitInfo))
					continue;

				pm.gamePosition = new Vector2(1000, 1000);
			}
		}
	}

	//! @fn void ShowPlayers()
	//! @brief 연출에 사용됬던 플레이어들을 보이게 한다
	public void ShowPlayers()
	{
		// Shows the local player again and makes every non-human player unit opaque. Human-tagged
		// units are left as they are.
		foreach (Transform child in worldCanvas.transform)
		{
			PlayerUnit pm = child.GetComponent<PlayerUnit>();
			if (pm != null)
			{
				if (pm is MyPlayerUnit)
				{
					MyPlayerUnit mu = (MyPlayerUnit) pm;
					Utility.SetActive(mu, true);
				}
				
				if (Constants.EnemyTag.IsHuman(pm.unitInfo))
					continue;
				
				pm.SetTransparent(false, true);
			}
		}
	}

#region 보스연출 코루틴
	/// <summary>
	/// Runs the cleanup at the end of the boss intro. It is guarded by _isDuringDefense2Intro, so a
	/// second call does nothing. If the stage staging was never built, this builds it for the
	/// matching stage, restores controls and camera, and starts the boss battle.
	/// </summary>
	private void OnDefense2IntroEnd(bool stopCoroutine = false)
	{
		if (this._isDuringDefense2Intro == false)
			return;

		// Stops the coroutine only when asked, so a skip can cut the intro short. A normal finish
		// leaves the coroutine to end on its own.
		if (this.defense2Intro != null && stopCoroutine)
		{
			StopCoroutine(this.defense2Intro);
		}
		
		// Builds the staging only once per stage. The intro coroutine may already have done it,
		// for example DF2EP2DirectingInit sets _stageInited.
		if (this._stageInited == false)
		{
			int dataID = terrain.dataID;

			if (StoryModeConstants.IsDF2EP2Stage5(dataID))
			{
				DF2EP2DirectingInit();

				setEP2BossMode("DF2EP3Stage1BossHammer");
				setEP2BossMode("DF2EP3Stage1BossSword");
			}
			else if (StoryModeConstants.IsDF2EP3Stage1(dataID))
			{
				InitEP3Stage1Directing();
			}
			else if (StoryModeConstants.IsDF2EP3Stage2(dataID))
			{
				InitEP3Stage2Directing();
			}
			else if (StoryModeConstants.IsDF2EP3Stage3(dataID))
			{
				InitEP3Stage3Directing();
			}
			else if (StoryModeConstants.IsDF2EP3Stage4(dataID))
			{
				// 보스 매쉬가 생긴 다음 item 설치하기
				InitEP3Stage4Directing();
				Utility.SetActive(this.Stage4Bg, true);
			}
		}

		if (null != IntroAnim)
			NGUITools.Destroy(IntroAnim.gameObject);

		if (null != IntroAnim2)
			NGUITools.Destroy(IntroAnim2.gameObject);

		if (null != this.blackMask)
			NGUITools.Destroy(this.blackMask.gameObject);

		//카메라 스피드 기본으로
		followCamera.GetComponent<Camera> ().orthographicSize = 200;

		SetEffectEnd();

		//컨트롤러 활성
		SetController(true);
		SetSkillBtn(true);
		// 보스 전투시작
		StartBossBattle();
		
		ShowPlayers();

		// Clears the flag last, so the guard at the top rejects any re-entry until the cleanup is
		// done.
		this._isDuringDefense2Intro = false;
	}

	/// <summary>
	/// Runs the cleanup at the end of the boss outro. It is guarded by _isDuringDefense2Outro,
	/// tears down the staging for both episodes, and shows the players again.
	/// </summary>
	private void OnDefense2OutroEnd(bool stopCoroutine = false)
	{
		if (this._isDuringDefense2Outro == false)
			return;

		if (this.defense2Outro != null && stopCoroutine)
		{
			StopCoroutine(this.defense2Outro);
		}
		
		if (null != playingAnimation && playingAnimation.setBlackAtEnd)
		{
			BlackOut ();
		}

		if (null != OutroAnim)
			NGUITools.Destroy(OutroAnim.gameObject);

		DF2EP2DirectingClear();
		DF2EP3DirectingClear();

		SetEffectEnd();// 연출이 제대로 끝지 않은 상황을 대비해서 강제로 룸에서 null체크 후 스킵 진행

		_duringCameraMoveEffect = false;

		Utility.SetActive(this.defense2_ending, false);

		ShowPlayers();

		// Clears the flag last, so the guard stays in effect while the cleanup runs.
		this._isDuringDefense2Outro = false;
	}

	/// <summary>
	/// Instantiates the elevator background and foreground, the glass, dust and shake particles,
	/// the intro animator, a hidden black mask and the warning markers for episode 2 stage 6. The
	/// coroutines that follow rely on these fields being set.
	/// </summary>
	private void DF2EP2DirectingInit()
	{
		GameObject elevatorBgObj = Resources.Load("Dungeon/WorldCanvas", typeof(GameObject)) as GameObject;
		GameObject intro4 = Resources.Load("Dungeon/Defense2/DungeonIntro_ep2Stage6_2", typeof(GameObject)) as GameObject;
		GameObject intro = Resources.Load("Dungeon/Defense2/DungeonIntro_ep2Stage6_0", typeof(GameObject)) as GameObject;
		GameObject intro2 = Resources.Load("Dungeon/Effects/PopParticles2", typeof(GameObject)) as GameObject;
		GameObject intro3 = Resources.Load("Dungeon/Effects/ParallelShake2", typeof(GameObject)) as GameObject;
		GameObject intro5 = Resources.Load("Dungeon/Defense2/DungeonIntro_ep2Stage6_3", typeof(GameObject)) as GameObject;
		
		elevatorBg = NGUITools.AddChild(worldCanvas.gameObject, elevatorBgObj).GetComponent<Animator>();
		elevatorBg.transform.localPosition = new Vector3(400, 512);
		
		elevatorFg = NGUITools.AddChild(worldCanvas.gameObject, intro4).GetComponent<Animator>();
		elevatorFg.transform.localPosition = new Vector3(400, 402);
		
		particleGlass = NGUITools.AddChild(worldCanvas.gameObject, intro).GetComponent<ParticleSystem>();
		particleGlass.transform.localPosition = new Vector3(400, 512);
		particleGlass.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,-180));
		
		particleDust = NGUITools.AddChild(worldCanvas.gameObject, intro2).GetComponent<ParticleSystem>();
		particleDust.transform.localPosition = new Vector3(400, 400);
		particleDust.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,-180));
		
		particleShake = NGUITools.AddChild(worldCanvas.gameObject, intro3).GetComponent<ParticleSystem>();
		particleShake.transform.localPosition = new Vector3(400, 400);
		particleShake.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,-180));
		
		IntroAnim = NGUITools.AddChild(worldCanvas.gameObject, intro5).GetComponent<Animator>();
		IntroAnim.transform.localPosition = new Vector3(400, 382);
		
		blackMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		blackMask.sprite2D = Utility.LoadResource("UI/Common/DummyOneWhitePixel", typeof(Sprite), true) as Sprite;
		blackMask.SetDimensions(1680, 800);
		blackMask.alpha = 0.9f;
		blackMask.depth = 100;
		
		Utility.SetActive(blackMask, false);
		
		// Sets up a 7 by 7 grid of warning markers starting at (304, 432).
		InitWarnings(new Vector2(304, 432), 7, 7);

		GameObject warningpooler = Resources.Load("Prefabs/Dungeon/Defense2/WarningPooler", typeof(GameObject)) as GameObject;
		NGUITools.AddChild(worldCanvas.gameObject, warningpooler).GetComponent<SpawnPool>();

		_stageInited = true;
	}

	/// <summary>
	/// Destroys every object DF2EP2DirectingInit may have created. Each one is null-checked, so
	/// this can be called when only some of them exist. It also removes the "DungeonEnemy" pool if
	/// that pool is present.
	/// </summary>
	public void DF2EP2DirectingClear()
	{
		if (this.elevatorBg != null)
			NGUITools.Destroy(elevatorBg.gameObject);
		if (this.elevatorFg != null)
			NGUITools.Destroy(elevatorFg.gameObject);
		if (this.particleDust != null)
			NGUITools.Destroy(particleDust.gameObject);
		if (this.particleGlass != null)
			NGUITools.Destroy(particleGlass.gameObject);
		if (this.particleShake != null)
			NGUITools.Destroy(particleShake.gameObject);
		if (this.EP2_OutroObject != null)
			NGUITools.Destroy(EP2_OutroObject.gameObject);
		if (this.IntroAnim != null)
			NGUITools.Destroy(IntroAnim.gameObject);
		if (this.IntroAnim2 != null)
			NGUITools.Destroy(IntroAnim2.gameObject);
		if (this.OutroAnim != null)
			NGUITools.Destroy(OutroAnim.gameObject);
		if (this.whiteMask != null)
			NGUITools.Destroy(whiteMask.gameObject);
		if (this.redMask != null)
			NGUITools.Destroy(redMask.gameObject);
		if (this.blackMask != null)
			NGUITools.Destroy(blackMask.gameObject);

		DestroyWarning();
		
		if (PathologicalGames.PoolManager.Pools.ContainsKey("DungeonEnemy"))
		{
			PathologicalGames.PoolManager.Pools.Destroy("DungeonEnemy");
		}
	}
	
	/// <summary>
	/// Restores controls, hides the boss HP bars and clears the staging for every episode 3 stage,
	/// whichever stage is being played. It indexes defense2BossHP2 at 0 and 1, so that array must
	/// hold at least two entries.
	/// </summary>
	public void DF2EP3DirectingClear()
	{
		//컨트롤러 활성
		SetController(true);
		SetSkillBtn(true);
		
		Utility.SetActive(this.defense2BossHP, false);
		Utility.SetActive(this.defense2BossHP2[0], false);
		Utility.SetActive(this.defense2BossHP2[1], false);

		if (null != IntroAnim)
			NGUITools.Destroy(IntroAnim.gameObject);

		if (null != IntroAnim2)
			NGUITools.Destroy(IntroAnim2.gameObject);

		if (null != OutroAnim)
			NGUITools.Destroy(OutroAnim.gameObject);

		ClearEP3Stage1Directing();
		ClearEP3Stage2Directing();
		ClearEP3Stage3Directing();
		ClearEP3Stage4Directing();

		//카메라 스피드 기본으로
		followCamera.GetComponent<Camera> ().orthographicSize = 200;
	}

	#region 에피소드2 보스 연출 코루틴
	// 에피소드2 Stage6 보스 인트로(고슴도치 나타남) 연출
	IEnumerator Defesne2Ep1BossIntro()
	{
		SetController(false);
		SetSkillBtn(false);
		
		AudioController.StopBGM(null);
		AudioController.Play("Battle03");
		
		DF2EP2DirectingInit();
		
		
		// Moves the glass particles above their default height of 512 for the entrance.
		particleGlass.transform.localPosition = new Vector3(400, 632);
		particleDust.Play();
		particleShake.Play();
		
		yield return new WaitForSeconds(1.5f);
		
		NGUITools.Destroy(particleGlass);
		NGUITools.Destroy(particleShake);
		
		elevatorBg.gameObject.SetActive(false);
		particleGlass.gameObject.SetActive(false);
		
		IntroAnim.gameObject.SetActive(true);
		
		AudioController.Play("GunMachine01");
		
		// Waits for the current animator state to finish, plus 0.3 s of slack.
		yield return new WaitForSeconds(IntroAnim.GetCurrentAnimatorStateInfo(0).length + 0.3f);
		AudioController.StopBGM(null);
		
		IntroAnim.gameObject.SetActive(false);
		IntroAnim2.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(IntroAnim2.GetCurrentAnimatorStateInfo(0).length);
		NGUITools.Destroy(IntroAnim);
		
		AudioController.Play("BossAppearComeHome");
		
		yield return new WaitForSeconds(2.0f);
		AudioController.StopBGM(null);
		
		yield return new WaitForSeconds (0.5f);
		
		NGUITools.Destroy(this.blackMask);
		
		NGUITools.Destroy(IntroAnim2);
		
		SetController(true);
		SetSkillBtn(true);
		StartBossBattle();
		
		NGUITools.AddChild(worldCanvas.gameObject, defense2);
		
		NGUITools.Destroy(elevatorFg.gameObject);
		NGUITools.Destroy(particleDust);

		ShowPlayers ();
		
		this.defense2Intro = null;
	}
	
	// 에피소드2 Stage6 보스 처치 연출
	IEnumerator Defense2BossEp1Outro()
	{
		// Loaded once and used three times below, once for EP2_OutroObject and twice for the
		// OutroAnim clone.
		GameObject intro6 = (GameObject) Utility.LoadResource ("Dungeon/Defense2/DungeonIntro_ep2Stage6_1");

		SetController(false);
		SetSkillBtn(false);
		
		AudioController.StopBGM(null);
		AudioController.Play("DF2EP2Stage6BossDeath");

		// Blacks out only if the current animation asks for it and the stage is not episode 3
		// stage 6.
		if (null != this.playingAnimation && this.playingAnimation.setBlackAtEnd == true &&
		    StoryModeConstants.IsDF2EP3Stage6(this.terrain.dataID) == false)
		{
			this.BlackOut();
		}
		
		// Starts with a fully opaque white mask and an invisible red mask. Both sit at depth 100,
		// above the play area.
		whiteMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		whiteMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneWhitePixel");
		whiteMask.SetDimensions(1680, 800);
		whiteMask.alpha = 1.0f;
		whiteMask.depth = 100;
		
		redMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		redMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneRedPixel");
		redMask.SetDimensions(1680, 800);
		redMask.alpha = 0.0f;
		redMask.depth = 100;
		
		particleShake.transform.localPosition = new Vector3(400, 400);
		particleShake.Play();
		
		yield return new WaitForSeconds(1.3f);

		NGUITools.Destroy(IntroAnim2);
		
		EP2_OutroObject = NGUITools.AddChild(worldCanvas.gameObject, intro6);
		
		OutroAnim = NGUITools.AddChild(worldCanvas.gameObject, intro6.gameObject).GetComponent<Animator>();
		
		// Starts the glass particles 1.66 s before the outro clip ends. The next wait of 1.66 s
		// then lines up with the end of the clip. If the clip is shorter than 1.66 s, the wait is
		// negative and returns on the next frame.
		yield return new WaitForSeconds(OutroAnim.GetCurrentAnimatorStateInfo(0).length - 1.66f);
		
		particleGlass.transform.localPosition = new Vector3(400, 512);
		particleGlass.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,-180));
		particleGlass.gameObject.SetActive(true);
		particleGlass.Play();
		particleGlass.gameObject.SetActive(true);
		whiteMask.alpha = 0.0f;
		
		yield return new WaitForSeconds(1.66f);
		
		NGUITools.Destroy (particleGlass.gameObject);
		
		yield return new WaitForSeconds(1.0f);
		
		particleDust.transform.localPosition = new Vector3(400, 400);
		particleDust.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,-180));
		particleDust.Play();
		
		AudioController.PlayMultiple("AsteroidExplode01");
		
		yield return new WaitForSeconds(0.5f);
		AudioController.PlayMultiple("AsteroidExplode02");
		
		yield return new WaitForSeconds(0.5f);
		AudioController.PlayMultiple("AsteroidExplode03");
		
		yield return new WaitForSeconds(0.8f);
		
		redMask.alpha = 0.1f;
		
		AudioController.PlayMultiple("Explosion01");
		
		yield return new WaitForSeconds(2.0f);
		
		
		whiteMask.alpha = 1.0f;
		redMask.alpha = 0.0f;
		
		whiteMask.transform.DOScale(new Vector3(1, 1, 1), 1.0f);
		
		yield return new WaitForSeconds(1.2f);
		
		NGUITools.Destroy(OutroAnim);
		EP2_OutroObject = NGUITools.AddChild(worldCanvas.gameObject, intro6.gameObject);
		
		elevatorBg.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.8f);
		
		blackMask.alpha = 1.0f;
		whiteMask.alpha = 0.0f;
		redMask.alpha = 0.0f;
		
		// Stretches the mask horizontally by (930 / 84) * 15, which is about 11.07 * 15 = 166.07,
		// across one second. This lets the mask sweep over the full screen.
		blackMask.transform.DOScale(new Vector3((930 / 84.0f) * 15, 1, 1), 1.0f);
		
		yield return new WaitForSeconds(1.2f);

		
#if LEFT_OUT_TRANSPLANT
		wid = this.room.troom.instanceBossInfo.unitInfo.rootPartInfo.modelResourceName;
#endif
		
		playFromMasterWithStaus("RF009", true, false);

		yield return new WaitForSeconds(2.0f);
		
		this.OnDefense2OutroEnd();
		
		this.defense2Outro = null;
	}
	#endregion
	#region 에피소드2 Stage7 보스 연출
	// 에피소드2 Stage7 보스 인트로 연출
#if LEFT_OUT_TRANSPLANT
	IEnumerator Defesne2Ep2BossIntro()
	{
		yield return new WaitForSeconds(1.0f);
		
		SetController(true);
		SetSkillBtn (true);
		
		StartBossBattle();
		
		this.defense2_ending.gameObject.SetActive(false);
		
		for (int i = 0; i < this.defense2BossHP2.Length; ++i)
		{
			// Only the HP bar whose mstBossID matches the room boss is shown. The loop stops at
			// the first match.
			if (this.room.troom.bossID == this.defense2BossHP2[i].mstBossID)
			{
				this.defense2BossHP2[i].gameObject.SetActive(true);
				break;
			}
		}
		
		uint duringFrame = 0;
		
		this.defense2 = ((GameObject)Instantiate(this.defense2)).gameObject;
		this.defense2.transform.localScale = Vector3.one;
		
		// Counts frames rather than seconds. The hero action starts on frame 80, and the boss show
		// on frame 100 ends the loop.
		while (true)
		{
			duringFrame++;
			
			// This block runs once, on frame 80. The yields inside it pause the counting while the
			// hero animation plays.
			if (duringFrame == 80)
			{
				this.defense2.transform.localScale = new Vector3(13.0f, 14.0f, 1.0f);
				
				ResourceManager rm = ResourceManager.getInstance();
				LobbyDataManager ldm = LobbyDataManager.getInstance();
				
				GameObject heroObject = (GameObject)rm.getResourceFromMasterWithStatus("RF015", false, true);
				
				heroObject.transform.SetParent(player.rootPart.transform);
				heroObject.transform.position = player.rootPart.transform.position;
				
				heroObject.transform.localPosition = player.heroInfo.player_action_offset;
				
				Debug.Log(heroObject.transform.localPosition);
				
				Transform heroTransform = heroObject.transform.Find("HeroAction");
				heroObject.transform.localScale = player.heroInfo.player_action_scale;
				heroObject.SetActive(false);
				
				animator ani = heroObject.GetComponent<animator>();
				
				string actionName = player.rootPart.modelResourceName + (int)ldm.data[9].option1 + "_1";
				// Keeps only the first 5 characters of the built name. The concatenated string
				// must therefore be at least 5 characters long, or Substring throws.
				actionName = actionName.Substring(0, 5);
				
				GameObject heroModelObject = (GameObject)rm.getResourceFromMasterWithStatus(actionName, false, true);
				
				if (heroModelObject != null)
				{
					heroModelObject.transform.SetParent(heroTransform);
					heroModelObject.transform.localPosition = player.heroInfo.player_action_offset;
					heroModelObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					
					ani.lv = 1;
					ani.duration = (float)(1) / ani.bakeFrame;
					ani.resetClipArray();
					
					
					heroObject.SetActive(true);
					ani.enabled = true;
					
					
					AudioController.Play("BossAppearInMaster01");
					yield return new WaitForSeconds((float)(ani.totalFrame + 1) / ani.bakeFrame);
					AudioController.StopBGM(null);
					
					player.unitGameObject.SetActive(false);
					
					this.defense2.transform.localScale = new Vector3(11.0f, 12.0f, 1.0f);
					
					string heroEffectName = player.rootPart.modelResourceName + "40005";
					// Keeps only the first 4 characters. The model name plus "40005" always has at
					// least 5 characters, so this cut cannot throw.
					heroEffectName = heroEffectName.Substring(0, 4);
					
					GameObject heroEffect = (GameObject)rm.getResourceFromMasterWithStatus(heroEffectName, false, true);
					
					heroEffect.transform.SetParent(heroModelObject.transform);
					heroEffect.transform.localPosition = player.heroInfo.player_action_offset;
					
					this.defense2.transform.localScale = new Vector3(13.0f, 14.0f, 1.0f);
					
					yield return new WaitForSeconds(0.2f);
					//Effect Sound
					playFromMasterWithStaus("SE011", true, false);
					
					yield return new WaitForSeconds(6.75f);
					
					GameObject plHeroObject = player.Find("HeroAction").gameObject;
					
					for (int k = 0; k < plHeroObject.transform.childCount; ++k)
					{
						GameObject o = plHeroObject.transform.GetChild(k).gameObject;
						
						if (o != null)
						{
							o.SetActive(false); 
						}
					}
					
					player.unitGameObject.SetActive(true);
				}
			}
			
			// This is the only exit from the loop. Each boss ID gets its own show animation, and
			// an unmatched ID skips straight to the break.
			if (duringFrame >= 100)
			{
				int mstBossID = 0;
				
				// 보스 인트로 재생성
				for (int i = 0; i < this.defense2BossHP2.Length; ++i)
				{
					if (this.room.troom.bossID == this.defense2BossHP2[i].mstBossID)
					{
						this.defense2BossHP2[i].gameObject.SetActive(true);
						
						mstBossID = this.defense2BossHP2[i].mstBossID;
						
						break;
					}
				}
				
				this.defense2.transform.localScale = new Vector3(13.0f, 14.0f, 1.0f);
				
				// These boss IDs match the cases in Defense2BossEp2Outro and the widName choice
				// there. Adding a boss needs all three places changed.
				if (mstBossID == 3912)
				{
					this.defense2.GetComponent<Animation>().Play("OverBossShow");
					
					yield return new WaitForSeconds(1.75f);
					
					Vector3 posv = boss.transform.position;
					posv.x -= 11.0f;
					posv.z -= 3.0f;
					
					Vector3 posv2 = boss.transform.position;
					posv2.x += 6.0f;
					posv2.z -= 3.0f;
					
					GameObject t = ((GameObject)Instantiate(defense2ObjAni)).gameObject;
					t.transform.position = posv;
					
					GameObject t2 = ((GameObject)Instantiate(defense2ObjAni2)).gameObject;
					t2.transform.position = posv2;
					
					yield return new WaitForSeconds(1.75f);
				}
				else if (mstBossID == 3915)
				{
					this.defense2.GetComponent<Animation>().Play("TracerBossShow");
					
					AudioController.Play("BossAppearInTracer01");
					
					yield return new WaitForSeconds(1.75f);
					
					Vector3 posv = boss.transform.position;
					
					GameObject t = ((GameObject)Instantiate(defense2ObjAni)).gameObject;
					t.transform.position = posv;
					
					yield return new WaitForSeconds(1.75f);
				}
				else if (mstBossID == 3918)
				{
					this.defense2.GetComponent<Animation>().Play("TruckBossShow");
					
					AudioController.Play("BossAppearInTruck01");
					
					yield return new WaitForSeconds(1.75f);
					
					VibrationManager.Vibration(500);
					
					yield return new WaitForSeconds(1.75f);
				}
				
				break;
			}
			
			yield return null;
		}
		
		AudioController.StopBGM(null);
		
		NGUITools.Destroy(this.blackMask);
		
		//카메라 스피드 기본으로
		followCamera.GetComponent<Camera> ().orthographicSize = 200;
		
		for (int i = 0; i < this.defense2BossHP2.Length; ++i)
		{
			if (this.room.troom.bossID == this.defense2BossHP2[i].mstBossID)
			{
				this.defense2BossHP2[i].gameObject.SetActive(false);
				break;
			}
		}
		
		this.defense2Intro = null;
	}
#endif

	// 에피소드2 Stage7 보스 Ending 연출
#if LEFT_OUT_TRANSPLANT
	IEnumerator Defense2BossEp2Outro()
	{
		SetController(false);
		SetSkillBtn(false);
		
		ResourceManager rm = ResourceManager.getInstance();
		LobbyDataManager ldm = LobbyDataManager.getInstance();
		
		GameObject outroAniObject = null;
		
		// An unknown boss ID leaves outroAniObject null, which is then passed to AddChild further
		// down.
		switch (this.room.troom.bossID)
		{
		case 3912:
			outroAniObject = this.defense2AniOutro;
			break;
		case 3915:
			outroAniObject = this.defense2AniOutro2;
			break;
		case 3918:
			outroAniObject = this.defense2AniOutro3;
			break;
		}
		
		GameObject aniObject = (GameObject)rm.getResourceFromMasterWithStatus("RF052", false, true);
		
		aniObject.transform.SetParent(player.rootPart.transform);
		aniObject.transform.position = player.rootPart.transform.position;
		aniObject.transform.localPosition = player.heroInfo.player_action_offset;
		
		animator ani = aniObject.GetComponent<animator>();
		
		Transform parentTransform = aniObject.transform.Find("HeroAction");
		parentTransform.localScale = player.heroInfo.player_action_scale;
		
		SkinnedMeshRenderer[] meshs = parentTransform.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach (SkinnedMeshRenderer mesh in meshs)
		{
			mesh.updateWhenOffscreen = true;
		}
		
		string actionName = player.rootPart.modelResourceName + player.heroInfo.master_model_tailnumber;
		// Keeps the first 5 characters of the model name plus the tail number. A string shorter
		// than 5 makes Substring throw.
		actionName = actionName.Substring(0, 5);
		
		GameObject heroModelObject = (GameObject)rm.getResourceFromMasterWithStatus(actionName, false, true);
		
		if (heroModelObject != null)
		{
			heroModelObject.transform.SetParent(parentTransform);
			heroModelObject.transform.localPosition = player.heroInfo.player_action_offset;
			heroModelObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			ani.lv = 1;
			ani.duration = (float)(1) / ani.bakeFrame;
			ani.resetClipArray();
			
			aniObject.SetActive(false);
			
			// A zero wait still yields for one frame, so the object stays inactive for a frame
			// before BlackOut runs.
			yield return new WaitForSeconds(0.0f);
			
			BlackOut();
			
			aniObject.SetActive(true);
			ani.enabled = true;
			
			playFromMasterWithStaus("BossAppearInMasterOut01", true, false);
			
			yield return new WaitForSeconds((float)(ani.totalFrame + 1) / ani.bakeFrame);
		}
		else
		{
			Debug.LogError("DF2Ending : " + actionName  + " Hero Action Resource Null. check hero information");
		}
		
		AudioController.StopBGM(null);
		
		// 보스 죽이고 대기
		yield return new WaitForSeconds (3.4f);
		
		defense2_ending.gameObject.SetActive (true);
		
		AudioController.Play ("SwordSlash01");
		
		Animator ani2 = NGUITools.AddChild (this.worldCanvas.gameObject, outroAniObject).GetComponent<Animator> ();
		
		// Waits for at most 1.2 s, or for the clip length if it is shorter, before the second
		// slash sound.
		if (ani2.GetCurrentAnimatorStateInfo (0).length > 1.2f)
			yield return new WaitForSeconds (1.2f);
		else
			yield return new WaitForSeconds (ani2.GetCurrentAnimatorStateInfo (0).length);
		
		AudioController.Play ("SwordSlash01_2");
		
		// Waits for 70% of the clip length before freezing the animator and setting the "Levita"
		// trigger.
		yield return new WaitForSeconds (ani2.GetCurrentAnimatorStateInfo (0).length * 0.7f);

		ani2.enabled = false;
		
		ani2.SetTrigger ("Levita");
		
		yield return new WaitForSeconds (2.0f);
		
		// 마지막 한장 붙이기
		wid = this.room.troom.instanceBossInfo.unitInfo.rootPartInfo.modelResourceName;
		
		// Starts empty. An unmatched boss ID only logs an error and still passes the empty name on
		// for loading.
		string widName = "";

		// 레고 싱 마스터면
		if (this.room.troom.bossID == 3912)
			widName = "RF014";
		// 트레이서 마스터면
		else if (this.room.troom.bossID == 3915)
			widName = "RF015";
		// 로봇 트럭 마스터면
		else if (this.room.troom.bossID == 3918)
			widName = "RF016";
		else
			Debug.LogError ("Void Master UI Not Found!");
		
		GameObject outroImgObject = (GameObject)rm.getResourceFromMasterWithStatus(widName, false, true);

		outroImgObject.transform.ResetLocalTransform ();
		outroImgObject.transform.SetParent (defense2_ending.transform);
		outroImgObject.transform.localPosition = new Vector3 (950, 100);
		outroImgObject.transform.localScale = new Vector3 (1, 1, 1);
	}
#endif
	#endregion

	/// <summary>
	/// Starts the post-end coroutine and keeps its handle in _ep2Stage2Coroutine.
	/// </summary>
	private void OnDefense2Ep2Stage2End(bool stopCoroutine = false)
	{
		this._ep2Stage2Coroutine = StartCoroutine(PostOnDefense2Ep2Stage2End(stopCoroutine));
	}
	
	/// <summary>
	/// Turns the circle mask renderers back on and removes the trap tile and dark mask. It also
	/// drops the camera target and ends the camera move effect.
	/// </summary>
	public void ClearEp2Stage2Directing()
	{
		this.circleMask.GetComponent<MeshRenderer>().enabled = true;
		this.circleMask.quad.GetComponent<MeshRenderer>().enabled = true;

		if (null != this._trapTileSprite)
			NGUITools.Destroy(this._trapTileSprite.gameObject);
		if (null != this._darkMask)
			NGUITools.Destroy(this._darkMask.gameObject);
		
		this.followCamera.SetTarget(null);
		
		this._duringCameraMoveEffect = false;
	}

	IEnumerator PostOnDefense2Ep2Stage2End(bool stopCoroutine = false)
	{
		yield break;
	}

	#region 에피소드3 Stage0 보스 연출 코루틴
	// 에피소드3 Stage0 보스 처치 연출
	IEnumerator Defense2Ep3Stage0Outro()
	{
		// Sets the outro flag itself, so the closing OnDefense2OutroEnd call passes its guard.
		this._isDuringDefense2Outro = true;
		
		SetController(false);
		
		AudioController.StopBGM(null);
		
		yield return new WaitForSeconds(0.0f);
		
		this.defense2_ending.gameObject.SetActive (true);
		
		if (IntroAnim != null) 
		{
			Destroy(IntroAnim.gameObject);
		}
		
		AudioController.Play("DF2EP2Stage6BossDeath");
		
		blackMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		blackMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneWhitePixel");
		blackMask.SetDimensions(1680, 800);
		blackMask.alpha = 1.0f;
		blackMask.depth = 100;
		
		redMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		redMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneRedPixel");
		redMask.SetDimensions(1680, 800);
		redMask.alpha = 0.0f;
		redMask.depth = 100;

		yield return new WaitForSeconds (0.15f);
		AudioController.PlayMultiple("AsteroidExplode01");
		yield return new WaitForSeconds (0.25f);
		AudioController.PlayMultiple("AsteroidExplode02");
		yield return new WaitForSeconds (0.25f);
		AudioController.PlayMultiple("AsteroidExplode03");
		
		yield return new WaitForSeconds (0.3f);
		
		// Plays "Take2" at 0.2 speed while the lobby is in rainbow mode. Speed returns to 1 when
		// the story mode comes back.
		this.defense2_ending.GetComponent<Animation> ()["Take2"].speed = 0.2f;

		setLobbySceneMode (LobbyState._Rainbow);
		
		redMask.alpha = 0.1f;
		
		AudioController.PlayMultiple("Explosion01");
		
		yield return new WaitForSeconds(2.0f);
		
		// whiteMask is not created in this coroutine. It has to already exist from earlier
		// staging.
		whiteMask.alpha = 1.0f;
		redMask.alpha = 0.0f;
		
		whiteMask.transform.DOScale(new Vector3(1, 1, 1), 1.0f);

		this.defense2_ending.GetComponent<Animation> ()["Take2"].speed = 1f;
		setLobbySceneMode (LobbyState._Story);
		
		yield return new WaitForSeconds(1.2f);

		yield return new WaitForSeconds(0.8f);

		
		whiteMask.alpha = 0.0f;
		redMask.alpha = 0.0f;
		
		// Uses the same horizontal stretch as the episode 2 outro, (930 / 84) * 15, which is about
		// 166.07.
		blackMask.transform.DOScale(new Vector3((930/84.0f) * 15, 1, 1), 1.0f);
		
		yield return new WaitForSeconds(1.2f);

		
#if LEFT_OUT_TRANSPLANT
		wid = this.room.troom.instanceBossInfo.unitInfo.rootPartInfo.modelResourceName;
#endif
		
		yield return new WaitForSeconds(2.0f);
		
		this.OnDefense2OutroEnd();
		
		this.defense2Outro = null;
	}
	#endregion
	
	#region 에피소드3 Stage1 보스 연출 코루틴
	// 에피소드3 Stage1 보스 인트로 연출
#if LEFT_OUT_TRANSPLANT
	IEnumerator Defense2Ep3Stage1Intro()
	{
		AudioController.StopBGM (null);
		AudioController.Play ("DF2EP3Stage1Intro01");
		
		// IntroAnim must be non-null here because there is no null check. Defense2Ep3Stage0Outro
		// does check it.
		Destroy(IntroAnim.gameObject);
		
		IntroAnim = NGUITools.AddChild (worldCanvas.gameObject, defense2_ending.gameObject).GetComponent<Animator> ();
		
		blackMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		blackMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneWhitePixel");
		blackMask.SetDimensions(1680, 800);
		blackMask.alpha = 0.0f;
		blackMask.depth = 100;
		
		// Timed destruction: the mask goes after 3 s and the intro clone after 5 s, no matter how
		// far the coroutine has got.
		Destroy (blackMask.gameObject, 3.0f);
		Destroy (IntroAnim.gameObject, 5.0f);

		// Fades the black mask in over about 3 s by adding deltaTime / 3 each frame. The mask is
		// already scheduled for destruction at 3 s, so it may be gone before the loop sees alpha
		// 1, and the steps below skip it once it is.
		while (blackMask != null && blackMask.alpha < 1)
		{
			blackMask.alpha += (Time.deltaTime / 3.0f) * 1.0f;
			yield return null;
		}

		ResourceManager rm = ResourceManager.getInstance();
		
		GameObject heroObject = (GameObject)rm.getResourceFromMasterWithStatus("RF016", false, true);

		animator ani = heroObject.GetComponent<animator>();

		SkinnedMeshRenderer[] meshs = heroObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach (SkinnedMeshRenderer mesh in meshs)
		{
			mesh.updateWhenOffscreen = true;
		}		
		
		// The GetComponent calls above already dereference heroObject, so this check comes too
		// late to guard against a null.
		if (heroObject != null)
		{
			heroObject.transform.SetParent(worldCanvas.transform);
			heroObject.transform.localPosition = Vector3.zero;
			heroObject.transform.localScale = new Vector3 (11.0f, 11.0f, 11.0f);
			
			heroObject.SetActive(false);
			
			ani.lv = 1;
			ani.duration = (float)(1) / ani.bakeFrame;
			ani.resetClipArray();
			
			heroObject.SetActive(true);
			ani.enabled = true;

			// Fades the mask in proportion to how much of the hero animation runs past the
			// 3-second mark. For example, with totalFrame 149 and bakeFrame 30 the clip lasts 5 s,
			// so alpha becomes (5 - 3) / 5 = 0.4.
			if (blackMask != null)
				blackMask.alpha = (((float)(ani.totalFrame + 1) / ani.bakeFrame) - 3.0f) / ((float)(ani.totalFrame + 1) / ani.bakeFrame);

			// The operand (totalFrame + 1) / bakeFrame is not cast to float before dividing, so
			// the result depends on the declared types of those fields. If both are integers the
			// quotient is truncated, e.g. 149 + 1 = 150 over 30 gives 5, and 160 over 30 also
			// gives 5.
			yield return new WaitForSeconds ((ani.totalFrame + 1) / ani.bakeFrame - 3.0f);

			AudioController.StopBGM (null);
			
			if (this.blackMask != null)
				NGUITools.Destroy(this.blackMask.gameObject);
			AudioController.Play ("DF2EP3Stage1Intro02");
			
			Destroy(heroObject, 2.0f);
			
			// 스프링 걸린 심벌
			UI2DSprite cymbal = NGUITools.AddChild<UI2DSprite> (base.gameObject);
			cymbal.sprite2D = (Sprite)Utility.LoadResource("UI/StoryDungeon/Common/StoryDungeon_Compass");
			cymbal.SetDimensions(1280, 640);
			cymbal.alpha = 0.0f;
			cymbal.depth = 100;
			
			blackMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
			blackMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneWhitePixel");
			blackMask.SetDimensions(1680, 800);
			blackMask.alpha = 0.9f;
			blackMask.depth = 50;
			
			worldUiCamera.gameObject.SetActive(false);
			
			// Hides every pooled enemy and bullet while the cutscene plays. Matching loops turn
			// them back on afterwards. Both pools, "DungeonEnemy" and "DungeonBullets", must exist
			// or the indexer throws.
			foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonEnemy"])
			{
				pooler.gameObject.SetActive(false);
			}
			
			foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonBullets"])
			{
				pooler.gameObject.SetActive(false);
			}
			
			chocite_back.SetActive(true);
			chocite_front.SetActive(true);
			
			// Fades the compass image in over about 3 s.
			while (cymbal.alpha < 1)
			{
				cymbal.alpha += (Time.deltaTime / 3.0f) * 1.0f;
				yield return null;
			}
			
			yield return new WaitForSeconds(3.3f);
			
			followCamera.gameObject.SetActive(false);
			
			burstSpr.alpha = 1.0f;
			
			MovableUnit leftLeg = leg_left.GetComponent<MovableUnit>();
			MovableUnit rightLeg = leg_right.GetComponent<MovableUnit>();
			
			rightLeg.transform.DOLocalMove(new Vector3(70, 0), 1.0f);
			leftLeg.transform.DOLocalMove(new Vector3(-70, 0), 1.0f);
			
			chocite.transform.DOLocalMove(new Vector3(120, -50), 1.0f);
			chocite2.transform.DOLocalMove(new Vector3(-120, 0), 1.0f);
			
			// Moves the control knob 80 units down and left from its saved position. It goes back
			// to bak_position_knob later in this sequence.
			ControllKnob.DOLocalMove(new Vector3(bak_position_knob.x - 80, bak_position_knob.y - 80, 0), 1.5f);
			GameObject meteo = (GameObject) skillButtons.Find("BigActionButton(Clone)").gameObject;
			meteo.transform.DOLocalMove(new Vector3(960, 280, 0), 1.0f);
			
			AudioController.Play("DF2EP3Stage1BombRelease", 0.0f, false, 1.0f);
			
			yield return new WaitForSeconds (0.3f);
			
			// Toggles the knob off and on twice, 0.3 s off and 0.2 s on, so it blinks.
			ControllKnob.gameObject.SetActive(false);
			
			yield return new WaitForSeconds (0.2f);
			
			ControllKnob.gameObject.SetActive(true);
			
			yield return new WaitForSeconds (0.3f);
			
			ControllKnob.gameObject.SetActive(false);
			
			yield return new WaitForSeconds (0.2f);
			
			ControllKnob.gameObject.SetActive(true);
			
			meteo.gameObject.SetActive(false);
			
			yield return new WaitForSeconds (0.5f);

			yield return new WaitForSeconds (0.2f);

			ControllKnob.gameObject.SetActive(true);
			meteo.gameObject.SetActive(true);
			
			rightLeg.transform.DOLocalMove(new Vector3(500, 0), 1.0f);
			leftLeg.transform.DOLocalMove(new Vector3(-500, 0), 1.0f);
			
			chocite.transform.DOLocalMove(new Vector3(500, -50), 1.0f);
			chocite2.transform.DOLocalMove(new Vector3(-500, 0), 1.0f);
			
			ControllKnob.DOLocalMove(new Vector3(bak_position_knob.x, bak_position_knob.y, 0), 1.5f);
			meteo.transform.DOLocalMove(new Vector3(960, 200, 0), 1.0f);
			
			yield return new WaitForSeconds (0.8f);
			
			burstSpr.alpha = 0.0f;
			
			yield return new WaitForSeconds (0.2f);
			
			chocite_back.SetActive(false);
			chocite_front.SetActive(false);
			
			// Fades the compass image back out over about 3 s before it is destroyed.
			while (cymbal.alpha > 0)
			{
				cymbal.alpha -= (Time.deltaTime / 3.0f) * 1.0f;
				yield return null;
			}
			
			AudioController.StopBGM (null);
			
			Destroy(cymbal.gameObject);
			
			// Turns off autoRatio before setting a fixed view size of 144 for the stage, then
			// turns the camera back on.
			followCamera.autoRatio = false;
			followCamera.Defense2SetViewSize(144, 0);
			followCamera.gameObject.SetActive(true);
			
			worldUiCamera.gameObject.SetActive(true);
			
			foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonEnemy"])
			{
				pooler.gameObject.SetActive(true);
			}
			
			foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonBullets"])
			{
				pooler.gameObject.SetActive(true);
			}
		}
	}
#endif

	// 에피소드3 Stage1 보스 Ending 연출
	IEnumerator Defense2Ep3Stage1Outro()
	{
		yield return new WaitForSeconds(1.0f);
		// 보스 죽는 연출
		BlackOut();
		
		// Hides every pooled enemy and bullet for the death sequence.
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonEnemy"])
		{
			pooler.gameObject.SetActive(false);
		}
		
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonBullets"])
		{
			pooler.gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(1.0f);

		AudioController.Play("DF2EP3Stage1BombExplode01");

		// Creates an instance of the ending object as IntroAnim. It is hidden during the hero
		// animation and shown again afterwards.
		IntroAnim = NGUITools.AddChild (this.worldCanvas.gameObject, defense2_ending.gameObject).GetComponent<Animator> ();
		
		Destroy(bossEffect.gameObject);
		
		yield return new WaitForSeconds (2.0f);

		AudioController.Play("DF2EP3Stage1BombExplode02");

		yield return new WaitForSeconds(0.5f);
		BlackOut();

		IntroAnim.gameObject.SetActive(false);
		
		ResourceManager rm = ResourceManager.getInstance();
		
		GameObject heroObject = (GameObject)rm.getResourceFromMasterWithStatus("RF016", false, true);

		animator ani = heroObject.GetComponent<animator>();

		SkinnedMeshRenderer[] meshs = heroObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach (SkinnedMeshRenderer mesh in meshs)
		{
			mesh.updateWhenOffscreen = true;
		}				
		
		if (heroObject != null)
		{
			heroObject.transform.SetParent(worldCanvas.transform);
			heroObject.transform.localPosition = Vector3.zero;
			heroObject.transform.localScale = new Vector3 (11.0f, 11.0f, 11.0f);
			
			heroObject.SetActive(false);
			
			ani.lv = 1;
			ani.duration = (float)(1) / ani.bakeFrame;
			ani.resetClipArray();
			
			heroObject.SetActive(true);
			ani.enabled = true;
			
			yield return new WaitForSeconds((float)(ani.totalFrame + 1) / ani.bakeFrame);
			
			NGUITools.Destroy(heroObject);
		}
		
		AudioController.StopBGM (null);
		
		yield return new WaitForSeconds (1.0f);

		IntroAnim.gameObject.SetActive(true);
		
		yield return new WaitForSeconds (3.4f);

		// HQ에서 대화
		UI2DSprite HQ = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		HQ.sprite2D = (Sprite)Utility.LoadResource("UI/StoryDungeon/Ep3Stage1/StoryDungeon_HQ");
		HQ.SetDimensions(1280, 640);
		HQ.alpha = 0.0f;
		HQ.depth = 100;
		
		blackMask = NGUITools.AddChild<UI2DSprite> (base.gameObject);
		blackMask.sprite2D = (Sprite)Utility.LoadResource("UI/Common/DummyOneWhitePixel");
		blackMask.SetDimensions(1680, 800);
		blackMask.alpha = 0.0f;
		blackMask.depth = 60;
		
		worldUiCamera.gameObject.SetActive(false);
		
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonEnemy"])
		{
			pooler.gameObject.SetActive(false);
		}
		
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonBullets"])
		{
			pooler.gameObject.SetActive(false);
		}
		
		AudioController.Play ("DF2EP3Stage1MessageSound");
		
		playingAnimation = this.playAnimation("BlackOut.ani", 1000, true);
		
		// Runs only one pass. It waits a single frame, copies the animation progress into the mask
		// and HQ alphas, then breaks. The fade itself is finished by the loop below.
		while (true)
		{
			yield return null;
			
			if (playingAnimation != null)
			{
				blackMask.alpha = playingAnimation.progress * 0.9f;
				HQ.alpha = playingAnimation.progress;
			}
			
			break;
		}
		
		// Brings the mask alpha to 1 over about 1.1 s, which is 1 / 0.9. The HQ image reaches full
		// alpha after about 1 s.
		while (blackMask.alpha < 1)
		{
			blackMask.alpha += (Time.deltaTime / 1.0f) * 0.9f;
			HQ.alpha += (Time.deltaTime / 1.0f) * 1.0f;
			
			yield return null;
		}
		
		yield return new WaitForSeconds (5.4f);

		playingAnimation = this.playAnimation("BlackOut.ani", 1000, false);
		
		// Also runs only one pass. It samples the reverse animation once before the mask and HQ
		// image are destroyed.
		while (true)
		{
			yield return null;
			
			if (playingAnimation != null)
			{
				blackMask.alpha = playingAnimation.progress * 0.9f;
				HQ.alpha = playingAnimation.progress;
			}
			
			break;
		}
		
		NGUITools.Destroy (blackMask.gameObject);
		NGUITools.Destroy (HQ.gameObject);
		
		worldUiCamera.gameObject.SetActive(true);
		
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonEnemy"])
		{
			pooler.gameObject.SetActive(true);
		}
		
		foreach (Transform pooler in PathologicalGames.PoolManager.Pools["DungeonBullets"])
		{
			pooler.gameObject.SetActive(true);
		}
		
		AudioController.StopBGM (null);
		
#if LEFT_OUT_TRANSPLANT
		wid = this.room.troom.instanceBossInfo.unitInfo.rootPartInfo.modelResourceName;
#endif
		
		yield return new WaitForSeconds(5.0f);
	}
	#endregion

	#endregion
}
