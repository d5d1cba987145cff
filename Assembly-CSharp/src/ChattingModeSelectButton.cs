/*
 * A tab-like button that picks the ChattingManager's active chat mode. Touching an inactive tab
 * sets the mode, switches the button to the clicked sprite and calls ShowLeftGas. OnDeselectBtn
 * restores the normal look without changing the mode. A disabled button ignores both select and
 * deselect. The label colour is recomputed from the enabled state and from whether this button's
 * type is the manager's current mode.
 */
using UnityEngine;

public class ChattingModeSelectButton : MonoBehaviour
{
	[SerializeField] private int _type;
	[SerializeField] private UIImageButton _button;
	[SerializeField] private ChattingManager _chattingManager;

	public ChattingManager.Type type { get { return (ChattingManager.Type)_type; } }

	// Use this for initialization
	void Start ()
	{
		Refresh();
	}

	void Refresh()
	{
		switch (this.type)
		{
		case ChattingManager.Type.Room:
			_button.textLabel.text = LocalizerUtility.Localized("364_chat_room");
			break;

		case ChattingManager.Type.Team:
			_button.textLabel.text = LocalizerUtility.Localized("365_chat_team");
			break;

		case ChattingManager.Type.Megaphone:
			_button.textLabel.text = LocalizerUtility.Localized("366_chat_message");
			break;

		case ChattingManager.Type.Clan:
			_button.textLabel.text = LocalizerUtility.Localized("367_chat_clan");
			break;
		}

		SetColor();
	}

	public void OnTouchBtn()
	{
		// Re-tapping the active tab returns here, so selection and ShowLeftGas do not run again.
		if (_chattingManager.chattingMode == type)
			return;

		OnSelectBtn();

		_chattingManager.ShowLeftGas();
	}

	static Color _disabledColor = new Color(0.21176471f, 0.18431373f, 0.18431373f);

	public void OnSelectBtn()
	{
		// This uses Unity's object-to-bool test, so an unassigned or destroyed button skips all of
		// the work.
		if (_button)
		{
			if (_button.isEnabled == false)
				return;

			// The mode is set before SetColor so that the colour treats this button as the active
			// one.
			_chattingManager.SetChattingMode(type);

			SetColor();

			// The label drops one unit to match the pressed sprite, and OnDeselectBtn moves it
			// back to zero.
			_button.textLabel.transform.localPosition = new Vector3(0, -1);

			_button.normalSprite = "Lobby_33_Chat_Room_Click";
			_button.hoverSprite = "Lobby_33_Chat_Room_Click";
			_button.target.spriteName = "Lobby_33_Chat_Room_Click";
		}
	}

	public void OnDeselectBtn()
	{
		if (_button)
		{
			if (_button.isEnabled == false)
				return;

			SetColor();

			_button.textLabel.transform.localPosition = Vector3.zero;

			_button.normalSprite = "Lobby_33_Chat_Room_Normal";
			_button.hoverSprite = "Lobby_33_Chat_Room_Normal";
			_button.target.spriteName = "Lobby_33_Chat_Room_Normal";
		}
	}

	public void SetType(ChattingManager.Type typeToSet)
	{
		if (_type == (int)typeToSet)
			return;

		int previousType = _type;

		_type = (int)typeToSet;

		// If this button owned the current mode, it reselects so the mode follows the new type.
		// For example, a Room button with mode Room, after SetType(Team), sets the mode to Team.
		if ((int)_chattingManager.chattingMode == previousType)
			OnSelectBtn();

		Refresh();
	}

	public void SetDisable(bool set)
	{
		if (_button == null)
			return;

		// Passing true disables the button.
		_button.isEnabled = !set;

		SetColor();
	}

	private void SetColor()
	{
		if (_button.isEnabled == false)
			_button.textLabel.color = _disabledColor;
		else
			_button.textLabel.color = ChattingManager.GetChatColor(this.type, _chattingManager.chattingMode == this.type);
	}
}
