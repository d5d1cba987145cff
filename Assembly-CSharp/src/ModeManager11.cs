/*
 * Mode rules that keep the base mask settings but always disable the mask.
 */
using System;
using UnityEngine;

public class ModeManager11:ModeManagerBase
{
	public ModeManager11(Room room):base(room)
	{
	}

	public override void GetMaskInfo(ref float range,ref CircleMask.Type maskType,ref bool showQuad,ref bool enableMask)
	{
		base.GetMaskInfo(ref range,ref maskType,ref showQuad,ref enableMask);
		enableMask=false;
	}
}
