/*
 * Marks an upgrade item as fully upgraded. Refresh shows a max-upgrade note with no button or
 * price. IsMaxLevel decides whether that point is reached by comparing the player's current level
 * for that upgrade with its cap.
 */
using lesiam;
using UnityEngine;

/// <summary>
/// 최대 레벨 행동(더 이상 구매 안됨)
/// </summary>
public class MaxLevelBehaviour : ShopBehaviour
{
	private const string MAX = "MaxUpgrade";
	/// <summary>
	/// The custom room slot and size caps are fixed here, while the other upgrades read their caps
	/// from the upgrade table.
	/// </summary>
	private const int CUSTOM_ROOM_MAX_SLOT = 2;
	private const int CUSTOM_ROOM_MAX_SIZE = 7;
    static readonly Vector2 SUB_DESC_POSITION = new Vector2(355, 0);

    /// <summary>
    /// base.Refresh is not called here, so only these four settings are applied to the cell.
    /// </summary>
    public override void Refresh()
	{
		SetSubDesc(LocalizerUtility.Localized(MAX));
		SetBtn(false);
		SetPrice(false, 0, ResourceItem.PriceType.None);
        SetSubDescPosition(SUB_DESC_POSITION);
	}

	/// <summary>
	/// 최대 레벨인지 검증
	/// </summary>
	public static bool IsMaxLevel(int itemID)
	{
		// Items without a max level return false before any table or player lookup.
		if (!Constants.ItemID.HasMaxLevel(itemID))
			return false;

		var upgradeInfo = ResourceManager.Get().upgradeInfoes; // 레벨업 참조표
		var playerInfo = GameManager.Get().myPlayer; // 플레이어 정보

		if (itemID == Constants.ItemID.OEXP)
		{
			// Uses >=, so a level at or above the table maximum counts as maxed. For example,
			// expBonusLevel 5 with a max of 5 gives true.
			return playerInfo.tplayer.@private.expBonusLevel >= upgradeInfo.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Exp);
		}
		else if (itemID == Constants.ItemID.OGOLD)
		{
			return playerInfo.tplayer.@private.mineralBonusLevel >= upgradeInfo.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Gold);
		}
		else if (itemID == Constants.ItemID.OLCRITICAL)
		{
			return playerInfo.tplayer.@private.criticalBonusLevel >= upgradeInfo.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Critical);
		}
		else if (itemID == Constants.ItemID.OCMACRO)
		{
			return playerInfo.tplayer.@private.chatMacroSlotLevel >= upgradeInfo.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.ChatMacro);
		}
		else if (itemID == Constants.ItemID.OCLOSET)
		{
			return playerInfo.tplayer.@private.closetSlotLevel >= upgradeInfo.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Closet);
		}
		else if (itemID == Constants.ItemID.OCUSTOMROOM)
		{
			return playerInfo.tplayer.@private.customRoomSlotCount >= CUSTOM_ROOM_MAX_SLOT;
		}
		else if (itemID == Constants.ItemID.OCUSTOMROOM_SIZE)
		{
			return playerInfo.tplayer.@private.customRoomSize >= CUSTOM_ROOM_MAX_SIZE;
		}
		// An item that has a max level but matches no branch returns false.
		return false;
	}
}
