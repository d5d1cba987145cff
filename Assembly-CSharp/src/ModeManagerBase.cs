/*
 * Base game-mode manager that keeps the room, a list of countdown timers and three warning
 * distances, and offers virtual hooks that do nothing or give permissive defaults by default.
 * Update runs the timers each frame: it counts each one down, fires the callback of any that has
 * expired and then removes the expired ones. Entering ROUND_END drops every pending timer.
 * RefreshGUI sends the warning distances to the warning panel. GetSkills builds the skill slots
 * from the room mode, the player's vehicle and buff, and whether the player's enemy tag is human.
 */
using UnityEngine;
using lesiam;
using System.Collections.Generic;
using DG.Tweening;

// 메이드매니저 자료형
public class ModeManagerBase
{
	/// <summary>
	/// The room's mode drives the skill choice in GetSkills.
	/// </summary>
	protected Room room;
	protected List<Timer> timers;
	/// <summary>
	/// The three distances run from farthest to nearest and are passed to SetWarnDistance in that
	/// order.
	/// </summary>
	protected float WARN_LV1_DISTANCE = 650;
	protected float WARN_LV2_DISTANCE = 400;
	protected float WARN_LV3_DISTANCE = 200;

	public ModeManagerBase(Room room)
	{
		this.room = room;
		timers = new List<Timer>();
	}
	
	// 방향 상수 - 모든 방향으로 이동 가능
	protected static int[] DIRECTION_ALL = {0, 1, 2, 3};
	// 방향 상수 - 가로 방향으로만 이동 가능
	protected static int[] DIRECTION_LEFT_RIGHT = {0, 2};
	// 방향 상수 - 세로 방향으로만 이동 가능
	protected static int[] DIRECTION_UP_DOWN = {1, 3};
	
	protected Scene_Game scene {
		get { return Scene_Game.Get(); }
	}
	
	public virtual void Start()
	{
	}
	public virtual void HandleBeginState(int state)
	{
		// Clearing here stops callbacks that are still pending from firing after the round has
		// ended.
		if (state == Room.State.ROUND_END)
		{
			timers.Clear();
		}
	}
	
	// 이벤트 타이머 관련 처리
	void handleTimer(float dt)
	{
		// A timer fires only once its time drops below zero, not at zero. For example, time 0.5
		// with dt 0.3 becomes 0.2, then -0.1, so it fires on the second update.
		for (int i = 0; i < timers.Count; ++i)
		{
			timers[i].time -= dt;
			
			if (timers[i].time < 0)
				timers[i].callBack(timers[i]);
		}
		
		// Removal happens after the loop so that indices stay valid during iteration. A callback
		// that sets its own time back to zero or above keeps that timer in the list.
		timers.RemoveAll(elem => elem.time < 0);
	}
	
	public virtual void Update(float dt)
	{
		handleTimer(dt);
	}
	
	// GUI를 갱신함
	public virtual void RefreshGUI()
	{
		Scene_Game.Get().warningPanel.SetWarnDistance(WARN_LV1_DISTANCE,
													  WARN_LV2_DISTANCE,
													  WARN_LV3_DISTANCE);
	}
	// 아이템 터치됨 처리
	public virtual void HandleItemTileTouched(Terrain2D.ItemTile itemTile)
	{
	}
	// 유닛 터치됨 처리
	public virtual void HandleUnitTouched(MovableUnit unit)
	{
	}
	// 맵 오브젝트 터치됨 처리
	public virtual void HandleMapObjectTouched(MapData.MapObject mapObject)
	{
	}
	// 유닛이 타격됨 처리
	public virtual bool HandleUnitAttacked(MovableUnit attacker, MovableUnit attacked, int skillId)
	{
		return true;
	}
	public virtual void HandleClickUI(int uiType)
	{
	}
	// 슛 스킬 사용됨 처리
	public virtual void HandleShootSkill(int skillID,
										 long targetPlayerId,
										 Vector3 pos, Vector3 dir,
										 bool shootSpecial)
	{
	}
	// 다이얼로그에서 버튼이 선택됨 처리
	public virtual void HandleDialogAction(ResourceDialog dialog,
										   int selection)
	{
	}
	// 유닛이 갱신됨 처리
	public virtual void HandleUnitUpdated(UnitUpdated p)
	{
	}
	// 방의 상태가 바뀜 처리
	public virtual void HandleRoomStateChanged(TRoom p)
	{
	}
	public virtual void HandleClientGameEvent(Constants.ClientGameEvent eventID,
											  string[] paramList)
	{
	}
	public virtual void HandleMakeItemTile(ItemTileRenderer itemTile)
	{
	}
	public virtual bool IsAttackable(MovableUnit attacker, MovableUnit attacked)
	{
		return true;
	}
	public virtual int[] GetAvailableMove()
	{
		return DIRECTION_ALL;
	}
	
