/*
 * Draws a sprite on a dynamic quad mesh through a MeshRenderer and MeshFilter, which Awake creates
 * or finds and links. The sprite and color properties, and SetXFlip, only raise the _changed flag.
 * They skip that when the value is unchanged. UV coordinates come from the sprite's rect within
 * its texture. SetXFlip swaps the vertex set to one of two slanted shadow shapes.
 */
using UnityEngine;

public partial class GameSpriteRenderer : MonoBehaviour {

	private Sprite _sprite;
	private Mesh _mesh;
	private MeshRenderer _meshRenderer;
	/// <summary>
	/// Raised by the sprite and color setters and by SetXFlip; nothing in this part clears it.
	/// </summary>
	private bool _changed;
	private Color _color = Color.white;

	/// <summary>
	/// Unit square centred on the origin, corners ordered bottom-left, bottom-right, top-left,
	/// top-right.
	/// </summary>
	public Vector3[] vertices = new Vector3[]
	{
		new Vector3(-0.5f, -0.5f, 0.0f),
		new Vector3(0.5f, -0.5f, 0.0f),
		new Vector3(-0.5f, 0.5f, 0.0f),
		new Vector3(0.5f, 0.5f, 0.0f)
	};

	/// <summary>
	/// The bottom edge matches the square, while the top edge is lowered to y 0.2 and shifted
	/// right, giving a slanted parallelogram; xFlipShadowVertices mirrors the top edge to the left.
	/// </summary>
	public Vector3[] defaultShadowVertices = new Vector3[]
	{
		new Vector3(-0.5f, -0.5f, 0.0f),
		new Vector3(0.5f, -0.5f, 0.0f),
		new Vector3(1.2f, 0.2f, 0.0f),
		new Vector3(0.2f, 0.2f, 0.0f)
	};
	public Vector3[] xFlipShadowVertices = new Vector3[]
	{
		new Vector3(-0.5f, -0.5f, 0.0f),
		new Vector3(0.5f, -0.5f, 0.0f),
		new Vector3(-0.2f, 0.2f, 0.0f),
		new Vector3(-1.2f, 0.2f, 0.0f)
	};

	public Sprite sprite {
		get {
			return _sprite;
		}

		set {
			if(_sprite == value)
			{
				return;
			}

			_sprite = value;

			// Needs _meshRenderer from Awake, so the setter must not run before Awake. A null
			// sprite clears the texture and hides the renderer.
			_meshRenderer.material.mainTexture = (_sprite != null) ? _sprite.texture : null;

			_meshRenderer.enabled = (_sprite != null);
			MarkAsChanged();
		}
	}

	public Color color {
		get {
			return _color;
		}
		set {
			if(_color == value)
			{
				return;
			}

			_color = value;
			MarkAsChanged();
		}
	}
    private void MarkAsChanged()
	{
		_changed = true;
	}


	public void Awake()
	{
		_mesh = new Mesh();
		_mesh.MarkDynamic();
		_meshRenderer = GetComponent<MeshRenderer>();

		if(_meshRenderer == null)
		{
			_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		MeshFilter filter = GetComponent<MeshFilter>();

		if(filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}

		_meshRenderer.material = DataManager.get().material2D;
		filter.sharedMesh = _mesh;
	}

	/// <summary>
	/// Requires a non-null sprite. Pixel edges are divided by texture size, e.g. rect left 32 on a
	/// 128-wide texture gives u 0.25.
	/// </summary>
	private Vector2[] GenerateUV()
	{
		float textureWidth = _sprite.texture.width;
		float textureHeight = _sprite.texture.height;

		float left = _sprite.rect.left / textureWidth;
		float right = _sprite.rect.right / textureWidth;
		float top = _sprite.rect.top / textureHeight;
		float bottom = _sprite.rect.bottom / textureHeight;

		Vector2[] uvs = new Vector2[4] {
			new Vector2(left, top),
			new Vector2(right, top),
			new Vector2(right, bottom),
			new Vector2(left, bottom)
		};
		return uvs;
	}

	public void SetXFlip(bool flip)
	{
		if(flip)
		{
			// Assigns the array itself, not a copy, so later edits to vertices also change the
			// shadow array.
			vertices = xFlipShadowVertices;
		}
		else
		{
			vertices = defaultShadowVertices;
		}


		MarkAsChanged();
		// Runs Update at once, so the new shape does not wait for the next frame.
		Update();
	}
}
