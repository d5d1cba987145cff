/*
 * Builds a shop list cell for one item. The base cell is initialized with the shop scene, and a
 * new ShopBehaviour is attached and refreshed. The sprite origin is then moved by item type, and
 * an infinite skin pack list shows a tier description. Possession is applied last, so for an owned
 * item the "have" text in yellow replaces any tier text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaListCell : ShopCellBase
{
	protected static readonly Vector3 BOTTOM_PIVOT_POSITION = new Vector3(83f, -175f, 0);
	protected static readonly Vector3 MIDDLE_PIVOT_POSITION = new Vector3(83f, -110f, 0);
	
	private const string NORMAL_SKIN_STRING = "ShopListViewNormal";
	private const string RARE_SKIN_STRING = "ShopListViewRare";
	private const string ONLY_CUBE_SKIN_STRING = "ShopListViewOnlyCube";
	
	private const string HAVE_ITEM = "Have";
	
	private ShopBehaviour _behaviour;
	
	public void Initialize(ResourceItem item, ItemListView.Type type)
	{
		// A null item returns before any setup, including the base initialization.
		if (item == null)
		{
			return;
		}
		
		base.Initialize(item, Scene_Shop.Get());
		
		_behaviour = new ShopBehaviour();
		_behaviour.Initialize(this);
		
		_behaviour.Refresh();
		
		// GACHA_INFINITE uses the bottom pivot (y -175) and ETC uses the middle pivot (y -110).
		// Any other type keeps its current sprite position.
		if (item.type == ResourceItem.Type.GACHA_INFINITE)
		{
			sprite.SetOriginPosition(BOTTOM_PIVOT_POSITION);
		}
		else if (item.type == ResourceItem.Type.ETC)
		{
			sprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
		}
		
		if (type == ItemListView.Type.InfiniteSkinPack)
		{
			ShowCubeTier();
		}
		
		RefreshPossession();
	}
	
	private void ShowCubeTier()
	{
		ResourceItem.CubeTier tier = resItem.GetCubeTier();
		
		// A tier other than these three leaves the description text and color unchanged.
		if (tier == ResourceItem.CubeTier.Normal)
		{
			desc.text = LocalizerUtility.Localized(STRING_CONTROL.TIER_NORMAL_DESCRIPTION_STRING);
			desc.color = new Color(0.85f, 0.85f, 0.85f);
		}
		else if (tier == ResourceItem.CubeTier.Rare)
		{
			desc.text = LocalizerUtility.Localized(STRING_CONTROL.TIER_RARE_DESCRIPTION_STRING);
			desc.color = Color.red;
		}
		else if (tier == ResourceItem.CubeTier.OnlyCube)
		{
			desc.text = LocalizerUtility.Localized(STRING_CONTROL.TIER_ONLY_CUBE_DESCRIPTION_STRING);
			desc.color =  new Color(0.9f, 0, 1);
		}
	}
	
	public void RefreshPossession()
	{
		// The background is green when owned and red otherwise. The description is only changed
		// when the item is owned, so an unowned item keeps whatever text was set before.
		bool hasInfiniteItem = myPlayer.hasInfiniteItem(resItem.id);
		
		background.sprite = hasInfiniteItem ? greenBg : redBg;
		
		if (hasInfiniteItem)
		{
			desc.enabled = true;
			desc.text = LocalizerUtility.Localized(STRING_CONTROL.HAVE_STRING);
			desc.color = Color.yellow;
		}
	}
}
