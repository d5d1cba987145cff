/*
 * Turns on a room's mode hooks. While the room is started, it refreshes the player list on every
 * update. It always plays the search music, whether or not a zombie is near, and it switches the
 * view mask off.
 */
using UnityEngine;
public class ModeManager26:ModeManagerBase
{
	public ModeManager26(Room room)
		: base(room)
	{
	}

	public override void Update(float dt)
	{
		if (this.room.isStarted)
		{
			this.scene.refreshPlayerList(true);
		}
	}

	public override string GetModeMusic(bool nearZombie)
	{
		return "Game_Main_HS_search";
	}

	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
		enableMask = false;
	}
}
