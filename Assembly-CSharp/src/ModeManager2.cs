/*
 * Mode rules that choose theme or tense music by zombie proximity and play a cue when a round
 * ends. Human players get skills 100 and 202, and others get the base skills.
 */
using UnityEngine;

public class ModeManager2:ModeManagerBase
{
	public ModeManager2(Room room):base(room)
	{
	}

	public override string GetModeMusic(bool nearZombie)
	{
		ResourceMap mapByID=ResourceManager.Get().getMapByID(Scene_Game.Get().terrain.dataID);
		string aooniMusic;
		if(!nearZombie)
		{
			aooniMusic=Constants.Theme.GetAooniMusic(mapByID.theme);
		}
		else
		{
			aooniMusic="aooni_tense";
		}
		return aooniMusic;
	}

	public override void HandleBeginState(int state)
	{
		// Base handling runs first, so the cue follows any base reaction to the state.
		base.HandleBeginState(state);
		if(state==Room.State.ROUND_END)
		{
			AudioController.Play("aooni_comes");
		}
	}

	public override ResourceSkill[] GetSkills()
	{
		if(Constants.EnemyTag.IsHuman(scene.player.unitInfo.enemyTag))
		{
			return new ResourceSkill[2]
			{
				ResourceManager.Get().getSkillByID(100),
				ResourceManager.Get().getSkillByID(202)
			};
		}
		return base.GetSkills();
	}
}
