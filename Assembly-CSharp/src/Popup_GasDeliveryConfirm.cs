/*
 * Confirmation panel: OK calls BuyCash on the linked gas popup with the stored item ID, and both
 * buttons hide the panel.
 */
using UnityEngine;

public class Popup_GasDeliveryConfirm : PopupBase
{
	private int _itemId;

	private Popup_Gas _popupGas;

	public void Init(int itemId, Popup_Gas popup)
	{
		_itemId = itemId;
		_popupGas = popup;
	}

	public void OnOk()
	{
		_popupGas.BuyCash(_itemId);
		Utility.SetActive(this, false);
	}

	public void OnCancel()
	{
		Utility.SetActive(this, false);
	}
}
