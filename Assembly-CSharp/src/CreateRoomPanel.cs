public class CreateRoomPanel : PopupPanel
{
	public override bool OnBack()
	{
		// While open, back cancels room creation and returns true: the press was handled.
		if (base.isOpen)
		{
			Scene_Lobby.Get().OnCancelCreateRoom();
			return true;
		}
		return false;
	}
}
