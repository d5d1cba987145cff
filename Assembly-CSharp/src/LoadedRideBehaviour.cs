/*
 * Runs the button of a ride that is owned and summoned. It keeps the in-use cell look with a ride
 * label, and on click checks ownership and ride state before sending a ride request.
 */
using lesiam;
using UnityEngine;

public class LoadedRideBehaviour : UsingBehaviour
{
	public override void Refresh()
	{
		base.Refresh();

		SetBtnText(LocalizerUtility.Localized("StorageSceneButtonOnRide"));
	}


	public override void OnClickButton()
	{
		// Returns with no popup when the item is no longer owned.
		if (!myPlayer.hasValidItem(resItem.id))
			return;

		var temp = resItem.GetTRide();
		if (temp == null)
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("StorageScenePopupAlreadyRide"));
			return;
		}

		if (!resItem.IsSummonedRide())
		{
			Popup_OneBtn.Show(LocalizerUtility.Localized("EventScenePopupGetItem"));
			return;
		}

		// The loading popup is shown only after every check has passed.
		Popup_Loading.Show();

		var sending = new Packet();

		var rideRequest = new RideRequest();
		rideRequest.type = 2; //ride상태 변경
		rideRequest.itemID = resItem.id;
		sending.type = Packet.Type.RIDE_REQUEST;
		Utility.AppendValue(sending, rideRequest);
		ClientManager.SendPacket(sending);
	}
}
