/*
 * Turns a shop cell into a shortcut. The Move button, shown with no price, loads another scene or
 * jumps to a menu and tab.
 */
using UnityEngine;

/// <summary>
/// 이동할 수 있는 액션
/// </summary>
public class MovableBehaviour : ShopBehaviour
{
	private const string MOVE = "Move";

	public override void Refresh()
	{
		base.Refresh();
		SetSubDesc(resItem.subDesc);
		SetBtnText(LocalizerUtility.Localized(MOVE));
		SetPrice(false, 0, ResourceItem.PriceType.None);
	}

	public override void OnClickButton()
	{
		// A scene name wins over a position. If neither is set, the click does nothing.
		if (!Utility.IsNullOrEmpty(resItem.sceneToMove))
		{
			AwesomeSceneManager.Get().Load(resItem.sceneToMove);
		}
		else if (resItem.positionToMove != null)
		{
			_shopCell.scene.MoveToPosition(resItem.positionToMove.menuIdx, resItem.positionToMove.tabIdx);
		}
	}
}
