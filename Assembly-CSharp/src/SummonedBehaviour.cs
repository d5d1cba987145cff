/*
 * Cell for a pet that is already summoned. Refresh gives it a yellow unsummon button and a border,
 * and a click sends a pet request to unsummon it.
 */
using lesiam;

public class SummonedBehaviour : SummonBehaviour {

	public override void Refresh() {
		base.Refresh();
		RefreshPossessPet();
		SetYellowBtnBg();
		SetBoarder(true);
		SetBtnText(LocalizerUtility.Localized("UNSUMMON"));
	}

	public override void OnClickButton() {
		TPet p = resItem.GetTPet();
		// No pet to send back: show a hint and send nothing.
		if (p == null) {
			if (resItem.IsSummonedPet()) Popup_OneBtn.Show(LocalizerUtility.Localized("HINT0148"));
			else Popup_OneBtn.Show(LocalizerUtility.Localized("HINT0151"));
			return;
		}

		Popup_Loading.Show();

		Packet packet = new Packet();
		packet.type = Packet.Type.FETCH_PETS_REQUEST;
		var r = new PetRequest();
		// Type 3 sets no pet ID, unlike the type 1 summon request.
		r.type = 3;
		Utility.AppendValue(packet, r);
		ClientManager.SendPacket(packet, true);
	}
}
