/*
 * Fills a pet cell with the pet's coloured name and creation date, hides the price, and sets a
 * green background.
 */
using lesiam;

public class SummonBehaviour : ShopBehaviour {

	protected void RefreshPossessPet() {
		TPet p = resItem.GetTPet();
		SetPrice(false, 0, ResourceItem.PriceType.None);
		SetDesc(true, p.createdAt);
		SetTitle(Utility.NickColorUGUI(p.name, p.nameColor));
		SetGreenBg();
	}
}
