/*
 * Each frame, once Start has found a GameSprite on the same object, places this object at the
 * serialized base coordinates with Y raised by half the sprite's scaled height.
 */
using UnityEngine;

public class GameSpritePlayerTransform : MonoBehaviour {

	[SerializeField]
	private float _baseX;

	[SerializeField]
	private float _baseY;

	[SerializeField]
	private float _baseZ;

	private bool _inited;

	private GameSprite _gameSprite;

	public int scaledHeight {
		get {
			if(_inited && _gameSprite != null) {
				// Truncated to int: height 50 at scale 1.5 gives 75. Returns 0 before Start has
				// run or when no GameSprite is present.
				return (int)(_gameSprite.height * _gameSprite.transform.localScale.y);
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
			AdjustTransform();
		}
	}

	void AdjustTransform() 
	{
		if(!_inited) {
			return;
		}
		transform.localPosition = new Vector3(_baseX, _baseY + scaledHeight / 2.0f, _baseZ);
	}
}