	public virtual bool NearZombie(MovableUnit unit)
	{
		// Returns true only for enemyTag 1 with bit 8 of state clear. For example, state 12
		// contains bit 8 and gives false.
		return unit.unitInfo.enemyTag == 1
			   && (unit.unitInfo.state & 8) == 0;
	}
	public virtual string GetModeMusic(bool nearZombie)
	{
		return null;
	}
	// 경기가 시작하지 않았을 때 bgm을 재생
	public virtual void PlayBGMNotStarted()
	{
	}
	public virtual bool ShowUnitName(MovableUnit unit, bool originValue)
	{
		return originValue;
	}
	public virtual ResourceSkill[] GetSkills()
	{
		ResourceSkill skill0 = null;
		
		MyPlayerUnit myPlayer = scene.player;
		// In plaza modes, having a vehicle gives two empty slots and buff 16 gives skills 900 and
		// 851. Otherwise slot 0 is skill 100, and slot 1 is skill 850 only when item 1102 is held.
		if (Constants.Mode.IsPlazaContentsMode(room.mode))
		{
			if (myPlayer.vehicle != null)
				return new ResourceSkill[2];
			if (myPlayer.hasBuff(16))
				return new ResourceSkill[] {
					ResourceManager.Get().getSkillByID(900),
					ResourceManager.Get().getSkillByID(851)};
			return new ResourceSkill[]
			{
				ResourceManager.Get().getSkillByID(100),
				GameManager.Get().myPlayer.hasValidItem(1102) ?
				ResourceManager.Get().getSkillByID(850) : null,
			};
		}
		
		else if(Constants.EnemyTag.IsHuman(myPlayer.unitInfo.enemyTag) == false)
		{
			// For a non-human player, slot 0 holds skill 900 only in dash-enabled modes and is
			// null in other modes.
			if (Constants.Mode.IsCanZombieDash(room.mode))
				skill0 = ResourceManager.Get().getSkillByID(900);
			return new ResourceSkill[] { skill0, scene.oneshotSkill };
		}
		
		if (Constants.Mode.IsBoxSkillMode(room.mode))
			return new ResourceSkill[] {
				ResourceManager.Get().getSkillByID(100),
				ResourceManager.Get().getSkillByID(201)};

		return new ResourceSkill[] {
			ResourceManager.Get().getSkillByID(100),
			scene.oneshotSkill};
	}
	public virtual void OnClickSkipBtn()
	{
		if (scene.playingAnimation == null)
			return;
	}
	public virtual bool EnableSkipBtn()
	{
		return false;
	}
	public virtual void HandleShowAnimation(ResourceAnimation animation)
	{
	}
	public virtual void HandleMapLevel(int level)
	{
	}
	// mask 정보를 얻어옴
	public virtual void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
	}
	public virtual bool IsFixedView()
	{
		return false;
	}

	protected delegate void TimerCallBackFunc(Timer timer);
	/// <summary>
	/// Timer holds a remaining time that handleTimer decreases by dt. targetID is stored for the
	/// callback's use, and the base class never reads it.
	/// </summary>
	protected class Timer
	{
		public float time;
		public long targetID;
		public TimerCallBackFunc callBack;
		
		public Timer(float time, long targetID, TimerCallBackFunc callback)
		{
			this.time = time;
			this.targetID = targetID;
			callBack = callback;
		}
	}
}
