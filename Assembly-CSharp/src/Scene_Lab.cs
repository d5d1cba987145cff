/*
 * Drives the lab screen, where the player researches, upgrades the lab and buys the skin that a
 * research yields. It asks the server for the lab, maps the server's status onto a client State
 * and redraws the widgets for that state through Refresh. Button handlers send LabRequest packets,
 * and their STC_LAB_RESULT replies come back through handleEvent. That method picks an effect
 * coroutine or HandleLabResult from flags set before the request. The state saved per player in
 * PlayerPrefs lets ConvertSStateToCState spot a finished research or upgrade. Timer ends and focus
 * changes re-query the server, so the screen is rebuilt from the server's latest snapshot.
 */
using lesiam;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Lab : Scene_Base
{
	/// <summary>
	/// The numeric values are cast straight from the server's lab status in SetState. RESEARCH_END
	/// and UPGRADE_END are produced by ConvertSStateToCState. NONE (-1) is also what GetSavedState
	/// returns when nothing is saved.
	/// </summary>
	public enum State
	{
		NONE = -1,
		DEFAULT = 1,
		RESEARCHING = 2,
		WAITING = 3,
		UPGRADING = 4,
		RESEARCH_END = 5,
		UPGRADE_END = 6
	}

	private const string LAB_STATE_KEY = "lab_state";

	[SerializeField]
	private Panel_TopBar topBar;
	[SerializeField]
	private UILabel _curLevel;
	[SerializeField]
	private UILabel _orgLevel;
	[SerializeField]
	private UIFixedChangeSprite _upgradingArrow;
	[SerializeField]
	private UILabel _timerLabel;
	[SerializeField]
	private DigitalTimer _timer;
	[SerializeField]
	private UISprite _qualObject;
	[SerializeField]
	private UILabel _qualification;
	[SerializeField]
	private UILabel _qualLabel;
	[SerializeField]
	private UISprite _check;
	[SerializeField]
	private GameObject _buySkin;
	[SerializeField]
	private UIImageButton _buySkinButton;
	[SerializeField]
	private UILabel _buySkinPrice;
	[SerializeField]
	private UISprite _statusBackground;
	[SerializeField]
	private UILabel _statusLabel;
	[SerializeField]
	private UIImageButton _leftButton;
	[SerializeField]
	private UIImageButton _rightButton;
	[SerializeField]
	private UIImageButton _researchButton;
	[SerializeField]
	private UILabel _researchButtonLabel;
	[SerializeField]
	private UISprite _skinNameBg;
	[SerializeField]
	private UILabel _skinName;
	[SerializeField]
	private GameSprite _leftSkin;
	[SerializeField]
	private TweenAlpha _leftSkinTweenAlpha;
	[SerializeField]
	private Panel_GettableSkinList _gettableSkinList;
	[SerializeField]
	private Panel_BuyInfSkin _buyInfSkin;
	[SerializeField]
	private Animator _labAnimator;
	[SerializeField]
	private GameSprite[] _labDolEs;

	/// <summary>
	/// Latest lab snapshot from the server. It stays null until the first STC_LAB_QUERY_INFO or a
	/// successful STC_LAB_RESULT, and Refresh and the click handlers return early while it is null.
	/// </summary>
	private TLab _lab;
	/// <summary>
	/// Resource rows for the current and next level, both reloaded together by HandleLevel or the
	/// info reply. A null next row marks the max level.
	/// </summary>
	private ResourceLab _resourceLab;
	private ResourceLab _resourceLabNext;
	/// <summary>
	/// Silhouette indices 0..3, shuffled once in InitLabDolE; SetLabDolE shows the first N of them.
	/// </summary>
	private List<int> _labDolEIdxs;

	/// <summary>
	/// Last request type sent, read by SetAnimator after a successful result to choose an animator
	/// trigger.
	/// </summary>
	private LabRequest.Type _labRequestType;

	private Color DISABLE_COLOR = new Color(67f / 255f, 66f / 255f, 66f / 255f);
	private Color ACTIVE_COLOR_TITLE = new Color(120f / 255f, 166f / 255f, 201f / 255f);
	private Color ACTIVE_COLOR_BODY = new Color(0f, 166 / 255f, 1f);

	/// <summary>
	/// Starts as NONE, so Refresh draws only the top bar until the first info reply sets a real
	/// state.
	/// </summary>
	private State _state = State.NONE;
	/// <summary>
	/// These flags are raised around a request and read when its reply arrives. The first three
	/// pick one-shot animations in RefreshResearching and RefreshUpgrading, and the last three
	/// route a success in handleEvent.
	/// </summary>
	private bool _isBuying = false;
	private bool _isResearchStarting = false;
	private bool _isUpgradeStarting = false;
	private bool _isReResearching = false;
	private bool _isUpgradeImmediate = false;

	/// <summary>
	/// True when no lab row exists for level + 1. Every Refresh method uses it to decide between
	/// the max-level texts and the next-level costs.
	/// </summary>
	public bool isMaxLevel
	{
		get
		{
			return _resourceLabNext == null;
		}
	}

	/// <summary>
	/// When the scene's init data has not been loaded, it jumps to the loading scene and returns
	/// before base.Awake, so nothing else here runs.
	/// </summary>
	public override void Awake()
	{
		if (GameManager.Get().isSceneInitLoaded)
		{
			base.Awake();
			AndroidManager.ShowBannerAd(false);
		}
		else
		{
			SceneManager.LoadScene("LoadingScene");
			return;
		}

		if (GameManager.Get().showSnow)
		{
			ShowBackgroundParticle();
		}

		PlayBGM(SoundPath.BGM_LOBBY);
	}

	/// <summary>
	/// Order matters here. InitLabDolE must fill _labDolEIdxs before Refresh reaches SetLabDolE.
	/// The first Refresh shows only the top bar because _state is still NONE, and the loading alert
	/// stays up until the info reply hides it.
	/// </summary>
	private void Start()
	{
		base.Start();

		InitLabDolE();

		Refresh();

		showLoadingAlert();

		RequestLabInfo();

		if (TutorialManager.Get().HaveToShowTutorial(this))
		{
			TutorialManager.Get().ShowTutorial(this);
		}
	}

	/// <summary>
	/// Lets the base class consume the back press first, for example to close an open panel, and
	/// only otherwise returns to the lobby.
	/// </summary>
	public override void OnBack()
	{
		if (OnBackBase())
		{
			return;
		}

		AwesomeSceneManager.Get().LoadLobby(false);
	}

	/// <summary>
	/// Sends an empty lab query. The reply, STC_LAB_QUERY_INFO, is handled in handleEvent, which
	/// hides the loading alert and rebuilds the state.
	/// </summary>
	private void RequestLabInfo()
	{
		Packet packet = new Packet();
		packet.type = Packet.Type.CTS_LAB_QUERY_INFO;

		LabQueryInfo query = new LabQueryInfo();

		Utility.AppendValue(packet, query);

		ClientManager.SendPacket(packet, true);
	}

	/// <summary>
	/// Remembers the type before sending, so SetAnimator can later play the matching trigger once
	/// the result comes back.
	/// </summary>
	public void RequestLab(LabRequest.Type type)
	{
		_labRequestType = type;

		Packet packet = new Packet();
		packet.type = Packet.Type.CTS_LAB;

		LabRequest request = new LabRequest();
		request.type = (int)type;

		Utility.AppendValue(packet, request);

		ClientManager.SendPacket(packet, true);
	}

	/// <summary>
	/// Handles only SOCKET_GOT_PACKET events after the base class has seen them: lab info, lab
	/// action results and player info updates.
	/// </summary>
	public override void handleEvent(GameEvent e)
	{
		base.handleEvent(e);

		switch (e.type)
		{
			case GameEventType.SOCKET_GOT_PACKET:
			{
				Packet packet = e.args[0] as Packet;
				if (packet != null)
				{
					if (packet.type == Packet.Type.STC_LAB_QUERY_INFO)
					{
						hideLoadingAlert();

						LabQueryInfoResult result = Utility.GetExtensible<LabQueryInfoResult>(packet);

						// The level resources are refreshed here together with the snapshot,
						// because every Refresh method reads them.
						_lab = result.lab;

						_resourceLab = ResourceManager.Get().GetLabByLevel(_lab.level);
						_resourceLabNext = ResourceManager.Get().GetLabByLevel(_lab.level + 1);

						// force is false, so the saved client state can turn a plain DEFAULT or
						// WAITING into an END state.
						SetState(_lab.status, false);

						Refresh();
					}
					else if (packet.type == Packet.Type.STC_LAB_RESULT)
					{
						LabResult result = Utility.GetExtensible<LabResult>(packet);

						hideLoadingAlert();

						// On success the flags are checked in a fixed order: immediate upgrade,
						// then re-research, then buying. The two effect coroutines call
						// HandleLevel, Refresh or HandleLabResult themselves once their delay
						// ends.
						if (LMPacketResult.isSuccess(result.status))
						{
							_lab = result.lab;

							if (_isUpgradeImmediate)
							{
								StartUpgradeImmediateEffect();
							}
							else if (_isReResearching)
							{
								StartReResearchEffect();
							}
							else if (_isBuying)
							{
								_isBuying = false;

								Panel_Alert alert = GameManager.Get().showAlert(LocalizerUtility.Localized("버킹에 성공 했습니다."), Panel_Alert.ButtonType.OKAY);
								if (alert != null)
								{
									alert.SetFrontLayer();
								}

								HandleLabResult();
							}
							else
							{
								HandleLabResult();
							}
						}
						else
						{
							// On failure the three routing flags are cleared, so the next
							// successful result is not sent into an effect meant for the failed
							// request.
							_isReResearching = false;
							_isUpgradeImmediate = false;
							_isBuying = false;

							Panel_Alert alert = GameManager.Get().showAlert(result.message, Panel_Alert.ButtonType.OKAY);
							if (alert != null)
							{
								alert.SetFrontLayer();
							}
						}
					}
					else if (packet.type == Packet.Type.STC_PLAYER_INFO)
					{
						// Player info carries currency changes, such as after buying or paying
						// diamonds, so only the top bar is redrawn.
						RefreshTopbar();
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Reloads both level rows from _lab.level; it must run after _lab changes and before any
	/// Refresh.
	/// </summary>
	private void HandleLevel()
	{
		_resourceLab = ResourceManager.Get().GetLabByLevel(_lab.level);
		_resourceLabNext = ResourceManager.Get().GetLabByLevel(_lab.level + 1);
	}

	/// <summary>
	/// Level rows first, then the converted state, then the UI, then the trigger for the request
	/// type, because Refresh reads both the rows and _state.
	/// </summary>
	private void HandleLabResult()
	{
		HandleLevel();
		SetState(_lab.status);
		Refresh();

		SetAnimator();
	}

	/// <summary>
	/// Compares the server state with the last state saved on this device. For example, saved
	/// RESEARCHING with server DEFAULT or WAITING gives RESEARCH_END. Saved UPGRADING with server
	/// DEFAULT gives UPGRADE_END. Any other pair is returned unchanged.
	/// </summary>
	public static State ConvertSStateToCState(State sState)
	{
		State savedState = GetSavedState();

		if ((sState == State.DEFAULT || sState == State.WAITING) && savedState == State.RESEARCHING)
		{
			sState = State.RESEARCH_END;
		}
		else if (sState == State.DEFAULT && savedState == State.UPGRADING)
		{
			sState = State.UPGRADE_END;
		}

		return sState;
	}

	/// <summary>
	/// Saves the resulting state under a per-player key, and that saved value is what the next
	/// conversion compares against. Example: once RESEARCH_END has been saved, a later DEFAULT from
	/// the server no longer matches RESEARCHING and stays DEFAULT, so the end screen shows only
	/// once.
	/// </summary>
	public void SetState(int newState, bool force = false)
	{
		_state = (State)newState;

		if (force == false)
		{
			_state = ConvertSStateToCState(_state);
		}

		// Uses the same key prefix and player id that GetSavedState reads.
		PlayerPrefs.SetInt("lab_state" + GameManager.Get().myPlayer.tplayer.id, (int)_state);
	}

	private void Refresh()
	{
		topBar.sceneNameLabel.text = LocalizerUtility.Localized("연구소");

		RefreshTopbar();

		if (_state == State.NONE)
			return;

		if (_lab == null)
		{
			return;
		}

		// RefreshCommon resets the shared widgets first, and the state method then overrides
		// whatever differs for its state.
		RefreshCommon();

		State state = _state;

		switch (state)
		{
			case State.DEFAULT:
				RefreshDefault();
				break;
			case State.RESEARCHING:
				RefreshResearching();
				break;
			case State.WAITING:
				RefreshWaiting();
				break;
			case State.UPGRADING:
				RefreshUpgrading();
				break;
			case State.RESEARCH_END:
				RefreshResearchEnd();
				break;
			case State.UPGRADE_END:
				RefreshUpgradeEnd();
				break;
		}
	}

	/// <summary>
	/// Sets the baseline every state starts from: level text, hidden old level and arrow, enabled
	/// buy button, plain qualification panel and visible silhouettes.
	/// </summary>
	private void RefreshCommon()
	{
		_curLevel.text = "Lv. " + _lab.level;
		Utility.SetActive(_orgLevel, false);

		_researchButtonLabel.text = LocalizerUtility.Localized("연구");

		Utility.SetActive(_leftSkin, false);
		_buySkinButton.isEnabled = true;

		_qualObject.spriteName = "pn_purchase_qualification_off";
		_qualification.color = Color.white;

		Utility.SetActive(_statusLabel, true);

		Utility.SetActive(_upgradingArrow, false);

		_statusBackground.spriteName = "pn_purchase_state_memberfalse";

		SetLabDolE();
	}

	/// <summary>
	/// Idle screen. The left button starts an upgrade using minerals and is enabled only when the
	/// server reports the condition met; the right button offers the instant upgrade price.
	/// </summary>
	private void RefreshDefault()
	{
		_timerLabel.text = LocalizerUtility.Localized("진행시간");

		// Clears any countdown left over from an earlier state.
		_timer.Clear();

		Utility.SetActive(_qualObject, true);

		// At max level there is no next condition to show, so the check is off and the text is
		// blank.
		if (isMaxLevel)
		{
			_check.spriteName = "pn_purchase_list_check_off";

			_qualification.text = string.Empty;
		}
		else
		{
			if (_lab.condition)
			{
				_check.spriteName = "pn_purchase_list_check_on";
			}
			else
			{
				_check.spriteName = "pn_purchase_list_check_off";
			}

			_qualification.text = _lab.conditionDesc;

			_qualLabel.color = ACTIVE_COLOR_TITLE;
		}

		if (isMaxLevel)
		{
			_statusLabel.text = LocalizerUtility.Localized("연구 완료");
		}
		else
		{
			_statusLabel.text = LocalizerUtility.Localized("준비중");
		}

		_statusLabel.color = Color.white;

		_buySkin.SetActive(false);

		if (isMaxLevel)
		{
			_leftButton.textLabel.text = LocalizerUtility.Localized("완료됨");
			_leftButton.isEnabled = false;
			_leftButton.textLabel.color = DISABLE_COLOR;

			_rightButton.textLabel.text = LocalizerUtility.Localized("완료됨");
			_rightButton.isEnabled = false;
			_rightButton.textLabel.color = DISABLE_COLOR;
		}
		else
		{
			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
			_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("연구 즉시 시작 {0}"), _resourceLabNext.immediateUpgradePrice);

			_leftButton.isEnabled = _lab.condition;
			_leftButton.textLabel.color = _lab.condition ? Color.white : DISABLE_COLOR;

			_rightButton.isEnabled = true;
			_rightButton.textLabel.color = Color.white;
		}

		Utility.SetActive(_skinNameBg, false);

		Utility.SetActive(_researchButton, true);
		_researchButton.isEnabled = true;
	}

	/// <summary>
	/// Research in progress. The qualification panel is greyed, the right button shows the price to
	/// finish the research now, and the timer counts to completeTime.
	/// </summary>
	private void RefreshResearching()
	{
		_timerLabel.text = LocalizerUtility.Localized("진행시간");
		_qualObject.spriteName = "pn_purchase_qualification_disable";
		_qualLabel.color = DISABLE_COLOR;
		_qualification.color = DISABLE_COLOR;

		_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("연구완료까지 {0}다이아"), _resourceLab.timeReducePrice);
		_rightButton.textLabel.color = Color.white;
		_rightButton.isEnabled = true;

		Utility.SetActive(_skinNameBg, false);

		Utility.SetActive(_researchButton, true);
		_researchButton.enabled = false;
		_researchButtonLabel.text = LocalizerUtility.Localized("랩 용병 연구중");

		// The research trigger fires only on the first refresh after the player started a
		// research, and the flag is consumed here, so later reloads do not replay it.
		if (_isResearchStarting)
		{
			_isResearchStarting = false;

			_labAnimator.SetTrigger("research");
		}

		Utility.SetActive(_qualObject, true);

		if (isMaxLevel)
		{
			_check.spriteName = "pn_purchase_list_check_on";
			_qualification.text = string.Empty;
		}
		else
		{
			_check.spriteName = "pn_purchase_list_check_disable";
			// Colour markup is stripped so the greyed label colour is not overridden by tags
			// inside the description.
			_qualification.text = Utility.RemoveColor(_lab.conditionDesc);
		}

		_statusBackground.spriteName = "pn_purchase_state_memberfalse";
		_statusLabel.text = LocalizerUtility.Localized("랩 용병 연구중");
		_statusLabel.color = DISABLE_COLOR;

		_buySkin.SetActive(false);

		if (isMaxLevel)
		{
			_leftButton.textLabel.text = LocalizerUtility.Localized("연구 취소");
			_leftButton.isEnabled = false;
		}
		else
		{
			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
			_leftButton.isEnabled = false;
		}

		_leftButton.textLabel.color = DISABLE_COLOR;

		// When the countdown reaches zero, OnTimerEnd reloads the lab from the server.
		_timer.Play(_lab.completeTime, OnTimerEnd);
	}

	/// <summary>
	/// Research finished and the resulting skin is on offer until completeTime. It shows the item,
	/// its discounted price, the unit preview and the re-research button.
	/// </summary>
	private void RefreshWaiting()
	{
		ResourceItem item = ResourceManager.Get().getItemByID(_lab.itemID);

		_timerLabel.text = LocalizerUtility.Localized("연구 완료");

		_timer.Play(_lab.completeTime, OnTimerEnd);

		_buySkin.SetActive(true);

		if (item != null)
		{
			_skinName.text = item.name;

			Utility.SetActive(_skinNameBg, true);

			// Discounted price is labPrice * (1 - discount), rounded. For example, labPrice 1000
			// with discount 0.25 shows 750, and the percent shown is (int)(0.25 * 100) = 25.
			_buySkinPrice.text = string.Format(LocalizerUtility.Localized("<color=#ffd600ff>{0}B/{1}</color>달 일 때 게임 땜에 잠긴 <color=#a6a6a6ff>[{2}%]</color> 할인!"), Utility.RemoveColor(item.labTierName), Mathf.RoundToInt(item.labPrice * (1f - _lab.discount)), (int)(_lab.discount * 100f));
		}

		if (isMaxLevel)
		{
			_qualification.text = string.Empty;

			_check.spriteName = "pn_purchase_list_check_off";
		}
		else
		{
			_qualification.text = _lab.conditionDesc;
			_qualLabel.color = ACTIVE_COLOR_TITLE;

			if (_lab.condition)
			{
				_check.spriteName = "pn_purchase_list_check_off";
			}
			else
			{
				_check.spriteName = "pn_purchase_list_check_disable";
			}
		}

		Utility.SetActive(_statusLabel, false);

		Utility.SetActive(_researchButton, true);
		_researchButton.isEnabled = true;
		_researchButtonLabel.text = string.Format(LocalizerUtility.Localized("리마인드(<color=red>3</color>회)"), _lab.reresearchPrice);

		if (item != null)
		{
			// The preview plays "wait" when the unit sprite has that action and falls back to
			// "idle". Anomaly skins are drawn at twice the scale.
			ResourceUnit unit = ResourceManager.Get().getUnitByID(item.unitID);

			if (unit != null)
			{
				_leftSkin.resourceSprite = unit.sprite;
				if (_leftSkin.HasAction("wait"))
					_leftSkin.actionName = "wait";
				else
					_leftSkin.actionName = "idle";

				Utility.SetActive(_leftSkin, true);

				if (item.type == ResourceType.ANOMALY_SKIN)
				{
					_leftSkin.SetFixedScale(true, new Vector2(2f, 2f));
				}
				else
				{
					_leftSkin.SetFixedScale(true, new Vector2(1f, 1f));
				}
			}
		}

		if (isMaxLevel)
		{
			_rightButton.textLabel.text = LocalizerUtility.Localized("연구 완료");
			_rightButton.isEnabled = false;
			_rightButton.textLabel.color = DISABLE_COLOR;

			_leftButton.textLabel.text = LocalizerUtility.Localized("연구 취소");
			_leftButton.isEnabled = false;
			_leftButton.textLabel.color = DISABLE_COLOR;
		}
		else
		{
			_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("연구 즉시 시작 {0}"), _resourceLabNext.immediateUpgradePrice);
			_leftButton.isEnabled = _lab.condition;

			_rightButton.textLabel.color = Color.white;
			_rightButton.isEnabled = true;
			_leftButton.textLabel.color = _lab.condition ? Color.white : DISABLE_COLOR;

			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
		}
	}

	/// <summary>
	/// Upgrade in progress: shows "old level → new level" with the arrow, greys out every button
	/// and hides the silhouettes that RefreshCommon had just shown.
	/// </summary>
	private void RefreshUpgrading()
	{
		_curLevel.text = string.Format("→ 레벨 {0} 업그레이드", _lab.level + 1);
		Utility.SetActive(_orgLevel, true);

		_orgLevel.text = string.Format("Lv. {0} →", _lab.level);
		_orgLevel.MakePixelPerfect();

		Utility.SetActive(_upgradingArrow, true);

		_timerLabel.text = LocalizerUtility.Localized("진행시간");

		Utility.SetActive(_skinNameBg, false);

		_statusBackground.spriteName = "pn_purchase_state_memberon";
		_statusLabel.text = LocalizerUtility.Localized("랩 용병 업그레이드 중");

		Utility.SetActive(_qualObject, true);

		if (isMaxLevel)
		{
			_qualification.text = string.Empty;
			_qualObject.spriteName = "pn_purchase_qualification_disable";
			_check.spriteName = "pn_purchase_list_check_off";
		}
		else
		{
			_qualification.text = Utility.RemoveColor(_lab.conditionDesc);
			_check.spriteName = "pn_purchase_list_check_off";
			_qualLabel.color = DISABLE_COLOR;
			_qualObject.spriteName = "pn_purchase_qualification_disable";
		}

		_qualification.color = DISABLE_COLOR;

		if (isMaxLevel)
		{
			_leftButton.textLabel.text = LocalizerUtility.Localized("연구 완료");
			_leftButton.isEnabled = false;
			_leftButton.textLabel.color = DISABLE_COLOR;

			_rightButton.textLabel.text = LocalizerUtility.Localized("완료됨");
			_rightButton.isEnabled = false;
			_rightButton.textLabel.color = DISABLE_COLOR;
		}
		else
		{
			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
			_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("업그레이드 완료까지 {0}다이아"), _resourceLabNext.immediateUpgradePrice);

			_leftButton.isEnabled = false;
			_leftButton.textLabel.color = DISABLE_COLOR;

			_rightButton.isEnabled = false;
			_rightButton.textLabel.color = DISABLE_COLOR;
		}

		_researchButtonLabel.text = LocalizerUtility.Localized("업그레이드 중 비활성화");

		Utility.SetActive(_researchButton, false);
		_researchButton.isEnabled = false;

		_statusLabel.color = DISABLE_COLOR;

		_buySkin.SetActive(false);

		_timer.Play(_lab.completeTime, OnTimerEnd);

		SetLabDolE(false);

		// Like the research trigger, the upgrade trigger plays once after the player starts an
		// upgrade, then the flag is consumed.
		if (_isUpgradeStarting)
		{
			_isUpgradeStarting = false;

			_labAnimator.SetTrigger("upgrade");
		}
	}

	/// <summary>
	/// Client-only state shown once after a research finishes. The main button is relabelled for
	/// re-research, and clicking it moves to WAITING in OnClickResearch.
	/// </summary>
	private void RefreshResearchEnd()
	{
		_timerLabel.text = LocalizerUtility.Localized("진행시간");
		_timer.Clear();

		Utility.SetActive(_qualObject, true);

		if (isMaxLevel)
		{
			_check.spriteName = "pn_purchase_list_check_on";
			_qualification.text = string.Empty;
			_qualObject.spriteName = "pn_purchase_qualification_disable";
		}
		else
		{
			_check.spriteName = "pn_purchase_list_check_off";
			_qualification.text = Utility.RemoveColor(_lab.conditionDesc);
			_qualification.color = DISABLE_COLOR;
			_qualObject.spriteName = "pn_purchase_qualification_disable";
		}

		_qualLabel.color = DISABLE_COLOR;

		_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("연구 즉시 시작 {0}"), _resourceLab.timeReducePrice);
		_rightButton.isEnabled = false;
		_rightButton.textLabel.color = DISABLE_COLOR;

		Utility.SetActive(_skinNameBg, false);

		Utility.SetActive(_researchButton, true);

		if (isMaxLevel)
		{
			_leftButton.textLabel.text = LocalizerUtility.Localized("연구 취소");
		}
		else
		{
			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
		}

		_leftButton.isEnabled = false;
		_leftButton.textLabel.color = DISABLE_COLOR;

		_statusBackground.spriteName = "pn_purchase_state_memberfalse";
		_statusLabel.text = LocalizerUtility.Localized("연구완료");
		_statusLabel.color = DISABLE_COLOR;

		_buySkin.SetActive(false);

		_researchButton.isEnabled = true;
		_researchButtonLabel.text = LocalizerUtility.Localized("재연구");
	}

	/// <summary>
	/// Client-only state shown once after an upgrade. It plays the finish trigger and a sound, then
	/// saves DEFAULT with force, so the next conversion cannot yield UPGRADE_END again.
	/// </summary>
	private void RefreshUpgradeEnd()
	{
		_timerLabel.text = LocalizerUtility.Localized("진행시간");

		_timer.Clear();

		Utility.SetActive(_qualObject, true);

		if (isMaxLevel)
		{
			_check.spriteName = "pn_purchase_list_check_on";
		}
		else
		{
			if (_lab.condition)
			{
				_check.spriteName = "pn_purchase_list_check_on";
			}
			else
			{
				_check.spriteName = "pn_purchase_list_check_off";
			}
		}

		if (isMaxLevel)
		{
			_statusLabel.text = LocalizerUtility.Localized("연구 완료");
		}
		else
		{
			_statusLabel.text = LocalizerUtility.Localized("업그레이드 완료");
		}

		_statusLabel.color = Color.white;
		_buySkin.SetActive(false);

		_qualification.text = string.Empty;

		Utility.SetActive(_skinNameBg, false);

		Utility.SetActive(_researchButton, true);
		_researchButton.isEnabled = true;

		_labAnimator.SetTrigger("finish");

		if (isMaxLevel)
		{
			_leftButton.textLabel.text = LocalizerUtility.Localized("이미 최고 레벨입니다.");
			_leftButton.isEnabled = false;
			_leftButton.textLabel.color = DISABLE_COLOR;
			_rightButton.textLabel.text = LocalizerUtility.Localized("완료됨");
			_rightButton.isEnabled = false;
			_rightButton.textLabel.color = DISABLE_COLOR;
		}
		else
		{
			_qualification.text = _lab.conditionDesc;
			_qualLabel.color = ACTIVE_COLOR_TITLE;

			_leftButton.textLabel.text = string.Format(LocalizerUtility.Localized("보유: {0}"), _resourceLabNext.requiredMineral);
			_rightButton.textLabel.text = string.Format(LocalizerUtility.Localized("연구 즉시 시작 {0}"), _resourceLabNext.immediateUpgradePrice);

			_leftButton.isEnabled = _lab.condition;
			_rightButton.isEnabled = true;
			_leftButton.textLabel.color = _lab.condition ? Color.white : DISABLE_COLOR;
			_rightButton.textLabel.color = Color.white;
		}

		// force true skips conversion, so DEFAULT is written directly as the saved state.
		SetState((int)State.DEFAULT, true);

		AudioController.Play(SoundPath.SFX_CLICK_KR_NORMAL);
	}

	/// <summary>
	/// Opens the list of skins obtainable at the current lab level.
	/// </summary>
	public void OnClickList()
	{
		if (_lab == null)
			return;

		_gettableSkinList.Initialize(_lab.level);
	}

	/// <summary>
	/// Opens the purchase panel with the current lab snapshot.
	/// </summary>
	public void OnClickBuySkin()
	{
		if (_lab == null)
		{
			return;
		}

		_buyInfSkin.Show( _lab );
	}

	/// <summary>
	/// The flag makes a successful result show a success alert before HandleLabResult. The loading
	/// alert stays until the result packet arrives.
	/// </summary>
	public void BuySkin()
	{
		// 무한 로딩 창 띄우기
		_isBuying = true;
		showLoadingAlert(LocalizerUtility.Localized("버킹중"));

		RequestLab(LabRequest.Type.BUY_SKIN);
	}

	/// <summary>
	/// What the main button does depends on the state. In WAITING it asks to confirm a re-research,
	/// in DEFAULT it starts research, and in RESEARCH_END it moves to WAITING locally and reloads.
	/// </summary>
	public void OnClickResearch()
	{
		if (_lab == null)
			return;

		if (_state == State.WAITING)
		{
			Panel_Alert panel = GameManager.Get().showAlert(LocalizerUtility.Localized("다른 연구소를 연구하시겠습니까?"), Panel_Alert.ButtonType.YES_NO,
					(Panel_Alert alert, int result) => {

						if (result == 1)
						{
							RequestLab(LabRequest.Type.RE_RESEARCH);
							// The flag routes the coming success result to StartReResearchEffect
							// instead of HandleLabResult.
							_isReResearching = true;
						}
					});

			if (panel != null)
			{
				Utility.SetFrontLayerRecursively(panel.gameObject);
			}

			return;
		}

		if (_state == State.DEFAULT)
		{
			RequestLab(LabRequest.Type.RESEARCH_START);

			// Read by RefreshResearching to fire the research trigger once the server confirms.
			_isResearchStarting = true;
		}
		else if (_state == State.RESEARCH_END)
		{
			AudioController.Play(SoundPath.SFX_CLICK_KR_NORMAL);

			// The saved state is RESEARCH_END here, so conversion leaves WAITING unchanged; the
			// one-second Reload then fetches the server's view.
			SetState((int)State.WAITING, false);

			StartCoroutine(Reload());

			_labAnimator.SetTrigger("remind");
		}
	}

	/// <summary>
	/// In DEFAULT and WAITING this asks to confirm a mineral upgrade. _isUpgradeStarting is read by
	/// RefreshUpgrading to play the upgrade trigger once.
	/// </summary>
	public void OnClickLeftBtn()
	{
		switch (_state)
		{
			case State.DEFAULT:
			case State.WAITING:
				{
					Panel_Alert panel = GameManager.Get().showAlert(LocalizerUtility.Localized("업그레이드 하시겠습니까?"), Panel_Alert.ButtonType.YES_NO,
						(Panel_Alert alert, int result) => {
							if (result == 1)
							{
								RequestLab(LabRequest.Type.UPGRADE_START);
							}
						});

					Utility.SetFrontLayerRecursively(panel.gameObject);

					_isUpgradeStarting = true;
				}
				break;
		}
	}

	/// <summary>
	/// In DEFAULT and WAITING this offers an instant upgrade paid in diamonds, and in RESEARCHING
	/// it offers to cancel the research.
	/// </summary>
	public void OnClickRightBtn()
	{
		switch (_state)
		{
			case State.DEFAULT:
				{
					Panel_Alert panel = GameManager.Get().showAlert(LocalizerUtility.Localized("즉시 업그레이드 하시겠습니까?"), Panel_Alert.ButtonType.YES_NO,
						(Panel_Alert alert, int result) => {
							if (result == 1)
							{
								// Set only when the player answers yes.
								_isUpgradeImmediate = true;
								RequestLab(LabRequest.Type.UPGRADE_IMMEDIATE);
							}
						});

					Utility.SetFrontLayerRecursively(panel.gameObject);
				}
				break;
			case State.RESEARCHING:
				{
					Panel_Alert panel = GameManager.Get().showAlert(LocalizerUtility.Localized("연구를 종료 하시겠습니까?"), Panel_Alert.ButtonType.YES_NO,
						(Panel_Alert alert, int result) => {
							if (result == 1)
							{
								RequestLab(LabRequest.Type.RESEARCH_CANCEL);
							}
						});

					Utility.SetFrontLayerRecursively(panel.gameObject);
				}
				break;
			case State.WAITING:
				{
					Panel_Alert panel = GameManager.Get().showAlert(LocalizerUtility.Localized("즉시 업그레이드 하시겠습니까?"), Panel_Alert.ButtonType.YES_NO,
						(Panel_Alert alert, int result) => {
							if (result == 1)
							{
								// Set only when the player answers yes.
								_isUpgradeImmediate = true;
								RequestLab(LabRequest.Type.UPGRADE_IMMEDIATE);
							}
						});

					Utility.SetFrontLayerRecursively(panel.gameObject);
				}
				break;
		}
	}

	/// <summary>
	/// Called by the countdown of the researching, waiting and upgrading screens. When the skin
	/// offer expires in WAITING it fades the preview and disables re-research, and every state then
	/// reloads from the server.
	/// </summary>
	private void OnTimerEnd()
	{
		if (_state == State.WAITING)
		{
			_researchButton.isEnabled = false;

			StartCoroutine(DoSkinTweenAlpha());

			Utility.SetActive(_skinNameBg, false);
		}

		StartCoroutine(Reload());
	}

	/// <summary>
	/// Shows the loading alert, waits one second, then re-queries; the info reply hides the alert
	/// and redraws.
	/// </summary>
	private IEnumerator Reload()
	{
		showLoadingAlert();

		yield return new WaitForSeconds(1f);

		RequestLabInfo();
	}

	/// <summary>
	/// Whenever the app regains focus, the lab is re-queried so the state and timers are rebuilt
	/// from the server's current snapshot.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			showLoadingAlert();

			RequestLabInfo();
		}
	}

	/// <summary>
	/// Raises the loading alert to the front layer so it covers this scene's panels.
	/// </summary>
	public override Panel_Alert showLoadingAlert(string text = null)
	{
		Panel_Alert alert = base.showLoadingAlert(text);

		Utility.SetFrontLayer(alert.gameObject);

		return alert;
	}

	/// <summary>
	/// The flag is cleared as soon as the coroutine starts; the coroutine itself finishes the
	/// refresh later.
	/// </summary>
	private void StartUpgradeImmediateEffect()
	{
		StartCoroutine(UpgradeImmediateEffect());

		_isUpgradeImmediate = false;
	}

	/// <summary>
	/// Locks every control while the upgrade animation plays for three seconds. It then sets
	/// UPGRADE_END, which conversion leaves unchanged, reloads the level rows from the _lab already
	/// stored by handleEvent, and redraws.
	/// </summary>
	private IEnumerator UpgradeImmediateEffect()
	{
		_labAnimator.SetTrigger("upgrade");

		_leftButton.textLabel.color = DISABLE_COLOR;
		_rightButton.textLabel.color = DISABLE_COLOR;

		Utility.SetActive(_skinNameBg, false);

		_researchButtonLabel.text = LocalizerUtility.Localized("업그레이드 중 비활성화");
		_buySkinButton.isEnabled = false;
		_leftButton.isEnabled = false;
		_rightButton.isEnabled = false;

		Utility.SetActive(_researchButton, false);
		_researchButton.isEnabled = false;

		yield return new WaitForSeconds(3.0f);

		SetState((int)State.UPGRADE_END, false);

		HandleLevel();

		Refresh();
	}

	/// <summary>
	/// The preview fade and the control lockout run in parallel, and the routing flag is cleared at
	/// once.
	/// </summary>
	private void StartReResearchEffect()
	{
		StartCoroutine(DoSkinTweenAlpha());
		StartCoroutine(ReResearchEffect());

		_isReResearching = false;
	}

	/// <summary>
	/// Plays the upgrade trigger for three seconds, resets with "none", waits one more second and
	/// re-enables the controls. HandleLabResult then rebuilds the screen, and SetAnimator adds no
	/// trigger for a RE_RESEARCH request.
	/// </summary>
	private IEnumerator ReResearchEffect()
	{
		_researchButton.isEnabled = false;

		_buySkinButton.isEnabled = false;
		_leftButton.isEnabled = false;
		_rightButton.isEnabled = false;

		_leftButton.textLabel.color = DISABLE_COLOR;
		_rightButton.textLabel.color = DISABLE_COLOR;

		Utility.SetActive(_skinNameBg, false);

		_labAnimator.SetTrigger("upgrade");

		yield return new WaitForSeconds(3.0f);

		_labAnimator.SetTrigger("none");

		yield return new WaitForSeconds(1.0f);

		AudioController.Play(SoundPath.SFX_GO_LABBATTLE);

		_researchButton.isEnabled = true;
		_buySkinButton.isEnabled = true;

		_leftButton.isEnabled = true;
		_rightButton.isEnabled = true;
		_leftButton.textLabel.color = Color.white;
		_rightButton.textLabel.color = Color.white;

		HandleLabResult();
	}

	/// <summary>
	/// Plays the preview fade from the start for two seconds, then rewinds and disables it so the
	/// next run starts clean.
	/// </summary>
	private IEnumerator DoSkinTweenAlpha()
	{
		_leftSkinTweenAlpha.enabled = true;

		_leftSkinTweenAlpha.ResetToBeginning();
		_leftSkinTweenAlpha.PlayForward();

		yield return new WaitForSeconds(2f);

		_leftSkinTweenAlpha.ResetToBeginning();

		_leftSkinTweenAlpha.enabled = false;
	}

	/// <summary>
	/// Reads the per-player state written by SetState; -1 when absent maps to NONE.
	/// </summary>
	public static State GetSavedState()
	{
		return (State)PlayerPrefs.GetInt("lab_state" + GameManager.Get().myPlayer.tplayer.id, -1);
	}

	/// <summary>
	/// Shuffles the indices by moving a random entry to the end ten times. It then gives each
	/// silhouette sprite the 1-based name "CharSilhouette_svd_" + (i + 1) and starts its looping
	/// "blink" action. SetLabDolE indexes _labDolEs through the values 0..3, so the array needs at
	/// least four entries.
	/// </summary>
	private void InitLabDolE()
	{
		int[] idxArr = { 0, 1, 2, 3 };
		_labDolEIdxs = new List<int>(idxArr);

		int showCount = 0;

		while (showCount < 10)
		{
			int idx = UnityEngine.Random.Range(0, _labDolEIdxs.Count);
			int curIdx = _labDolEIdxs[idx];

			_labDolEIdxs.RemoveAt(idx);
			_labDolEIdxs.Add(curIdx);

			++showCount;
		}

		int i = 0;

		while (i < _labDolEs.Length )
		{
			GameSprite gSprite = _labDolEs[i];
			gSprite.resourceSprite = ResourceManager.Get().GetSprite("CharSilhouette_svd_" + (i + 1));
			gSprite.actionName = "blink";

			gSprite.Play(-1);

			++i;
		}
	}

	/// <summary>
	/// Hides every silhouette, then, if show is true, reveals the first showCount in shuffled
	/// order.
	/// </summary>
	private void SetLabDolE(bool show = true)
	{
		int i = 0;

		while( i < _labDolEs.Length )
		{
			Utility.SetActive(_labDolEs[i], false);

			++i;
		}

		if (show)
		{
			// One extra silhouette per five levels, up to four. For example, level 3 gives 1,
			// level 7 gives 2, level 12 gives 3, and level 15 or more gives 4.
			int showCount = Mathf.Min(_lab.level / 5, 3) + 1;

			int showIdx = 0;

			while(showIdx < showCount)
			{
				Utility.SetActive(_labDolEs[_labDolEIdxs[showIdx]], true);

				++showIdx;
			}
		}
	}

	/// <summary>
	/// Only RESEARCH_START and UPGRADE_START play a trigger after a result; any other request type
	/// leaves the animator as it is.
	/// </summary>
	private void SetAnimator()
	{
		switch(_labRequestType)
		{
			case LabRequest.Type.RESEARCH_START:
				_labAnimator.SetTrigger("remind");
				break;
			case LabRequest.Type.UPGRADE_START:
				_labAnimator.SetTrigger("upgrade");
				break;
		}
	}
}
