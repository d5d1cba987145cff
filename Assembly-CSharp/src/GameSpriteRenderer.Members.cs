using UnityEngine;

public partial class GameSpriteRenderer
{
	// Rebuilds the quad after a change; the vertices run bottom-left, bottom-right, top-left, top-right.
	private void Update()
	{
		if (!_changed || _sprite == null)
			return;
		_changed = false;
		Vector2[] uvs = GenerateUV();
		_mesh.vertices = vertices;
		_mesh.uv = new Vector2[] { uvs[0], uvs[1], uvs[3], uvs[2] };
		_mesh.colors = new Color[] { _color, _color, _color, _color };
		_mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		_mesh.RecalculateBounds();
	}
}
