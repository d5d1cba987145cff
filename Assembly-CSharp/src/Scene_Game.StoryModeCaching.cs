using UnityEngine;
using System.Collections.Generic;
using lesiam;

public partial class Scene_Game : Scene_Base
{
#if LEFT_OUT_REPEAT // repeats of members kept in Scene_Game.cs / Scene_Game.Lifecycle.cs
	ResourceSkill[] skills;

	public GameObject exitButton;

	[HideInInspector]
	public PathologicalGames.SpawnPool poolRide;

	public GameObject customExitButton;
#endif

	// 극단적인 방법이지만 모든 스토리 모드의 유닛을 미리 캐싱해둔다
	void CachingStoryMode(int mapID)
	{
		int i;

		ResourceUnit unit;
		ResourceSprite sprite = null;

		List<ResourceUnit> listUnit = ResourceManager.Get().GetUnits();

		switch(mapID)
		{
			case 900:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF1Unit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 1장 노멀
			case 909:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP1NormUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 1장 하드
			case 914:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP1HardUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 2장 노멀
			case 919:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP2NormUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 2장 하드
			case 925:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP2HardUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 3장 노멀
			case 931:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP3NormUnit == true)
						sprite = unit.sprite;
				}
				break;

			case 935:
				// This map covers all three normal episodes of DF2, so it warms each one through
				// its own case; the ride step still runs for 935 itself after these calls.
				CachingStoryMode(909);
				CachingStoryMode(919);
				CachingStoryMode(931);
				break;

			// DF2 3장 하드
			case 936:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EP3HardUnit == true)
						sprite = unit.sprite;
				}
				break;

			case 940:
				// The hard-mode counterpart of 935: it warms the three hard episodes in turn.
				CachingStoryMode(914);
				CachingStoryMode(925);
				CachingStoryMode(936);
				break;

			// DF2 EX1 노멀
			case 941:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EX1NormUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DF2 EX1 하드
			case 945:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EX1HardUnit == true)
						sprite = unit.sprite;
				}
				break;

			// DFEX2 EX2 노멀
			case 949:
				for(i = 0; i < listUnit.Count; i++)
				{
					unit = listUnit[i];

					if(unit.isDF2EX2NormUnit == true)
						sprite = unit.sprite;
				}
				break;
		}

		ResourceItem item;
		// A null result means the map has no episode rides, and only RIDE items are spawned from
		// the list.
		int[] episode_ride = StoryModeConstants.GetEpisodeRide(mapID);
		if(episode_ride != null)
		{
			for(i = 0; i < episode_ride.Length; i++)
			{
				item = ResourceManager.Get().getItemByID(episode_ride[i]);

				if(item != null)
				{
					if(item.type == ResourceItem.Type.RIDE)
					{
						// Spawning and at once despawning leaves the ride instance inside
						// poolRide, so a later spawn of this prefab during play can reuse it.
						Transform objRide = poolRide.Spawn(item.prefabName);
						Utility.Despawn(poolRide, objRide, true);
					}
				}
			}
		}
	}

	bool IsSkillType(int idx, ResourceSkill.EffectType type)
	{
		// The Length check only guards an empty array; idx must still be a valid index.
		if (skills.Length > 0)
		{
			if (skills[idx] != null)
			{
				if (skills[idx].effectType == type)
				{
					return true;
				}
			}
		}

		return false;
	}

	public override void OnBack()
	{
		// A back press handled by the base scene stops here, so the leave-room checks never run
		// for it.
		if (OnBackBase())
			return;

		// Development builds leave the room even when no exit button is visible.
		if (Constants.DEVELOPMENT_MODE == true)
		{
			OnClickLeaveRoom();
			return;
		}

		// Either exit button being active is enough to let the back key leave.
		if (Utility.IsActive(exitButton) == true)
			OnClickLeaveRoom();
		else if (Utility.IsActive(customExitButton) == true)
			OnClickLeaveRoom();
	}
}
