using lesiam;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스킨 상품 Cell
/// </summary>
public class BasicShopCell : ShopCellBase
{
	protected const string ACTION_DOWN = "down";

	/// <summary>
	/// 사용중일 때 테두리
	/// </summary>
	public GameObject boarder;
	/// <summary>
	/// 제한 추가 표시용
	/// </summary>
	public Text levelLimit;
	/// <summary>
	/// 추가 버튼
	/// </summary>
	public GameObject addBtn;

	/// <summary>
	/// 구매 가능 텍스트 배경
	/// </summary>
	public Image nameBg;

	/// <summary>
	/// 탑승물 맵 무빙 표기용
	/// </summary>
	public Image tag;

	/// <summary>
	///  현재 행동 대상
	/// </summary>
	private ShopBehaviour _behaviour;

	/// <summary>
	/// 데이터 세팅하면 호출 됨(중첩 있을 경우 super 호출 필수
	/// </summary>
	protected override void Refresh()
	{
		// Base refresh runs first so the chosen behaviour is laid over the cell's common state.
		base.Refresh();

		// With no item there is nothing to choose, and the previous behaviour is left unrefreshed.
		if (resItem == null)
			return;

		// Types with no case leave _behaviour from the previous data, so that one is
		// re-initialized for this item.
		switch (resItem.type)
		{
		case ResourceItem.Type.ONI_SKIN:
			RefreshSkin(false);
			break;
		case ResourceItem.Type.HUMAN_SKIN:
			RefreshSkin(true);
			break;
		case ResourceItem.Type.ACCESSORY:
			RefreshAcc();
			break;
		case ResourceItem.Type.ETC:
			RefreshETC();
			break;
		case ResourceItem.Type.PET:
			RefreshPet();
			break;
		case ResourceItem.Type.RIDE:
			RefreshRide();
			break;
		case ResourceItem.Type.ARROW_SKIN:
			RefreshArrow();
			break;
		default:
			Utility.LogError("BasicShopCell.Behaviour == null");
			break;
		}

		// Null only when no Refresh method has ever set a behaviour for this cell.
		if (_behaviour == null)
			return;

		_behaviour.Initialize(this);
		_behaviour.Refresh();
	}

	/// <summary>
	/// 겉옷, 엑스트라 리소스
	/// </summary>
	private void RefreshSkin(bool isHuman)
	{
		var unit = ResourceManager.Get().getUnitByID(resItem.unitID);

		if (unit == null)
		{
			Utility.LogError("!!!!!ERROR!!!!!");
			return;
		}

		// 현재 입고 있는 옷
		var avatarID = myPlayer.tplayer.@private.humanAvatarID;
		// Skin and HumanSkin read different avatar slots, so the same unit can be in use as one
		// and not the other.
		if (!isHuman)
		{
			avatarID = myPlayer.tplayer.@private.oniAvatarID;
		}
		
		var isSameID = avatarID == unit.id;
		var isOwnSkin = myPlayer.hasValidItem(resItem.id);
		// Ownership is checked before the in-use test, so an unowned item always shows purchase
		// even if its ID is worn.
		if (isOwnSkin == false) // 보유 중 아님
		{
			_behaviour = new PurchasableBehaviour();	// 구매 행동
		}
		else // 보유 중
		{
			if (isSameID) // 동일한 스킨
			{
				_behaviour = new UsingBehaviour();	// 사용 중 행동
			}
			else
			{
				_behaviour = new UsableBehaviour(); // 사용 가능 행동
			}
		}
	}

	/// <summary>
	/// 화살
	/// </summary>
	private void RefreshArrow()
	{
		var isOwnArrow = myPlayer.hasValidItem(resItem.id);
		var isSameID = resItem.id == myPlayer.tplayer.@private.arrowAvatarID;
		if (isOwnArrow == false) // 보유 중 아님
		{
			_behaviour = new PurchasableBehaviour();    // 구매 행동
		}
		else // 보유 중
		{
			if (isSameID) // 동일한 스킨
			{
				_behaviour = new UsingBehaviour();  // 사용 중 행동
			}
			else
			{
				_behaviour = new UsableBehaviour(); // 사용 가능 행동
			}
		}
	}


