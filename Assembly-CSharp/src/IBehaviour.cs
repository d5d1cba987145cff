// What a shop cell asks of the behaviour that drives its button.
public interface IBehaviour
{
	void Initialize(ShopCellBase shopCell);
	void Refresh();
	void OnClickButton();
}
