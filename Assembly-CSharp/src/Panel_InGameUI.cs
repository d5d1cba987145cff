/*
 * When open, a back press is handled by Scene_Setting's in-game panel close.
 */
using UnityEngine;

public class Panel_InGameUI : PopupPanel
{
    public override bool OnBack()
	{
		if (isOpen == false)
			return false;

		Scene_Setting.Get().OnClickInGamePanelClose();

        return true;
    }
}
