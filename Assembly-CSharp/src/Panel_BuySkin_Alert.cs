/*
 * An alert offering two purchase options. It ignores the caller's okLabel and noLabel and always
 * fills label0 and label1 from the "Buy7Day" and "Buy30Day" localization keys. onClick7 reports 1
 * and onClick30 reports 2 through the callback, and both then hide the panel.
 */
using UnityEngine;

public class Panel_BuySkin_Alert : Panel_Alert {
	public UILabel label0;
	public UILabel label1;
	public override void initialize(string message, Panel_Alert.ButtonType buttonType = Panel_Alert.ButtonType.OKAY, Panel_Alert.Callback callback = null, string okLabel = null, string noLabel = null ) 
	{
		initializeInner (message, buttonType, callback, "Buy7Day", "Buy30Day");
	}
	
	public void initializeInner(string message, Panel_Alert.ButtonType buttonType = Panel_Alert.ButtonType.OKAY, Panel_Alert.Callback callback = null, string optionLabel_0 = "Buy7Day", string optionLabel_1 = "Buy30Day") 
	{
		base.initialize (message, buttonType, callback);

		if (label0 != null && optionLabel_0 != null) label0.text = string.Format(LocalizerUtility.Localized(optionLabel_0));
		if (label1 != null && optionLabel_1 != null) label1.text = string.Format(LocalizerUtility.Localized(optionLabel_1));
		
		// Cancel is shown whatever buttonType was passed, even OKAY, where the base class would
		// have hidden it.
		Utility.SetActive (cancelButton, true);
	}

	public void onClick7()
	{
		if( callback != null ) callback(this,1);
		hide();
	}

	public void onClick30()
	{
		if( callback != null ) callback(this,2);
		hide();
	}
}
