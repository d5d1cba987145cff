using System.Collections.Generic;
using lesiam;

public partial class Popup_ShopCloset
{
	// Shows a saved outfit: its name and the items it wears.
	public void Initialize(TCloset closet)
	{
		_closet = closet;
		_haveExpiredItem = false;
		_title.text = closet.name;
		List<int> items = new List<int>();
		foreach (int id in new int[] { closet.skinID, closet.wingID, closet.auraID, closet.nameTagID, closet.chatBalloonID })
		{
			if (id > 0)
				items.Add(id);
		}
		ShowSetView(items);
	}
}
