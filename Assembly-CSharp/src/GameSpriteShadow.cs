/*
 * Once Start has found a GameSprite, positions and scales a separate shadow object every frame. It
 * uses the sprite's vertical scale and the shadow scale and offsets returned by GetShadow. If
 * GetShadow returns null, the shadow is left as it was.
 */
using UnityEngine;

public class GameSpriteShadow : MonoBehaviour {

	[SerializeField]
	private GameObject _shadow;
    private bool _inited;

	private GameSprite _gameSprite;

	public float scale {
		get {
			if(_inited && _gameSprite != null) {
				return _gameSprite.transform.localScale.y;
			}
			return 0;
		}
	}

	public int scaledHeight {
		get {
			if(_inited && _gameSprite != null) {
				return (int)(_gameSprite.height * scale);
			}
			return 0;
		}
	}
	// Use this for initialization
	void Start () 
	{
		_gameSprite = GetComponent<GameSprite>();
		if(_gameSprite != null)
		{
			_inited = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_inited) 
		{
			AdjustShadow();
		}
	}

	void AdjustShadow() 
	{
		if(!_inited) {
			return;
		}

		ResourceSprite.Shadow shadow = _gameSprite.GetShadow();
		if(shadow == null)
		{
			return;
		}
		_shadow.transform.localScale = new Vector3(shadow.scaleX * scale, shadow.scaleY * scale);
		// Integer division truncates (75 / 2 gives 37). The shadow sits below the sprite's local y
		// by half its scaled height plus the scaled offsetY.
		_shadow.transform.localPosition = new Vector3(shadow.offsetX * scale, _gameSprite.transform.localPosition.y - scaledHeight / 2 - shadow.offsetY * scale);
	}
}