	/// <summary>
	/// 액세서리
	/// </summary>
	private void RefreshAcc()
	{
		var isOwnAcc = myPlayer.hasValidItem(resItem.id);
		var isSameID = false;
		// Default items are never bought, so ownership is skipped; they count as in use while the
		// matching slot ID is 0 or less.
		var isUseDefault = Constants.ItemID.IsDefaultItem(resItem.id);

		// 기본 아이템
		if (isUseDefault)
		{
			if (resItem.accType == ResourceItem.AccType.CHAT_BALLOON)
			{
				if (myPlayer.tplayer.@public.chatBalloonAvatarID > 0)
					_behaviour = new UsableBehaviour();	// 착용 가능 행동
				else
					_behaviour = new UsingBehaviour();		// 사용 중 행동
			}
			else if (resItem.accType == ResourceItem.AccType.NAME_TAG)
			{
				if (myPlayer.tplayer.@public.nameTagAvatarID > 0)
					_behaviour = new UsableBehaviour();	// 착용 가능 행동
				else
					_behaviour = new UsingBehaviour();		// 사용 중 행동
			}
			// A default item of another accType returns with _behaviour unchanged from the
			// previous data.
			return;
		}

		// 착용 중인지 확인
		var avatarIDs = myPlayer.tplayer.@private.avatarIDs;
		// An accessory is in use if its ID appears anywhere in the worn list; duplicates change
		// nothing.
		for (int i = 0; i < avatarIDs.Count; i++)
		{
			if (resItem.id == avatarIDs[i])
				isSameID = true;
		}
		
		// 보유 중 아님
		if (isOwnAcc == false)
		{
			_behaviour = new PurchasableBehaviour(); // 구매 행동
		}
		else if (isSameID)
		{
			_behaviour = new UsingBehaviour();		// 사용 중 행동
		}
		else
		{
			_behaviour = new UsableBehaviour();	// 착용 가능 행동
		}
	}


	private void RefreshPet()
	{
		// Pet ownership comes from the pet record, not hasValidItem as for other types.
		var isOwnPet = resItem.GetTPet() != null;	// 보유 중?
		var isSummonedPet = resItem.IsSummonedPet();

		if (isOwnPet == false) // 보유 중 아님
		{
			_behaviour = new PurchasableBehaviour();	// 구매 행동
		}
		else // 보유 중
		{
			if (isSummonedPet) // 소환 중
			{
				_behaviour = new SummonedBehaviour();   // 사용 중 행동
			}
			else
			{
				_behaviour = new SummonableBehaviour(); // 사용 가능 행동
			}
		}
	}


	/// <summary>
	/// 기타 아이템
	/// </summary>
	private void RefreshETC()
	{
		sprite.resourceSprite = resItem.sprite;
		// Uses the literal value of ACTION_DOWN.
		sprite.actionName = "down";

		if (resItem.isUsableETC)
			_behaviour = new UsableBehaviour();
		else
			_behaviour = new DescBehaviour();
	}


	/// <summary>
	/// 탑승물
	/// </summary>
	private void RefreshRide()
	{
		var isOwnRide = myPlayer.hasValidItem(resItem.id);
		var isSummonedRide = resItem.IsSummonedRide();
		// 보유 중 아님
		if (isOwnRide == false)
		{
			_behaviour = new PurchasableBehaviour(); // 구매 행동
		}
		else // 보유 중
		{
			if (isSummonedRide) // 소환 중
			{
				_behaviour = new LoadedRideBehaviour();  // 사용 중 행동
			}
			else
			{
				_behaviour = new OnRideBehaviour(); // 사용 가능 행동
			}
		}
	}

	/// <summary>
	/// 버튼 클릭 시 행동
	/// </summary>
	public void OnClickButton()
	{
		if (_behaviour != null)
			_behaviour.OnClickButton();
	}

	/// <summary>
	/// 행동 지정
	/// </summary>
	public void SelectBehaviour(ShopBehaviour behaviour)
	{
		// The behaviour is not null-checked here, unlike in OnClickButton.
		_behaviour = behaviour;
		_behaviour.Initialize(this);
		_behaviour.Refresh();
	}

	public void OnClickAdd()
	{
		int gold, mineral;
		ResourceItem.PriceType priceType;
		ResourceItem.PriceType bonusPriceType;

		// Only gold and priceType are passed to Buy; mineral and bonusPriceType are discarded.
		PurchasableBehaviour.GetPriceInfo(resItem, out gold, out mineral, out priceType, out bonusPriceType);
		scene.Buy(resItem, gold, priceType);
	}
}
