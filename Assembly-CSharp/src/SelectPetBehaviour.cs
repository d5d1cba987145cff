/// <summary>
/// Button behaviour for cells in the pet selection popup. Initialize finds that popup once, and a
/// click passes the cell item's pet data to it, or does nothing if the popup was not found.
/// </summary>
public class SelectPetBehaviour : ShopBehaviour
{
	private const string SELECT = "Choice";

	private Popup_SelectPet _parent;

	public override void Initialize(ShopCellBase cell)
	{
		base.Initialize(cell);
		_parent = Singleton<PopupManager>.Get().TryGetPopup<Popup_SelectPet>(PopupManager.Type.Popup_SelectPet);
	}

	public override void Refresh()
	{
		base.Refresh();
		SetRedBtnBg();
		SetBtnText(LocalizerUtility.Localized((string)StringFile.Form_ClosetChoiceBtnText));
	}

	public override void OnClickButton()
	{
		if (_parent != null)
		{
			_parent.OnSelectPet(resItem.GetTPet());
		}
	}
}
