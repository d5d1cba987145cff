/*
 * Mode rules that pick music before the round starts, always show unit names and switch the view
 * mask off.
 */
using System;
using UnityEngine;

public class ModeManager18:ModeManagerBase
{
	public bool bgmSetted;

	public ModeManager18(Room room):base(room)
	{
	}

	public override void PlayBGMNotStarted()
	{
		if(room.mode==18)
		{
			// This runs only in room mode 18. A valid custom-event plaza track wins once bgmSetted
			// is true. Otherwise the map's theme and id choose a fixed track, with the plaza BGM
			// as the fallback.
			if(bgmSetted && AudioController.IsValidAudioID(GameData.Get().plazaBgmByCustomEvent))
			{
				AudioController.PlayMusic(GameData.Get().plazaBgmByCustomEvent);
				return;
			}
			int theme=ResourceManager.Get().getMapByID(scene.terrain.dataID).theme;
			if(theme!=14)
			{
				if(theme==17)
				{
					AudioController.PlayMusic("boss_theme2");
				}
				else if(scene.terrain.dataID==5202)
				{
					AudioController.PlayMusic("triple");
				}
				else
				{
					AudioController.PlayMusic(GameData.Get().plazaBGM);
				}
			}
			else
			{
				AudioController.PlayMusic("boss_theme1");
			}
		}
	}

	public override bool ShowUnitName(MovableUnit unit,bool originValue)
	{
		return true;
	}

	public override void GetMaskInfo(ref float range,ref CircleMask.Type maskType,ref bool showQuad,ref bool enableMask)
	{
		base.GetMaskInfo(ref range,ref maskType,ref showQuad,ref enableMask);
		enableMask=false;
	}
}
