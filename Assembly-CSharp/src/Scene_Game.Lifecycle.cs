/*
 * Runs the game scene's lifecycle and input on the singleton Scene_Game. Awake sends the app to
 * the loading scene if data isn't loaded yet; otherwise it registers the singleton and restores
 * macro state. Start looks up object pools by name, registers chat-balloon prefabs, then starts
 * the room's mode. D-pad touches and way buttons write a direction key into the shared GameManager
 * controller. Game events pass through the base, player and room before the scene updates panels
 * and skill buttons from the room state, and OnDestroy clears the singleton and disconnects from
 * the game server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Scene_Game : Scene_Base {

	/// <summary>
	/// Must run as a coroutine; after two seconds it returns the animator's transform to the Heart
	/// pool, which Start assigns.
	/// </summary>
	IEnumerator DispawnHeart(Animator animator)
	{
		yield return new WaitForSeconds(2f);
		poolAnimator.Despawn(animator.transform);
	}

	#region methods
	/// <summary>
	/// Returns null before Awake registers the instance, after OnDestroy, or when Awake redirected
	/// to the loading scene.
	/// </summary>
	public static Scene_Game Get () {
		return _singleton;
	}

	public bool isPressing {
		get {
			return _isPressing;
		}
		set {
			_isPressing = value;
		}
	}

	public Room room {
		get {
			return GameManager.Get().room;
		}
	}

	#region ObserverMode
	public bool ObserverMode { get { return _observerMode; } }
	public bool LadderObserve { get { return ObserverMode && room.mode == 3; } }
	#endregion

	public override void Awake () {

		// check whether game manager has been initialized
		if (!GameManager.Get().isSceneInitLoaded) {
			// Returning here skips base.Awake and the singleton assignment, so Get() gives null
			// for this instance.
			Application.LoadLevel("LoadDataScene");
			return;
		}

		base.Awake ();

		// save function instance
		_singleton = this;

		playerPrefab.SetActive(false);
		myPlayerPrefab.SetActive(false);
		npcPrefab.SetActive(false);

		// initialize
		ResourceSkill skill = ResourceManager.Get().getSkillByID(100); // 연결 슈팅
		// The cool time of skill 100 becomes the delay between shots.
		shotDelay = skill.coolTime;

        // banner
        try
        {
            // An exception from the banner call is only logged, so the rest of Awake still runs.
            AndroidManager.ShowBannerAd(false);
		}
		catch(Exception e)
		{
			Utility.LogException(e);
		}

		// Restores the saved macro slot (default 0) and zeroes the three press timestamps before
		// MacroSlotChange applies the slot.
		lastMacroSlot = PlayerPrefs.GetInt("LastMacroSlot", 0);
		macroPushedAts = new float[3] { 0, 0, 0 };

		MacroSlotChange();
	}

	public override void Start () {
		poolShotSkillUnit = PoolManager.Pools["ThrowableItems"];
		poolSprites = PoolManager.Pools["SpritePool"];
		poolChatBalloons = PoolManager.Pools["ChatBalloon"];
		// Must follow the ChatBalloon lookup, because it adds prefab pools to that pool.
		InitChatBalloonPool(poolChatBalloons);
		poolAnimator = PoolManager.Pools["Heart"];
		poolUnitEffect = PoolManager.Pools["UnitEffect"];

		poolRide = PoolManager.Pools["Ride"]; // 탑승물 (열차)
		// With false the object keeps its local position and scale under the canvas rather than
		// its world placement.
		threeHeadZombieObject.transform.SetParent(threeHeadZombieCanvas.transform, false);

		base.Start();

        // banner
        try
        {
            AndroidManager.ShowBannerAd(false);
        }
        catch (Exception e)
		{
			Utility.LogException(e);
		}


        gameResultPanel.show(this, false);
        LocalizingIngameTexts ();

		// The room's mode is started only after the UI has been refreshed.
		refresh();
        room.StartMode();

	}

	public override void OnDestroy() {
		base.OnDestroy ();

		_singleton = null;

		// game end
		ClientManager.DisconnectGame();
		GameManager.Get ().useGameServer = false;
	}
	
	/// <summary>
	/// Collects id 0 plus every chat-balloon item id and loads chatBalloon_&lt;id&gt; for each;
	/// with items 5 and 9 it loads chatBalloon_0, _5 and _9, silently skipping any prefab that is
	/// missing.
	/// </summary>
	void InitChatBalloonPool (SpawnPool pool) {
		List<ResourceItem> resItems = new List<ResourceItem>(ResourceManager.Get().items.Values);
		List<int> eqType = new List<int>();
		eqType.Add(0);
		for(int i = 0; i < resItems.Count; i++)
		{
			if(resItems[i].accType == ResourceItem.AccType.CHAT_BALLOON)
			{
				eqType.Add(resItems[i].id);
			}
		}
		for(int i = 0; i < eqType.Count; i++)
        {
            int id = eqType[i];
			GameObject typePrefab = Utility.LoadResource("Prefabs/BalloonPrefab/chatBalloon_" + id, typeof(GameObject), true) as GameObject;
			if (typePrefab == null) {  continue; }

            pool.CreatePrefabPool(new PrefabPool(typePrefab.transform));
        }
	}

	/// <summary>
	/// A touch must begin within baseRadius (0.9 of the d-pad width) of its center. Once inCircle
	/// is set it may drag out to twice that. A rejected touch returns false and leaves the key
	/// unchanged.
	/// </summary>
	bool handleTouchMove (Vector2 pt) {
        // Convert to world space.
        pt = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(pt.x, pt.y, 0));

		// 조이스틱 계산
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(dpadSprite.transform);
		Vector2 center = bounds.center;
		Vector3 size = NGUIMath.CalculateAbsoluteWidgetBounds(dpadSprite.transform).size;
		float baseRadius = size.x * 0.9f;

		if (!inCircle) {
			Vector2 fromCenter = pt - center;
			if (fromCenter.magnitude >= baseRadius) return false;
		}

		Vector2 offset = pt - center;
		if (offset.magnitude >= baseRadius * 2f) return false;
		inCircle = true;

		Vector2 diff = pt - center;

		GameManager.Controller ctrl = GameManager.Get().controller;

		// Turns the angle into 0–360 counterclockwise: up (0,1) gives -90, so 90; down gives
		// 360-90 = 270; straight right gives 360, not 0.
		int degree = (int)(Math.Atan2(-diff.y, diff.x) * (180 / Math.PI));
		if (degree < 0) degree *= -1;
		else degree = 360 - degree;

		Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);

		// The knob moves along the drag angle, capped at 0.6 of baseRadius.
		dpadCtrlSprite.cachedTransform.position = center + (Vector2)(rot * new Vector3(Math.Min (baseRadius * 0.6f, diff.sqrMagnitude * 2f), 0));

		// The branch order settles the shared boundaries: 135 and 225 give left, 45 gives up, and
		// 315 gives right.
		if (135 <= degree && degree <= 225) {
			ctrl.clickingKey = 0;
			dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_L;
		} else if (45 <= degree && degree <= 135) {
			ctrl.clickingKey = 1;
			dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_U;
		} else if (degree <= 45 || 315 <= degree) {
			ctrl.clickingKey = 2;
			dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_R;
		} else if (225 <= degree && degree <= 315) {
			ctrl.clickingKey = 3;
			dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_D;
		}

		// Reversal maps each key to its opposite: left and right swap, and up and down swap.
		if(IsDPADReversed())
		{
			switch(ctrl.clickingKey)
			{
				case 0:
					ctrl.clickingKey = 2;
					dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_R;
					break;
				case 1:
					ctrl.clickingKey = 3;
					dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_D;
					break;
				case 2:
					ctrl.clickingKey = 0;
					dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_L;
					break;
				case 3:
					ctrl.clickingKey = 1;
					dpadSprite.spriteName = AtlasNames.UI_TOUCH_HIT_EVENT_DPAD_U;
					break;
			}
		}

		return true;
	}

	public int[] GetAvailableMove()
	{
		return room.modeManager.GetAvailableMove();
	}

	public void OnPressWayButton (int index) {
		GameManager.Controller ctrl = GameManager.Get ().controller;
		ctrl.clickingKey = index;

		Utility.Log ("Clicking Key : " + index);	
	}

	public void OnReleaseWayButton (int index) {
		GameManager.Controller ctrl = GameManager.Get ().controller;
		// Any release clears the key to -1, whichever button was pressed.
		ctrl.clickingKey = -1;

		Utility.Log ("Release Key");	
	}

	#region listener implementations
	/* For each game event happens, this function is called.
	 * All game events must pass this function. It handles game related events.
	 * 
	 * 1. Customize UI by checking room states and states of my player.
	 * 2. Handle packet which is serialized Event.
	 * 3. Pass main functions to actual room instance.
	 */
	public override void handleEvent (GameEvent e) {
		Room room = this.room;

		base.handleEvent (e);

		if (player != null) {
			player.handleEvent(e);
		}

		room.handleEvent (e);

		if (e.type == GameEventType.ROOM_STATE_CHANGED) {
			// Entering base selection resets every skill timer to -1; only modes 1, 33 and 3 show
			// the ladder switch panel.
			if (room.state == Room.State.SELECT_BASE)
			{
				if (room.mode == 1 || room.mode == 33 || room.mode == 3)
				{
					_ladderSwitchPanel.Show();
				}
				for (int i = 0; i < skillTimers.Length; i++)
				{
					skillTimers[i] = -1f;
				}
			}
			else if (room.state == Room.State.GAME_END)
			{
				if (duringCredits)
				{
					// Returning here during credits also skips the skill-button and layout updates
					// below.
					return;
				}
				// This check keeps the result handling from running again while the panel is
				// already showing.
				if (!Utility.IsActive(gameResultPanel))
				{
					if (room.mode == 39)
					{
						// In mode 39 the result panel appears only if the player still has life or
						// extra life; the camera is released either way.
						if (room.myTPlayer.lifeValue > 0 || room.myTPlayer.extraLifeValue > 0)
						{
							gameResultPanel.show(this, true);
							AudioController.Play(AtlasNames.SE_FIND_END);
						}
					}
					else
					{
						gameResultPanel.show(this, true);
					}
					followCamera.SetTarget (null);
					if (room.mode == 25)
					{
						Utility.SetActive(_occupationPanel, false);
					}
					_ladderSwitchPanel.Reset();
				}
			}
			else if (room.state == Room.State.WAITING)
			{
				if (mustLeaveAtResult)
				{
					OnClickLeaveRoom();
				}
				followCamera.SetTarget (null);
			}
			UpdateSkillButtons();
			UpdateUnitLayouts(false, false);
		} else if (e.type == GameEventType.ROOM_MODE_CHANGED) {
			UpdateSkillButtons();
			UpdateUnitLayouts(false, false);
		} else if (e.type == GameEventType.QUICK_SKILLS_UPDATED) {
			UpdateSkillButtons();
		} else if (e.type == GameEventType.MY_PLAYER_UNIT_UPDATED) {
			if (player.unitInfo != null)
			{
				UpdateSkillButtons();
			}
		}else if(e.type == GameEventType.SOCKET_GOT_PACKET) {
			// The first argument is cast with as, so a non-Packet value reaches handlePacket as
			// null.
			lesiam.Packet p = e.args[0] as lesiam.Packet;
			
			handlePacket (p);
		}
	}

	#endregion // handle events
	#endregion // functions
}
