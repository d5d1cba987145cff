/*
 * Hooks a room mode into the base manager: it toggles a panel per frame, sets up warnings when a
 * round starts, plays one fixed track, and sets human skills.
 */
using UnityEngine;

public class ModeManager19:ModeManagerBase
{
	public ModeManager19(Room room):base(room)
	{
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		// Shown only after the room starts and for players with enemy tag 0.
		Utility.SetActive(scene.panelIceSmell,room.isStarted && scene.player.unitInfo.enemyTag==0);
	}

	public override void HandleBeginState(int state)
	{
		if(state==Room.State.START)
		{
			scene.InitWarnings(new Vector2(80f,720f),25,20);
		}
	}

	public override string GetModeMusic(bool nearZombie)
	{
		return "cotton";
	}

	public override ResourceSkill[] GetSkills()
	{
		if(Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag))
		{
			// Humans get skill 800 only while the room is WAITING or START; afterwards both slots
			// are null, so humans never get the base skill list.
			return new ResourceSkill[2]
			{
				(room.state==Room.State.WAITING || room.state==Room.State.START) ? ResourceManager.Get().getSkillByID(800) : null,
				null
			};
		}
		return base.GetSkills();
	}
}
