/*
 * Confirmation popup shown before a megaphone message is sent, with the localized price hint and a
 * do-not-remind checkbox. Show resets the checkbox to unchecked each time. OnClickUse stores the
 * current UTC ticks in PlayerPrefs when the box is checked, then sends the pending chat and
 * closes. OnBack closes the popup and consumes the back press only while it is open.
 */
using System;
using UnityEngine;

public class Panel_MegaphoneAlert : PopupPanel
{
	[SerializeField]
	private UILabel _label;

	[SerializeField]
	private UISprite _toggledImage;

	private bool _toggled;

	public void Show()
	{
		_label.text = string.Format(LocalizerUtility.Localized("IDS_MEGAPHONE_HINT1"), GameData.Get().megaPhonePrice);
		_toggled = false;
		_toggledImage.spriteName = "List_c_checkbox1";
		Utility.SetActive(this, true);
	}

	public void OnClickUse()
	{
		if (_toggled)
		{
			PlayerPrefs.SetString("Megaphone_No_Alert.DateTime", DateTime.UtcNow.Ticks.ToString());
		}
		ChattingManager.Get().SendChatAndClear();
		Utility.SetActive(this, false);
	}

	public void OnClickCancel()
	{
		Utility.SetActive(this, false);
	}

	public void OnClickToggle()
	{
		_toggled = !_toggled;
		_toggledImage.spriteName = ((!_toggled) ? "List_c_checkbox2" : "List_c_checkbox3");
	}

	public override bool OnBack()
	{
		if (isOpen)
		{
			OnClickCancel();
			return true;
		}
		return false;
	}
}
