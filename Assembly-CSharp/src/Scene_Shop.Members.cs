/*
 * Simple readers for player, pet, money and item fields, plus small context objects whose confirm
 * method sends a shop buy request for the chosen pet or event item. Each confirm method then
 * raises the loading popup.
 */
using lesiam;

public partial class Scene_Shop : Scene_Base
{
	private static TPlayerPrivate GetPlayerData(TPlayer tplayer)
	{
		return tplayer.@private;
	}

	private static System.Collections.Generic.List<TPet> GetPets(TPlayerPrivate data)
	{
		return data.pets;
	}

	private static string GetPetName(TPet pet)
	{
		return pet.name;
	}

	/// <summary>
	/// The mineral amount is the player's gameMoney field.
	/// </summary>
	private static int GetMineral(TPlayerPrivate data)
	{
		return data.gameMoney;
	}

	/// <summary>
	/// The gas amount is the player's cashMoney field.
	/// </summary>
	private static int GetGas(TPlayerPrivate data)
	{
		return data.cashMoney;
	}

	private static int GetItemCount(TItem item)
	{
		return item.count;
	}

	// The confirm steps of the pet and event-item purchases: each buys its item with what was chosen.
	private class PetRenameContext
	{
		public TPet selected;

		public void OnNameEntered(string name)
		{
			// The entered name goes with the chosen pet's id. The request goes through the
			// Scene_Shop singleton rather than a held shop reference.
			Scene_Shop.Get().SendBuyItemRequest(5201, selected.petId, name);
			Popup_Loading.Show();
		}
	}

	private class PetColorContext
	{
		public TPet selected;

		public void OnColorConfirmed()
		{
			Scene_Shop.Get().SendBuyItemRequest(5202, selected.petId);
			Popup_Loading.Show();
		}
	}

	private class BuyEventItemContext
	{
		public ResourceItem resItem;
		public Scene_Shop shop;

		public void OnBuyConfirmed()
		{
			// Passes -1 where OnFreeBuyConfirmed passes the free pass 5020. Every other argument
			// is the same in both calls.
			shop.SendBuyItemRequest(resItem.id, -1, null, null, null, -1, 1);
			Popup_Loading.Show();
		}

		// The free pass (5020) pays for the item.
		public void OnFreeBuyConfirmed()
		{
			shop.SendBuyItemRequest(resItem.id, 5020, null, null, null, -1, 1);
			Popup_Loading.Show();
		}
	}
}
