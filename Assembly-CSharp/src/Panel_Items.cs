/*
 * Each frame copies the local player's active timed buffs into a fixed row of item cells. Default
 * and expired buffs are skipped, and cells are filled in buff order until they run out. Leftover
 * cells are hidden and cleared. Nothing runs without a player unit or in DF2 skill mode.
 */
using UnityEngine;

public class Panel_Items : MonoBehaviour
{
	public Cell_Item[] items;

	public void Update()
	{
		int num = 0;
		MyPlayerUnit myPlayerUnit = GameManager.Get().myPlayerUnit;
		if (myPlayerUnit == null || Constants.Mode.IsDF2SkillMode(Scene_Game.Get().room.mode))
		{
			return;
		}
		for (int i = 0; i < myPlayerUnit.buffs.Count; i++)
		{
			BuffBase buffBase = myPlayerUnit.buffs[i];
			if (num >= items.Length)
			{
				break;
			}
			if (buffBase.isDefaultBuff)
			{
				continue;
			}
			if ((float)buffBase.time <= 0f)
			{
				continue;
			}
			items[num].sprite.spriteName = "Sprite_Item_" + buffBase.dataID;
			// The shown count is the whole seconds plus one; for example, 2.4 shows 3, so a buff
			// with under a second left still shows 1.
			items[num].label.text = string.Empty + ((int)(float)buffBase.time + 1);
			items[num].gameObject.SetActive(true);
			// Scale and position are reset only when a cell receives a different buff, so a cell
			// that keeps its buff is not re-laid out every frame.
			if (!buffBase.dataID.Equals(items[num].buffID))
			{
				items[num].buffID = buffBase.dataID;
				items[num].sprite.transform.localScale = Vector3.one * 0.5f;
				items[num].sprite.MakePixelPerfect();
				items[num].transform.localPosition = new Vector3(380f, -178.67f, 0f);
			}
			num++;
		}
		for (; num < items.Length; num++)
		{
			Utility.SetActive(items[num], value: false);
			// Setting -1 makes whichever buff next lands in this cell count as a change, which
			// triggers the layout reset.
			items[num].buffID = -1;
		}
	}
}
