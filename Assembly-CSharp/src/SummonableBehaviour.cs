/*
 * Cell for a pet that can be summoned. Refresh adds a red summon button, and a click asks the
 * server to summon that pet.
 */
using lesiam;

public class SummonableBehaviour : SummonBehaviour {

	public override void Refresh() {
		base.Refresh();
		RefreshPossessPet();
		SetRedBtnBg();
		SetBtnText(LocalizerUtility.Localized("SUMMON"));
	}

	public override void OnClickButton() {
		TPet p = resItem.GetTPet();
		if (p == null) {
			if (resItem.IsSummonedPet()) Popup_OneBtn.Show(LocalizerUtility.Localized("HINT0147"));
			else Popup_OneBtn.Show(LocalizerUtility.Localized("HINT0070"));
			return;
		}

		Popup_Loading.Show();

		// Request type 1 carries the pet's unitID in param1. The unsummon cell sends type 3
		// without a pet ID.
		Packet packet = new Packet();
		packet.type = Packet.Type.FETCH_PETS_REQUEST;
		var r = new PetRequest();
		r.type = 1;
		r.param1 = p.unitID;
		Utility.AppendValue(packet, r);
		ClientManager.SendPacket(packet, true);
	}
}
