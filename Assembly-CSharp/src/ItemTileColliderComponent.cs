using UnityEngine;

public class ItemTileColliderComponent : MonoBehaviour {
	#region Fields
	/// <summary>
	/// Lets a raycast hit on this collider be mapped back to the tile renderer that owns it.
	/// </summary>
	[SerializeField] private ItemTileRenderer _parent;
	#endregion

	#region Public Methods
	/// <summary>
	/// Gets the parent.
	/// </summary>
	/// <returns>The parent.</returns>
	public ItemTileRenderer GetParent()
	{
		return _parent;
	}
	#endregion
}
