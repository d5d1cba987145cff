public class CreateRoomPanel : PopupPanel
{
	public override bool OnBack()
	{
		// While open, back cancels room creation and returns false instead of closing by default.
		if (base.isOpen)
		{
			Scene_Lobby.Get().OnCancelCreateRoom();
			return false;
		}
		return true;
	}
}
