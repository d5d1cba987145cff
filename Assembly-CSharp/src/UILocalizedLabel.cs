/*
 * Fills the UILabel on this object, or failing that its UnityEngine.UI.Text, with the localized
 * text for Key. Before Localizer is initialized it blanks that text and queues itself with
 * AddPending, so handleLocalizerInitialized runs later.
 */
using UnityEngine;

public class UILocalizedLabel : UILocalized
{
	public string Key = null;
	
	public void Start()
	{
		if (!Localizer.INITIALIZED)
		{
			UILabel label = GetComponent<UILabel>();
			
			if (label != null)
			{
				label.text = string.Empty;
			}
			else
			{
				UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
				
				if (uiText != null)
				{
					uiText.text = string.Empty;
				}	
			}
			
			Localizer.AddPending(this);
		}
		else
		{
			handleLocalizerInitialized();
		}
		
	}
	
	public override void handleLocalizerInitialized ()
	{
		// An empty Key leaves the text unchanged; a null Key throws here.
		if (Key.Length != 0)
		{	
			UILabel label = GetComponent<UILabel>();
			
			if (label != null)
			{
				label.text = LocalizerUtility.Localized(Key);
			}
			else
			{
				UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
				
				if (uiText != null)
				{
					uiText.text = LocalizerUtility.Localized(Key);
				}	
			}
		}	
	}
}
