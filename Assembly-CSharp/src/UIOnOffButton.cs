/*
 * Shows an on/off pair of sprites. SetValue stores the value, gives the button that matches it its
 * enabled name and gives the other button its gray name. Value, On and Off all go through
 * SetValue.
 */
using UnityEngine;

public class UIOnOffButton : MonoBehaviour 
{
	
	public UISprite onButtonSprite = null;
	public UISprite offButtonSprite = null;
	
	private string _onEnableName = "spriteOnButton";
	private string _onDisableName = "spriteOnButton_gray";
	
	private string _offEnbaleName = "spriteOffButton";
	private string _offDisableName = "spriteOffButton_gray";
	
	private bool _value = false;
	public bool Value
	{
		get
		{
			return _value;
		}
		set
		{
			SetValue(value);
		}
	}
	
	/// <summary>
	/// Only replaces the stored names; the sprites change at the next SetValue.
	/// </summary>
	public void SetSpriteName(string onEnable, string onDisable, string offEnable, string offDisable)
	{
		_onEnableName = onEnable;
		_onDisableName = onDisable;
		_offEnbaleName = offEnable;
		_offDisableName = offDisable;
	}
	
	public void SetValue(bool on)
	{
		_value = on;
		onButtonSprite.spriteName = on ? _onEnableName : _onDisableName;
		offButtonSprite.spriteName = !on ? _offEnbaleName : _offDisableName;
	}
	
	public void On()
	{
		SetValue(true);
	}
	
	public void Off()
	{
		SetValue(false);
	}
}
