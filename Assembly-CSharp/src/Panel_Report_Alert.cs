/*
 * An alert with three extra choice buttons; each one passes its number 1, 2 or 3 to the callback,
 * if one is set, and then hides the alert.
 */
using UnityEngine;

public class Panel_Report_Alert : Panel_Alert {
	
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);
		
		Utility.SetActive(cancelButton, true);
	}

    public void onClick1()
    {
        if (this.callback != null)
            this.callback(this, 1);

        // The alert hides even when no callback is set.
        hide();
    }

    public void onClick2()
    {
        if (this.callback != null)
            this.callback(this, 2);

        hide();
    }

    public void onClick3()
    {
        if (this.callback != null)
            this.callback(this, 3);

        hide();
    }
}
