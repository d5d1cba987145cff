/*
 * Holds an item's id and count, resolving its ResourceItem through ResourceManager.
 */
using UnityEngine;

public class ItemUnit
{
	public long id;
	public int count;
	public ResourceItem resource = null;

	public ItemUnit(long id, int resourceID, int count)
	{
		Update (id, resourceID, count);
	}

	public void Update(long id, int resourceID, int count)
	{
		this.id = id;
		// Skips the lookup when the cached resource already has this id.
		if (resource == null || resource.id != resourceID)
		{
			resource = ResourceManager.Get().getItemByID( resourceID );
		}
		this.count = count;
	}
};
