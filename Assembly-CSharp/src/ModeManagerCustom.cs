using lesiam;
using UnityEngine;

// ModeManager 클래스를 상속받음
// 이 클래스는 커스텀, 사진찍기 방의 특징에 맞도록 Mode Manager 의 기능을 정의한 클래스다.
// 커스텀(12) 과 사진찍기(13) 모드에 적용된다.
// 이 클래스는 ModeManagerBase 을 상속받는다.
public class ModeManagerCustom : ModeManagerBase
{
    // 생성자 함수, 상위 클래스의 생성자 함수를 참조
    public ModeManagerCustom(Room room) : base(room) { }
    
	// 스킬을 얻어옴
	// 모드에 따라 커스텀의 특징에 맞는 스킬을 장착한다.
	public override ResourceSkill[] GetSkills()
	{
		// 커스텀 모드인 경우
		if (room.mode == 12)
		{
			// Custom mode ignores team, vehicle and buffs and always gets the same two skills.
			return new ResourceSkill[] { ResourceManager.Get().getSkillByID(500),
										ResourceManager.Get().getSkillByID(501) };
		}
		// 사진찍기 모드인 경우
		else if (room.mode == 13)
        {
			// Reuses the base choice, so the array length and slot 1 follow the base rules.
			ResourceSkill[] ret = base.GetSkills();
			// 플레이어가 인간이고 투사가 허용되지 않은 경우
			if (Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag) && !room.customAllowArrow)
				ret[0] = null;
			return ret;
		}
		// Any mode other than 12 or 13 gets no skill array at all.
		return null;
	}
	// mask 정보를 얻어옴
	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		// 상위 클래스의 함수 수행
		base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);

		// 커스텀 기본인 경우
		if (room.mode == 12)
		{
			// Range -1 matches the widest sight setting below.
			range = -1f;
		}
		else if (room.mode == 13 && Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag))
		{
			// Sight values other than 0, 1 or 2 leave range as the caller passed it.
			if (room.customHumanSight == 0)
				range = 0.4f;
			else if (room.customHumanSight == 1)
				range = 0.1f;
			else if (room.customHumanSight == 2)
				range = -1f;
		}
		
		// Applied for every mode, after the range choice.
		showQuad = false;
	}
}
