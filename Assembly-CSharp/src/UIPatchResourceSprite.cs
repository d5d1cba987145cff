/*
 * At start, loads the sprite named by _imageName, passing the name through GlobalAssetFullName
 * when _inGlobalDir is set. It assigns the sprite to this object's SpriteRenderer, or to its UI
 * Image if there is no renderer. An empty name or a failed load changes nothing.
 */
using UnityEngine;

public class UIPatchResourceSprite : MonoBehaviour
{
	[SerializeField]
	bool _inGlobalDir;
	[SerializeField]
	string _imageName;
	
    public void Start()
	{
        if (!Utility.IsNullOrEmpty(_imageName))
		{
			string imageFullName = _inGlobalDir ? Global.GlobalUtility.GlobalAssetFullName(_imageName) : _imageName;
			string imagePath = imageFullName;
			
			UnityEngine.Sprite sprite = Utility.LoadResource(imagePath, typeof(UnityEngine.Sprite), true) as UnityEngine.Sprite;
			
			if (sprite != null)
			{
				UnityEngine.SpriteRenderer renderer = GetComponent<UnityEngine.SpriteRenderer>();
				
				if (renderer != null)
				{
					renderer.sprite = sprite;
				}
				else
				{
					UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
					
					if (image != null)
					{
						image.sprite = sprite;
					}
				}	
			}
		}
	}	
}
