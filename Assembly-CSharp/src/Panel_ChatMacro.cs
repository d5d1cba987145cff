/*
 * When open, a back press is handled by Scene_Setting's chat-macro close.
 */
using UnityEngine;

public class Panel_ChatMacro : PopupPanel
{
    public override bool OnBack()
	{
		if (isOpen == false)
			return false;

		Scene_Setting.Get().OnCloseChatMacro();

        return true;
    }
}
