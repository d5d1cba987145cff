/*
 * Test popup that calls the base handlers, logs its open and close through Utility.Log, and makes
 * its text visible on open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_PrefabTest : PopupBase
{
	public Text text;

	public override void OnPopupOpen()
	{
		base.OnPopupOpen();
		Utility.Log("Prefab Pop-up test open.");
		Utility.SetActive(text, value: true);
	}

	public override void OnPopupClose()
	{
		base.OnPopupClose();
		Utility.Log("Prefab Pop-up test close.");
	}
}
