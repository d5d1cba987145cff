/*
 * At start, finds a UISprite on this object or a parent and reassigns its current name when its
 * atlas holds that sprite.
 */
using UnityEngine;

public class UILocalizedSprite : MonoBehaviour 
{	
	public void Start()
	{
		UISprite sprite = GetComponentInParent<UISprite>();
		
		if (sprite != null)
		{
			string curName = sprite.spriteName;
			
			if (sprite.atlas.GetSprite(curName) != null)
			{
				sprite.spriteName = curName;
			}	
		}
	}
	
	public void Reload()
	{
		UISprite sprite = GetComponentInParent<UISprite>();
	}
	
}
