/*
 * Sets a UIInput's placeholder from Key once Localizer is ready; until then it blanks the
 * placeholder and queues itself with AddPending.
 */
using UnityEngine;

public class UILocalizedInput : UILocalized
{
	public string Key = null;
	
	public void Start()
	{
		if (!Localizer.INITIALIZED)
		{
			GetComponent<UIInput>().defaultText = string.Empty;
			Localizer.AddPending(this);
			return;
		}
		
		handleLocalizerInitialized();
	}
	
	public override void handleLocalizerInitialized ()
	{
		if (Key.Length != 0)
		{
			GetComponent<UIInput>().defaultText = LocalizerUtility.Localized(Key);
		}	
	}
	
}
