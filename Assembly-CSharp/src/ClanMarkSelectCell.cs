/*
 * Arrow cell that remembers an item and a direction and passes both to the scene's clan mark
 * change handler on click.
 */
using UnityEngine;

public class ClanMarkSelectCell : MonoBehaviour {
	public Scene_Clan scene;
	public int itemID;
	public int way;

	public void init (Scene_Clan scene, int itemID, int way)
	{
		this.scene = scene;
		this.itemID = itemID;
		this.way = way;
	}

	public void OnClickArrow ()
	{
		scene.OnClickClanMarkChange(itemID, way);
	}

}
