using UnityEngine;

// Sorts a unit's sprite by its height on screen, so lower units draw in front.
public class LayerMaker : MonoBehaviour
{
	private Renderer _renderer;

	private void LateUpdate()
	{
		if (_renderer == null)
			_renderer = GetComponent<Renderer>();
		if (_renderer != null)
			_renderer.sortingOrder = -Mathf.RoundToInt(transform.position.y);
	}
}
