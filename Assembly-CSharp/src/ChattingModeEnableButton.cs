/*
 * A toggle button for one chat channel: its label shows the channel's localized name, and its
 * sprite is visible only while the ChattingManager reports that channel as listened to. A touch
 * flips listening through the manager and redraws the sprite. SetType switches the button to
 * another channel and redraws both label and sprite.
 */
using UnityEngine;

public class ChattingModeEnableButton : MonoBehaviour
{
	[SerializeField]
	private int _type;
	[SerializeField]
	private bool _isLobbyChat;

	/// <summary>
	/// The serialized int is cast straight to the enum, so it must hold one of the enum's
	/// underlying values.
	/// </summary>
	public ChattingManager.Type type
	{
		get { return (ChattingManager.Type)_type; }
	}

	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private UILabel _label;
	[SerializeField]
	private ChattingManager _chattingManager;

	// Use this for initialization
	void Start ()
	{
		Refresh();
	}

	private void Refresh()
	{
		ChattingManager.Type type = this.type;

		switch (type)
		{
		case ChattingManager.Type.Room:
			if (_label != null)
				_label.text = LocalizerUtility.Localized("370_massage_room");
			break;

		case ChattingManager.Type.Team:
			if (_label != null)
				_label.text = LocalizerUtility.Localized("371_massage_team");
			break;

		case ChattingManager.Type.Clan:
			if (_label != null)
				_label.text = LocalizerUtility.Localized("370_massage_clan");
			break;

		case ChattingManager.Type.Megaphone:
			if (_label != null)
				_label.text = LocalizerUtility.Localized("373_megaphone_name");
			break;
		}

		// Types without a case leave the label unchanged, but the sprite is still refreshed.
		RefreshSprite();
	}


	public void OnTouchBtn()
	{
		// The current state is read from the manager rather than kept locally, so the button
		// follows listening changes made elsewhere.
		SetListen(!_chattingManager.IsListening(type));
	}

	public void SetListen(bool set)
	{
		_chattingManager.SetListen(type, set, true);

		RefreshSprite();
	}

	public void RefreshSprite()
	{
		if (_chattingManager.IsListening(type) == false)
		{
			Utility.SetActive(_sprite, false);
			return;
		}

		Utility.SetActive(_sprite, true);
		// The icon index is 1-based: _type 0 gives "IconChat1" and _type 2 gives "IconChat3".
		_sprite.spriteName = "IconChat" + (_type + 1);
	}


	public void SetType(ChattingManager.Type type)
	{
		_type = (int)type;
		Refresh();
	}
}
