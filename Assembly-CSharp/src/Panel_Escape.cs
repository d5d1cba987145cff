/*
 * Switches between the human and zombie escape HUDs and fills them from a packed integer list
 * passed to SetUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_Escape : MonoBehaviour
{
	private const string KEY_ICON = "Escape_key_Icon";

	private const string EXIT_ICON = "Escape_Exit_Icon";

	private const string NOT_ESCAPE_ICON = "Escape_Human_Icon_a";

	private const string ESCAPE_ICON = "Escape_Human_Icon_b";

	[SerializeField]
	private GameObject humanUI;

	[SerializeField]
	private UISprite keyExitIcon;

	[SerializeField]
	private GameObject zombieUI;

	[SerializeField]
	private UISprite[] alive;

	public void Show(bool set)
	{
		Utility.SetActive(this, set);
	}

	public void ShowUI(bool isZombie)
	{
		humanUI.SetActive(!isZombie);
		zombieUI.SetActive(isZombie);
		// The target-smell panel appears only for zombies, and only while the smell panel reports
		// at least one target.
		Utility.SetActive(Scene_Game.Get().panelTargetSmell, Scene_Game.Get().panelSmell.TargetCounts() > 0 && isZombie);
	}

	/// <summary>
	/// param[0] picks the side. With 0, param[1] sets the human icon; with 1, param[1] and param[2]
	/// are the remaining and max counts. Other values change nothing.
	/// </summary>
	public void SetUI(List<int> param)
	{
		if (param[0] == 0)
		{
			SetHumanUI(param[1] == 3);
		}
		else if (param[0] == 1)
		{
			SetZombieUI(param[1], param[2]);
		}
	}

	private void SetHumanUI(bool isKey)
	{
		keyExitIcon.spriteName = ((!isKey) ? "Escape_Exit_Icon" : "Escape_key_Icon");
	}

	private void SetZombieUI(int remainCount, int maxCount)
	{
		for (int i = 0; i < alive.Length; i++)
		{
			Utility.SetActive(alive[i], i < maxCount);
			UISprite obj = alive[i];
			string spriteName;
			if (i < remainCount)
			{
				spriteName = "Escape_Human_Icon_a";
			}
			else
			{
				spriteName = "Escape_Human_Icon_b";
			}
			obj.spriteName = spriteName;
		}
		if (alive.Length > 0)
		{
			Transform transform = alive[0].transform;
			// Only the first icon is moved: maxCount 3 gives x = -50, and maxCount 1 gives 0.
			float x = -25 * (maxCount - 1);
			Vector3 localPosition = alive[0].transform.localPosition;
			float y = localPosition.y;
			Vector3 localPosition2 = alive[0].transform.localPosition;
			transform.localPosition = new Vector3(x, y, localPosition2.z);
		}
	}
}
