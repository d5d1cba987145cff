/*
 * Sends a cell click to the dialog's selection with this cell's index, accepting only the first
 * click.
 */
using UnityEngine;

public class Selection_Cell : MonoBehaviour
{
	public void OnClick()
	{
		if (this.clicked)
		{
			return;
		}
		this.clicked = true;
        this.dialog.DialogSelect(this.index);
	}

	public int index;

	public NPCDialog dialog;

	public UILabel label;

	public UISprite icon;

	public bool clicked;
}
