using UnityEngine;

/// <summary>
/// Copies the public alpha onto the sibling UIWidget every frame, so animating the field drives the
/// widget's transparency.
/// </summary>
public class WidgetAlpha : MonoBehaviour {

	UIWidget _widget;
	public float alpha = 1f;

	// Use this for initialization
	void Start () {
		_widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		if( _widget != null )
		{
			_widget.alpha = alpha;
		}
	}
}
