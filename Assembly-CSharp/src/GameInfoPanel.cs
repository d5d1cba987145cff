/*
 * Back handler that cancels the lobby's info view, but only while this popup is open.
 */
using UnityEngine;

public class GameInfoPanel : PopupPanel {

    public override bool OnBack()
    {
        if (isOpen == false) return false;
        Scene_Lobby.Get().OnClickInfoCancel();
        return true;
    }
}
