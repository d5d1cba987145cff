using UnityEngine;

// Token: 0x020004C8 RID: 1224
public class Selection_Cell : MonoBehaviour
{
	// Token: 0x0600315D RID: 12637 RVA: 0x0011AC8D File Offset: 0x00118E8D
	public void OnClick()
	{
		// Only the first click is passed on; clicked is never reset here, so a reused cell needs
		// it cleared from outside.
		if (this.clicked)
		{
			return;
		}
		this.clicked = true;
        this.dialog.DialogSelect(this.index);
	}

	// Token: 0x0400154E RID: 5454
	public int index;

	// Token: 0x0400154F RID: 5455
	public NPCDialog dialog;

	// Token: 0x04001550 RID: 5456
	public UILabel label;

	// Token: 0x04001551 RID: 5457
	public UISprite icon;

	// Token: 0x04001552 RID: 5458
	public bool clicked;
}
