/*
 * Opening shows the text and a one-button popup that logs its click; closing shows a two-button
 * popup that logs, then hides the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_NonPrefabTest : PopupBase
{
	public Text text;

	public override void OnPopupOpen()
	{
		base.OnPopupOpen();
		Utility.SetActive(text, true);
		Popup_OneBtn.Show("?", delegate
		{
			Utility.Log("onClick");
		});
	}

	public override void OnPopupClose()
	{
		base.OnPopupClose();
		Popup_TwoBtn.Show("?", delegate
		{
			Utility.Log("onRight");
		}, delegate
		{
			Utility.Log("onLeft");
		});
		Utility.SetActive(text, false);
	}
}
