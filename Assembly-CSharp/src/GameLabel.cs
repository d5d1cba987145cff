using UnityEngine;

// A text label drawn in the world, over units and damage numbers.
[RequireComponent(typeof(MeshRenderer))]
public class GameLabel : MonoBehaviour
{
	[SerializeField]
	private string _text = string.Empty;
	[SerializeField]
	private Color _color = Color.white;

	public string text
	{
		get { return _text; }
		set { _text = value ?? string.Empty; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Material material
	{
		get { return GetComponent<Renderer>().material; }
	}
}
