/*
 * Cell for an equipped item: a yellow, outlined button with a border and no price. The button is
 * labelled for unequipping only if the item allows it, and is disabled otherwise. For unequipable
 * items, a click sends an unequip request for resItem.id behind a loading popup.
 */
using lesiam;

public class UsingBehaviour : UseBehaviour {

	protected const string USING = "Equiped";
	protected const string UNEQUIP = "Unequip";

	public override void Refresh() {
		base.Refresh();
		SetGreenBg();
		SetPrice(false, 0, ResourceItem.PriceType.None);
		SetYellowBtnBg();
		SetBtnTextOutline(true);
		SetBoarder(true);
		if (resItem.IsUnequipable()) {
			SetBtnText(LocalizerUtility.Localized("UNEQUIP_2"));
		} else {
			SetBtnText(LocalizerUtility.Localized("STR_000715"));
			SetBtnInteractable(false);
		}
		RefreshUntilAtCount();
		RefreshLevelLimit();
		RefreshTag();
	}

	public override void OnClickButton() {
		if (resItem.IsUnequipable()) {
			Popup_Loading.Show();
			Packet.Type t = Packet.Type.UNEQUIP_ITEM;
			UnequipItem p = new UnequipItem();
			p.dataID = resItem.id;
			ClientManager.SendPacket(t, p);
		}
	}
}
