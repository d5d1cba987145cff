/*
 * Cell for an owned item that can be used, shown with a red button, no price, and expiry, level
 * and tag info. A click sends an unequip request for two special ids, or a use request for other
 * items.
 */
using lesiam;

public class UsableBehaviour : UseBehaviour {

	protected const string USE = "Use";
	protected const string SENDING_USE_PACKET = "Using";

	public override void Refresh() {
		base.Refresh();
		SetGreenBg();
		SetPrice(false, 0, ResourceItem.PriceType.None);
		SetRedBtnBg();
		SetBtnText(LocalizerUtility.Localized("STR_000728"));
		SetBtnTextOutline(false);
		SetPrice(false, 0, ResourceItem.PriceType.None);
		RefreshUntilAtCount();
		RefreshLevelLimit();
		RefreshTag();
	}

	public override void OnClickButton() {
		Packet.Type t;
		// For these ids, the unequipped data ID is the avatar the player currently wears, not
		// resItem.id. No loading popup is shown here.
		if (resItem.id == 899) { // 풍선 해제
			t = Packet.Type.UNEQUIP_ITEM;
			UnequipItem p = new UnequipItem();
			p.dataID = myPlayer.tplayer.@public.chatBalloonAvatarID;
			ClientManager.SendPacket(t, p);
			return;
		} else if (resItem.id == 1300) { // 이름표 해제
			t = Packet.Type.UNEQUIP_ITEM;
			UnequipItem p = new UnequipItem();
			p.dataID = myPlayer.tplayer.@public.nameTagAvatarID;
			ClientManager.SendPacket(t, p);
			return;
		} else if (myPlayer.hasValidItem(resItem.id) && Constants.ItemID.IsBuyableIfHaveOne(resItem.id)) {
			Popup_Loading.Show(LocalizerUtility.Localized("STR_007574"));
			t = Packet.Type.USE_ITEM;
			UseItem p = new UseItem();
			p.dataID = resItem.id;
			ClientManager.SendPacket(t, p);
			return;
		}
	}
}
