/*
 * Back action hides the scene's custom-setting panel when this popup is open.
 */
using lesiam;
using UnityEngine;

public class Panel_CustomSetting : PopupPanel
{
	public override bool OnBack()
	{
		if (!isOpen)
		{
			return false;
		}
		Scene_Game.Get().customSettingPanel.SetActive(false);
		return true;
	}
}
