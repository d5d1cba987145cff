/*
 * Fills a user entry with a name and the first frame of the unit's shop action, falling back to
 * its stand action.
 */
using UnityEngine;
using UnityEngine.UI;

public class ECUser : MonoBehaviour
{
	public Text nameText;
	public SpriteRenderer spriteRenderer;

	public void Set(string name, int unitID)
	{

		nameText.text = name;
		ResourceUnit unit = ResourceManager.Get().getUnitByID(unitID);
		ResourceSprite.Action action;
		if(unit.sprite.hasAction("shop"))
			action = unit.sprite.actions["shop"];
		else
			action = unit.sprite.actions["stand"];
			
		spriteRenderer.sprite = action.shots[0].sprite;
	}
}
