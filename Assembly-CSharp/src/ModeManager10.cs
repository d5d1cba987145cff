/*
 * Mode rules that set the room's box skin unit id on construction. Human players get an empty
 * first skill slot plus the scene's one-shot skill, non-humans get a limited-view mask, and zombie
 * proximity is always false.
 */
using UnityEngine;

public class ModeManager10:ModeManagerBase
{
	public ModeManager10(Room room):base(room)
	{
		room.boxSkinUnitID=1007;
	}

	public override void RefreshGUI()
	{
	}

	public override bool NearZombie(MovableUnit unit)
	{
		return false;
	}

	public override ResourceSkill[] GetSkills()
	{
		if(Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag))
		{
			return new ResourceSkill[2]
			{
				null,
				scene.oneshotSkill
			};
		}
		return base.GetSkills();
	}

	public override void GetMaskInfo(ref float range,ref CircleMask.Type maskType,ref bool showQuad,ref bool enableMask)
	{
		base.GetMaskInfo(ref range,ref maskType,ref showQuad,ref enableMask);
		if(!Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag))
		{
			maskType=CircleMask.Type.LIMTED_VIEW;
		}
	}
}
