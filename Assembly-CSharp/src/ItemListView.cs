/*
 * Shows a shop list for one of two pack kinds, picked from the item passed to Init, with a
 * background, buy buttons and a cell for each pack item. Init maps the item to a Type, loads that
 * type's item list, sorts it and hands it to Refresh, which builds the background, buttons and
 * cells. Calling Init again with the same Type skips the rebuild and only refreshes ownership and
 * order through RefreshPossession. _curType is shared state: the _background property,
 * ShowCurBackground and SortItemList all branch on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemListView : MonoBehaviour
{
	/// <summary>
	/// Local positions for the buy buttons: left and right when two buttons show, center when only
	/// one does.
	/// </summary>
	private static readonly Vector3 BTN_POS_LEFT		= new Vector3( -100f, -250f, 0.0f );
	private static readonly Vector3 BTN_POS_RIGHT		= new Vector3( +100f, -250f, 0.0f );
	private static readonly Vector3 BTN_POS_CENTER		= new Vector3( -0f, -250f, 0.0f );
	/// <summary>
	/// Set as the anchoredPosition of a newly created background, after its local position is
	/// restored.
	/// </summary>
	private static readonly Vector3 BG_POS				= new Vector3( -300f, -80f, 0.0f );


	private const string BUY_ALERT = "BuyAlert4";
	
	[SerializeField] private BuyButton				_buyBtn0;
	[SerializeField] private Text					_buyBtn0Text;
	[SerializeField] private BuyButton				_buyBtn1;
	[SerializeField] private Text					_buyBtn1Text;
	[SerializeField] private GachaListCell			_listPrefab;
	[SerializeField] private FreeWidthGridLayout	_layout;
	
	/// <summary>
	/// One background is kept for each pack type, so switching types back and forth reuses the
	/// instance already created.
	/// </summary>
	private GameObject _awesomePackBg;
	private GameObject _infinitePackBg;

	/// <summary>
	/// Reads and writes whichever background field matches _curType; for Type.Null the getter
	/// returns null and the setter stores nothing.
	/// </summary>
	private GameObject _background
	{
		get
		{ 
			if( _curType == Type.AwesomePack )
				return _awesomePackBg;
			else if( _curType == Type.InfiniteSkinPack )
				return _infinitePackBg;
			
			return null;
		}
		set
		{ 
			if( _curType == Type.AwesomePack )
				_awesomePackBg = value;
			else if( _curType == Type.InfiniteSkinPack )
				_infinitePackBg = value;
		}
	}

	/// <summary>
	/// Only holds cells the layout created without returning null, so it can be shorter than
	/// _itemList.
	/// </summary>
	private List< GachaListCell > _cells = new List< GachaListCell >();
	private Type _curType;
	/// <summary>
	/// Shared order source: RefreshPossession re-sorts this list and then orders the layout cells
	/// by each cell's index in it.
	/// </summary>
	private List< ResourceItem > _itemList;

	/// <summary>
	/// Activates the background for the current type and deactivates the other, so only one is
	/// visible.
	/// </summary>
	private void ShowCurBackground()
	{
		if( _awesomePackBg != null )
			_awesomePackBg.SetActive( _curType == Type.AwesomePack );
		if( _infinitePackBg != null )
			_infinitePackBg.SetActive( _curType == Type.InfiniteSkinPack );
	}

	
	/// <summary>
	/// Ids 1005 and 1407 select AwesomePack, and 1068 and 1436 select InfiniteSkinPack; any other
	/// id returns without changes. 1407 and 1436 are replaced by 1005 and 1068, which Refresh uses
	/// for the title and the buttons.
	/// </summary>
	public void Init( ResourceItem item )
	{
		Type type = default( Type );
		GameObject prefab = null;
		BtnType btnType = default( BtnType );

		if( item == null )
			return;

		// 구매 popup default item 설정
		if( item.id == 1005 || item.id == 1407 )
		{
			type = Type.AwesomePack;

			if( item.id == 1407 )
				item = ResourceManager.Get().getItemByID( 1005 );
		}
		else if( item.id == 1068 || item.id == 1436 )
		{
			type = Type.InfiniteSkinPack;

			if( item.id == 1436 )
				item = ResourceManager.Get().getItemByID( 1068 );
		}
		else
			return;

		_layout.rectTransform.anchoredPosition = Vector2.zero;

		// With the same type, the title, buttons and cells from the earlier call stay as they are;
		// only ownership and order are refreshed.
		if( _curType == type )
		{
			RefreshPossession();
			return;
		}

		// _curType must be set before SortItemList and Refresh, because both branch on it.
		_curType = type;

		// 리스트 다시 만들기
		_layout.Clear();
		_cells.Clear();

		if( type == Type.AwesomePack )
		{
			prefab = Resources.Load< GameObject >( "gacha_bg_awesome_pack" );
			btnType = BtnType.Gacha11;

			_itemList = ResourceManager.Get().GetAwesomePackList();
		}
		else if( type == Type.InfiniteSkinPack )
		{
			prefab = Resources.Load< GameObject >( "gacha_bg_infinite_pack" );
			btnType = BtnType.Buy;

			_itemList = ResourceManager.Get().GetInfiniteSkinPackList();
		}

		SortItemList();
		Refresh( item, prefab, btnType, _itemList );
	}
	
	private void Refresh( ResourceItem item, GameObject prefab, BtnType btnType = BtnType.Buy, List< ResourceItem > itemList = null )
	{
		// With any null argument the method returns before creating a background, buttons or
		// cells.
		if( item == null || prefab == null || itemList == null )
			return;

		// Console 타이틀 변경
		Topbar.Get().SetSceneName( item.name );

		if( _background == null )
		{
			// The prefab's own local position is saved and restored around SetParent. Sibling
			// index 0 puts the background before the other children.
			_background = UnityEngine.Object.Instantiate( prefab );
			Vector3 basePos = _background.transform.localPosition;
			_background.transform.SetParent( this.transform );
			_background.transform.localPosition = basePos;
			_background.transform.localScale = Vector3.one;
			_background.transform.SetSiblingIndex( 0 );

			RectTransform rect = _background.GetComponent< RectTransform >();
			rect.anchoredPosition = BG_POS;
		}

		ShowCurBackground();

		var thisItem = item;

		// 버튼 셋업
		if( btnType == BtnType.Buy )
		{
			Utility.SetActive( _buyBtn1, false );

			_buyBtn0.transform.localPosition = BTN_POS_CENTER;

			var btn0Price = Scene_Shop.GetItemPrice( thisItem, -1, false );
			var btn0PriceType = Scene_Shop.GetItemPriceType( thisItem, -1, false );

			var btn0DiscountedPrice = Scene_Shop.GetItemPrice( thisItem, -1, true );
			var btn0DiscountedPriceType = Scene_Shop.GetItemPriceType( thisItem, -1, true );

			// A discounted price above zero counts as a discount. The button then shows the
			// discounted price and gets the regular price as its last argument; otherwise that
			// argument is -1.
			var hasDiscount = btn0DiscountedPrice > 0;

			_buyBtn0.Initialize
			(
				hasDiscount ? btn0DiscountedPrice : btn0Price,
				hasDiscount ? btn0DiscountedPriceType : btn0PriceType,
				LocalizerUtility.Localized( "ItemBuyButton" ),
				BuyButton.Background.Yellow,
				() =>
				{
					// 구매 alert
					Popup_TwoBtn.Show(
						string.Format( 
							              LocalizerUtility.Localized( BUY_ALERT ), 
							              hasDiscount ? btn0DiscountedPrice: btn0Price, 
						              LocalizerUtility.Localized( (hasDiscount ? btn0DiscountedPriceType : btn0PriceType ).ToString() )
						              ), ( () =>
						{
							// Runs only when the confirmation popup's action is taken.
							Popup_Loading.Show( null, null );
							Scene_Shop.Get().BuyItemDefault( thisItem );
						} ) );
				},
				hasDiscount ? btn0Price : -1
			);
		}
		else if( btnType == BtnType.Gacha11 )
		{
			Utility.SetActive( _buyBtn1, true );

			// The regular price and price type use index 0, while the discounted ones use -1.
			var price = Scene_Shop.GetItemPrice( thisItem, 0, false );
			var discountedPrice = Scene_Shop.GetItemPrice( thisItem, -1, true );
			var priceType = Scene_Shop.GetItemPriceType( thisItem, 0, false );
			var discountedPriceType = Scene_Shop.GetItemPriceType( thisItem, -1, true );

			var hasDiscount = discountedPrice > 0;

			_buyBtn0.transform.localPosition = BTN_POS_LEFT;

			_buyBtn0.Initialize
			(
				hasDiscount ? discountedPrice : price,
				hasDiscount ? discountedPriceType : priceType,
				LocalizerUtility.Localized( "ItemPriceOpt0" ),
				BuyButton.Background.Yellow,
				() =>
				{
					Popup_TwoBtn.Show( string.Format( 
						              LocalizerUtility.Localized( "ItemGachaAlert0" ), 
						              hasDiscount ? discountedPrice : price, 
					              LocalizerUtility.Localized( 
						              ( hasDiscount ? discountedPriceType : priceType ).ToString() ) ), ( () =>
						{
							Scene_Shop.Get().BuyGacha11Option0( thisItem );
						} ) );
				},
				hasDiscount ? price : -1
			);

			_buyBtn1.transform.localPosition = BTN_POS_RIGHT;

			// Shows ten times the single price, for example 30 becomes 300, and buys without a
			// confirmation popup, unlike the left button.
			_buyBtn1.Initialize
			(
				( hasDiscount ? discountedPrice : price ) * 10, 
				hasDiscount ? discountedPriceType : priceType,
				LocalizerUtility.Localized( "ItemPriceOpt1" ),
				BuyButton.Background.Yellow,
				() =>
				{
					Scene_Shop.Get().BuyGacha11Option1( thisItem );
				},
				hasDiscount ? price : -1
			);
		}

		// 옵션 셋업
		for( int i = 0; i < itemList.Count; i++ )
		{
			// Cells are added in _itemList order, which SortItemList has already set.
			var cell = _layout.AddFromPrefab< GachaListCell >( _listPrefab.rectTransform );
			if( cell != null )
			{
				cell.Initialize( itemList[ i ], _curType );
				_cells.Add( cell );
			}
		}
	}

	public void RefreshPossession()
	{
		for( int i = 0; i < _cells.Count; i++ )
			_cells[ i ].RefreshPossession();

		// Ownership can change sort position, so the list is sorted again before the layout is
		// reordered to match it.
		SortItemList();
		_layout.Sort< GachaListCell >( ( a, b ) =>
		{
			return Utility.GetIndex< ResourceItem >( _itemList, a.resItem )
				.CompareTo( Utility.GetIndex< ResourceItem >( _itemList, b.resItem ) );
		} );
	}

	private void SortItemList()
	{
		switch( _curType )
		{
			case Type.AwesomePack:
			{
				// Unowned items come before owned ones, since false compares below true. Within
				// the same group, items sort by descending encrypted type value, then by
				// descending id: for ids 10 and 12 of the same type, 12 comes first.
				_itemList.Sort( ( a, b ) =>
				{
					var aAvailable = GameManager.Get().myPlayer.hasInfiniteItem( a.id );
					var bAvailable = GameManager.Get().myPlayer.hasInfiniteItem( b.id );

					if( aAvailable == bAvailable )
					{
						if( a.type != b.type )
							return -( a.type.GetEncrypted().CompareTo( b.type.GetEncrypted() ) );

						return -( a.id.CompareTo( b.id ) );
					}

					return aAvailable.CompareTo( bAvailable );
				} );

				break;
			}
			case Type.InfiniteSkinPack:
			{
				// Same order as AwesomePack, with descending cube tier checked before id. For
				// Type.Null neither branch runs and the list is left as it was.
				_itemList.Sort( ( a, b ) =>
				{
					var aAvailable = GameManager.Get().myPlayer.hasInfiniteItem( a.id );
					var bAvailable = GameManager.Get().myPlayer.hasInfiniteItem( b.id );

					if( aAvailable == bAvailable )
					{
						if( a.type != b.type )
							return -( a.type.GetEncrypted().CompareTo( b.type.GetEncrypted() ) );

						if( a.GetCubeTier() != b.GetCubeTier() )
							return -( a.GetCubeTier().CompareTo( b.GetCubeTier() ) );

						return -( a.id.CompareTo( b.id ) );
					}

					return aAvailable.CompareTo( bAvailable );
				} );

				break;
			}
		}
	}

	/// <summary>
	/// Buy shows one centered button; Gacha11 shows a single-pull button and a ten-times button.
	/// </summary>
	private enum BtnType
	{
		Buy = 0,
		Gacha11,
	}


	// 현재 백그라운드에 들어가는 type
	public enum Type
	{
		/// <summary>
		/// Null is the default value of _curType, so the first Init with a pack item always builds
		/// the list.
		/// </summary>
		Null = 0,
		AwesomePack = 1,
		InfiniteSkinPack,
	}
}
