/// <summary>
/// 판매 했으나 사용할 수 없는 아이템
/// </summary>
public class DescBehaviour : ShopBehaviour
{
	/// <summary>
	/// Builds the localization key for the item's explanation from its id. For example, id 42 gives
	/// "ItemExplanation_42".
	/// </summary>
	private const string DESC_FORMAT = "ItemExplanation_{0}";

	/// <summary>
	/// Shows no price and a detail button, since the item can't be used.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();

		SetGreenBg();
		SetPrice(false, 0, ResourceItem.PriceType.None);
		SetRedBtnBg();
		SetBtnText(LocalizerUtility.Localized("ShopSceneDetail"));
		SetBtnTextOutline(false);
		RefreshUntilAtCount();
		RefreshLevelLimit();
		RefreshTag();
	}

	/// <summary>
	/// Clicking shows the item's localized explanation in a one-button popup.
	/// </summary>
	public override void OnClickButton()
	{
		var desc = LocalizerUtility.Localized(string.Format(DESC_FORMAT, resItem.id));

		Popup_OneBtn.Show(desc);
	}
}
