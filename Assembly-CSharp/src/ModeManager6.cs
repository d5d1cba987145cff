/*
 * Every frame it rebuilds a status line for the five units tagged 1000 to 1004, labelled A to E.
 * Each entry shows the unit's HP percentage in a colour chosen by band, and the line goes to
 * scene.recordLabel.
 */
using UnityEngine;

public class ModeManager6 : ModeManagerBase
{
	public ModeManager6(Room room) : base(room) { }

	public override void Update(float dt)
	{
		string record = string.Empty;

		for(int i=0; i<5; i++)
		{
			MovableUnit unit = scene.GetUnitByTag(1000 + i);
			int percent = 0;

			if(unit != null)
				percent = (int)(((float)unit.unitInfo.hp / (float)unit.unitInfo.maxHP) * 100.0f);

			record = record + string.Format(Module1.pq<string>(3832576896u),
			                                colorForSwitchHP(percent),
			                                (char)('A' + i),
			                                percent);

			// The separator goes between entries only, so none follows E.
			if(i != 4)
				record = record + Module1.pp<string>(3392305495u);
		}

		scene.recordLabel.text = record;
	}

	private static string colorForSwitchHP(int hp)
	{
		// There are five bands, with cut-offs at 80, 60, 40 and 20; each band returns its own
		// colour string.
		if(hp >= 80)
			return Module1.pq<string>(1666010735u);
		if(hp >= 60)
			return Module1.ps<string>(3030378295u);
		if(hp >= 40)
			return Module1.pr<string>(3955206373u);
		if(hp >= 20)
			return Module1.pq<string>(107559184u);

		return Module1.pq<string>(1019731099u);
	}

	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
		// The range is set to -1 after the base call, replacing whatever range the base set.
		range = -1f;
	}
}
