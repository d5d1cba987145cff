using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Scene_Game : Scene_Base
{
	// 스킬 실행하는 함수
	// 쿨타임이 진행중이면 버튼 클릭에 대한 무시
	// 쿨타임이 돌고 있지 않다면 버튼의 쿨타임 표시 후 스킬 실행
	private void ShotSkill(int idx)
	{
		bool clickFeedback = true;
		ResourceSkill targetSkill = skills [idx];

		do
		{
			// 스킬 사용 불가, 버튼 사용 불가시
			if (targetSkill == null || _enableSkillBtn == false)
			{
				return;
			}

			// 스킬 쿨타임이 돌고 있지 않다면
			if (skillTimers [idx] <= 0f)
			{
				if (IsSkillType (idx, ResourceSkill.EffectType.CHARGE))
				{
					// 2007년 3월 21일 : 치르페스 우발적 사용 방지--------------------
					if (targetSkill.isDash)
					{
						if (!Constants.Mode.IsCanZombieDash(room.mode))
							return;
					}
					//----------------------------------------------------------------
				}

				if (IsSkillType (idx, ResourceSkill.EffectType.PRESSING) == false)
				{
					// PRESSING skills keep their timer here. Skill id 100 takes shotDelay instead
					// of its coolTime, but line 76 sets every slot to coolTime anyway.
					skillTimers [idx] = (targetSkill == null || targetSkill.id == 100) ? (float)shotDelay : (float)targetSkill.coolTime;
				}


				if (idx == 0)
				{
					if (oneshotSkill == targetSkill)
					{
						// Each use takes one charge. When the count reaches zero the one-shot
						// skill is dropped and the buttons are rebuilt to show the regular slot 0
						// skill again.
						_oneshotSkillCount -= 1;
						if (_oneshotSkillCount <= 0)
						{
							oneshotSkill = null;

							if (room.mode == (int)Constants.Mode.DEATHMATCH)
								pressTimer = skills [0].coolTime;

							UpdateSkillButtons ();
						}
					}	
					else
						_isPressing = false;	// 일회용 차징 스킬 발동 중일 경우 강제로 중지처리를 해주지 않으면 클라이언트만 모션이 남는 버그 발생함(클라/서버간 차징 중단 처리 오차 가능성 있음)

					pressTimer = -1f;
				}
				else if (idx == 1)
				{			
					if (IsSkillType (1, ResourceSkill.EffectType.CHANGE)) {
						// A CHANGE skill in slot 1 puts its current stage into slot 0 and then
						// moves on to its next stage, so repeated presses step through the chain.
						skills[0] = ResourceManager.Get ().getSkillByID (skills[1].GetCurChangeSkill ());
						skills[1].GetNextChangeSkill ();
						UpdateSkillButtons ();
					}
				}

				// The timer is always reset to coolTime at this point, so when slot 0 was a
				// one-shot skill that just ran out, the value comes from the one-shot skill and
				// not the skill shown after UpdateSkillButtons.
				skillTimers [idx] = targetSkill.coolTime;
				skillButtons [idx].isEnabled = false;
				skillButtons [idx].target.color = Color.gray;

				UpdateSkillButtons();
				AudioController.Play("skillrun");

			}
			else
			{
				if (player.isCorpse == false)
				{
					// 체인진 스킬이 쿨타임이 돌고 있다면 체인진 취소
					if(targetSkill.id == 850){
						ShowCenterLabel (LocalizerUtility.Localized ("STR_MESSAGE_153"));
					}else{

						//2007년 4월 1일 : 스킬 쿨타임 연타로 찍으면 반복안내 메시지 개선 --------
						bool bShowMsg = true;

						//一部モードは”スキル変化中"  メッセージを出さない
						if (Constants.Mode.IsPlazaContentsMode(room.mode))
						{
							if (targetSkill != oneshotSkill)
								bShowMsg = false;
						}
						//일부 모드는 “스킬 변경 중” 문구 안띄움
						
						if(bShowMsg){
							ShowCenterLabel (LocalizerUtility.Localized ("STR_MESSAGE_153"));
						}
						//--------------------------------------------------------------
					}
				}
				return;
			}


			// The stun check happens after the cooldown has already started, so a stunned press
			// still uses up the cooldown and any one-shot charge.
			if (player != null && player.Contains (UnitState.UNIT_STATE_CA_STUN, true))
			{
				ShowCenterLabel(LocalizerUtility.Localized("STR_CHARACTER_STATUS_079"));
				return;
			}


			// result is always 0 here; nothing in this method changes it before HandleClickUI.
			int result = 0;

			switch (targetSkill.effectType)
			{
				case ResourceSkill.EffectType.CHANGE:
					break;
				case ResourceSkill.EffectType.BUFF:
				case ResourceSkill.EffectType.EFFECT:
				case ResourceSkill.EffectType.DIRECT:
				case ResourceSkill.EffectType.CHARGE:
				{
					// Skill 602 still starts its cooldown and gives click feedback, but nothing is
					// fired from here.
					if (targetSkill.id != 602)
					{
						// The charge time is the time since _chargeStartAt, and GetChargeSkill
						// picks the skill id to fire from it.
						player.ShootSkill(targetSkill.GetChargeSkill (Time.time - _chargeStartAt), player.unitInfo.playerID);
					}
					break;
				}
				case ResourceSkill.EffectType.THROW:
				case ResourceSkill.EffectType.EXPLODE:
				{
					player.ShootSkill(targetSkill.id, player.unitInfo.playerID);
					break;
				}
			}

			if (clickFeedback)
			{
			  if(Constants.EnemyTag.IsHuman(player.unitInfo.tag))
				  room.HandleClickUI(result);
			}
		}

		while (false);
	}

	public void UpdateSkillButtons()
	{
		ResourceSkill[] prevSkills = skills;
		ResourceSkill[] data = room.modeManager.GetSkills();

		skills = data;

		int idx = 0;
		int i = 0;

		while (idx < skills.Length)
		{
			// i and idx always move together, so i is only a second name for the slot index.
			ResourceSkill tempSkill = skills[i];

			// 각 스킬의 이전 스킬과 새로운 스킬이 다르다면
			if (prevSkills == null || idx >= prevSkills.Length || prevSkills[idx] != tempSkill)
			{
				// 스킬 타이머 초기화
				skillTimers[idx] = -1f;
			}

			skillButtons [idx].isEnabled = true;
			skillButtons[idx].target.color = Color.white;

			//大逆転モードは、メイン武器と同じスキル
			if(room.mode == 6)	// 리셋 모드(ResourceMode : 6)
			{
				if (idx == 1)
				{	
					if (IsSkillType (1, ResourceSkill.EffectType.CHANGE) == false) {
						skills[1] = skills[0];
						skillButtons[1].isEnabled = false;
						skillButtons[1].target.color = Color.gray;
					}
				}
			}

			// 오컬트
			else if (room.mode == (int)Constants.Mode.WIZARD)
			{
				if(skills[0].effectType != ResourceSkill.EffectType.PRESSING)
				{
					skillTimers[idx] = skills[0].coolTime;
				}

				UILabel skillLabel = skillLevels[idx];
				skillLabel.text = StringUtil.Format("Lv {0}", idx == 0 ? room.gameLevel : 0);
			}
			else if(room.mode == (int)Constants.Mode.STANDARD)
			{
				pressTimer = skills[0] == null ? -1f : (float)skills[0].coolTime;
			}


			if (tempSkill == oneshotSkill)
			{
				// A one-shot skill with no charges left, or none equipped, skips the icon setup and
				// MakePixelPerfect for this slot.
				if (_oneshotSkillCount <= 0 || oneshotSkill == null)
				{
					idx = idx + 1;
					i = i + 1;
					continue;
				}


				if (room.mode != (int)Constants.Mode.LIVE_SURVIVAROVE)
				{
					// 홀로그램은 현재 슬롯 1에 대한 설명
					skillLevels[idx].text = StringUtil.Format("{0}", _oneshotSkillCount);
				}


				// While a one-shot skill has charges, it takes the place of slot 0 and the icon
				// for slot 1 is hidden.
				skills[0] = oneshotSkill;
				skillButtons [0].isEnabled = true;
				skillButtons[0].target.color = Color.white;


				Utility.SetActive(skillButtonIcons[0], true);
				skillButtonIcons[0].sprite2D = oneshotSkill.icon;

				Utility.SetActive(skillButtonIcons[1], false);
			}
			else if (tempSkill != null && tempSkill.effectType == ResourceSkill.EffectType.PRESSING)
			{
				Utility.SetActive(skillButtonIcons[idx], true);
				skillButtonIcons[idx].sprite2D = tempSkill.images[1];
			}
			else if(idx > 0 && IsSkillType(idx, ResourceSkill.EffectType.CHANGE))
			{
				Utility.SetActive(skillButtonIcons[idx], true);
				skillButtonIcons[idx].sprite2D = tempSkill.images[1];
			}
			else
			{
				if (tempSkill != null)
				{
					Utility.SetActive(skillButtonIcons[idx], true);
					skillButtonIcons[idx].sprite2D = tempSkill.icon;

					if (tempSkill.id == 100)
					{
						try
						{
							// 그랑가리후 전체 봉쇄 → 번개볼의 쿨탐이 짧아져서 감전 간격이 짧아져 어느쪽이 감전되었는지 모소가 되므로 복구
#if LEFT_OUT_TRANSPLANT
							tempSkill.coolTime = this.player.unitInfo.cells [0].Basic [0] [2] - ((room.mode == (int)Constants.Mode.CHAOSHOCKING)?0.2f:0.1f);
#endif
							skillTimers[idx] = tempSkill.coolTime;
						}
						catch
						{
							// 생성 직후 셀이 유효하지 않은 경우에 대한 보호
							skillTimers[idx] = shotDelay;
						}
					}
				}
			}

			skillButtonIcons[idx].MakePixelPerfect();

			idx = idx + 1;
			i = i + 1;
		}

		if (skills.Length > 0)
		{
#if LEFT_OUT_TRANSPLANT
			createItemTileID = skills[0].createItemTileID;
#endif
		}
		else
		{
			// With no skills, the current createItemTileID is kept only if it still resolves to a
			// tile; otherwise it becomes -1.
			var data_itemTile = ResourceManager.Get().GetItemTileByID(createItemTileID);
			createItemTileID = data_itemTile == null ? -1 : data_itemTile.id;
		}

		// 좀비 폭탄 모드
		bool bTmp;
		if(room.mode == (int)Constants.Mode.ZOMBIEBOMB){
			bTmp = true;
		}else{
			bTmp = false;
		}
		Utility.SetActive(skillLevels[1], bTmp);
	}



	public void setSkillSlot(int skill_1, int skill_2)
	{
		UpdateSkillButtons ();
	}


	// ===================== 使い切り武器 =====================
	public void equipOneshotSkill	(int skillID, int count = 1)
	{
		ResourceSkill _skill = ResourceManager.Get().getSkillByID(skillID);

		oneshotSkill				= _skill;

		// The count is kept as an ObscuredInt so its value is not held in memory as a plain int.
		_oneshotSkillCount		= (ObscuredInt)count;

		if (_skill != null)
		{
			// Clearing the slot 1 timer lets the newly equipped weapon be used straight away.
			skillTimers	[1]	= -1f;
			
			animateSkillButton(1);
			
		}

		UpdateSkillButtons ();
	}
	// =======================================================

	///<summary>
	///わかば マーク系のアニメーション
	///</summary>
	public void animateSkillButton(int idx)
	{
		// The icon and the button each grow from a larger scale (3x and 2x) and fade in over 0.5
		// seconds.
		TweenScale.Begin(skillButtonIcons[idx].gameObject, 0.5f, Vector3.one).from = Vector3.one * 3.0f;
		TweenAlpha.Begin(skillButtonIcons[idx].gameObject, 0.5f, 1).from = 0f;

		TweenScale.Begin(skillButtons[idx].target.gameObject, 0.5f, Vector3.one).from = Vector3.one * 2.0f;
		TweenAlpha.Begin(skillButtons[idx].target.gameObject, 0.5f, 1).from = 0f;
	}


	// Test 용도
	public void onTestButton()
	{
		ShowCenterLabel("죽어감도 하나의 과정...");
	}

	//0~3になる
	public int numOfMySlots
	{
		get
		{
			int ret = 0;
			MyPlayer myPlayer = GameManager.Get().myPlayer;
			if (myPlayer != null)
			{
				lesiam.TPlayer tplayer = myPlayer.tplayer;
				// The number of slots is the macro slot level + 1. It is 0 when there is no player
				// data.
				if ((tplayer != null) && (tplayer.@private != null))
					ret = tplayer.@private.chatMacroSlotLevel + 1;
			}
			return ret;
		}
	}

	public void onClickMacro1()
	{
		OnClickMacro(0);
	}

	public void onClickMacro2()
	{
		OnClickMacro(1);
	}

	public void onClickMacro3()
	{
		OnClickMacro(2);
	}

	/// <summary>
	/// メッセージマクロを入力する
	/// </summary>
	private void OnClickMacro(int index)
	{
		if(chattingManager == null)
			return;

		// Each macro has its own 2 second resend delay. The press time is recorded before the
		// megaphone check, so a blocked press still starts the delay.
		if((Time.time - macroPushedAts[index]) < 2)
			return;

		macroPushedAts[index] = Time.time;
		string text = macroButtons[index].text;

		if(chattingManager.chattingMode == ChattingManager.Type.Megaphone)
			return;

		chattingManager.SendChat(text, chattingManager.chattingMode);
	}

	public void OnClickBeforeMacroSlot()
	{
		// Adding numOfMySlots keeps the result of % from going negative when moving back from slot
		// 0. If numOfMySlots is 0, the % throws.
		lastMacroSlot = (lastMacroSlot - 1 + numOfMySlots) % numOfMySlots;

		MacroSlotChange();
	}

	public void OnClickNextMacroSlot()
	{
		lastMacroSlot = (lastMacroSlot + 1) % numOfMySlots;

		MacroSlotChange();
	}
}
