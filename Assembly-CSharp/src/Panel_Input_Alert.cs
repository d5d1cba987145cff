/*
 * An alert with a text field; its text property reads and writes the field's value, and the cancel
 * button is shown after base setup.
 */
using UnityEngine;

public class Panel_Input_Alert : Panel_Alert {
	public UIInput textInput;
	
	public string text {
		get { return textInput.value; }
		set { textInput.value = value; }
	}
	
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);
		
		Utility.SetActive(cancelButton, true);
	}
}
