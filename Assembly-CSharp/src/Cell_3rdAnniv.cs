/*
 * Shows formatted total and personal counts, and on click forwards its type and those label
 * strings to the owning panel.
 */
using UnityEngine;

public class Cell_3rdAnniv : MonoBehaviour
{
	[SerializeField]
	private Panel_3rdAnniv.SetType type;

	[SerializeField]
	private UILabel _totalCount;

	[SerializeField]
	private UILabel _myCount;

	private Panel_3rdAnniv _panel;

	public void Init(Panel_3rdAnniv panel, int totalCount, int myCount)
	{
		this._panel = panel;
		this._totalCount.text = Utility.ToMoneyNum(totalCount);
		this._myCount.text = Utility.ToMoneyNum(myCount);
	}

	public void OnClick()
	{
		// Sends the formatted label text, not the raw counts, and needs Init to have run first.
		this._panel.OpenEntryPopup(this.type, this._totalCount.text, this._myCount.text);
	}
}
