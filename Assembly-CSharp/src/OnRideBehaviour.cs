/*
 * Button behaviour for an owned ride item in the shop. Refresh labels the button with the use
 * text. A click refuses with a one-button popup when the item has no ride data or is already
 * summoned; otherwise it shows a loading popup and sends a ride request.
 */
using lesiam;
using UnityEngine;

public class OnRideBehaviour : UsableBehaviour
{
	public override void Refresh()
	{
		base.Refresh();
		SetBtnText(LocalizerUtility.Localized((string)StringFile.Popup_GameShopUseBtnText));
	}

	public override void OnClickButton()
	{
		// A click on an item the player does not validly hold does nothing and shows no popup.
		if (myPlayer.hasValidItem(resItem.id))
		{
			TRide tRide = resItem.GetTRide();
			if (tRide == null)
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized((string)StringFile.Popup_GameShopCannotRideText));
				return;
			}
			if (resItem.IsSummonedRide())
			{
				Popup_OneBtn.Show(LocalizerUtility.Localized((string)StringFile.Popup_GameShopCannotRideText));
				return;
			}
			Popup_Loading.Show(null, null);
			Packet pPacket = new Packet();
			pPacket.type = Packet.Type.RIDE_REQUEST;
			RideRequest rideRequest = new RideRequest();
			rideRequest.type = 1;
			rideRequest.itemID = resItem.id;
			Utility.AppendValue(pPacket, rideRequest);
			ClientManager.SendPacket(pPacket, true);
		}
	}
}
