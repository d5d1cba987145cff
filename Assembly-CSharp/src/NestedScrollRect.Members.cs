using UnityEngine;
using UnityEngine.EventSystems;

public partial class NestedScrollRect
{
	// Hands a drag event to every handler of that kind on the parents, nearest first.
	private void DoForParents<T>(System.Action<T> action) where T : IEventSystemHandler
	{
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			foreach (MonoBehaviour component in parent.GetComponents<MonoBehaviour>())
			{
				if (component is T)
					action((T)(object)component);
			}
		}
	}
}
