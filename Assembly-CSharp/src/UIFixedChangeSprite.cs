/*
 * Cycles a UISprite through names, each prefixed by namePrefix, advancing one entry every
 * _fixedTime seconds; IsCanPlay halts it without a sprite, a positive interval or names.
 */
using UnityEngine;

public class UIFixedChangeSprite : MonoBehaviour 
{
	private UISprite _sprite = null;
	private float _fTime = 0f;
	private int _lastIdx = 0;
	public float _fixedTime = 0f;
	public string namePrefix = null;
	public string[] names = null;
	
	void Start () 
	{
		_sprite = gameObject.GetComponent<UISprite>();
	}

	void Update () 
	{
		if(IsCanPlay())
		{
			_fTime += Time.deltaTime;
			if(_fTime >= _fixedTime)
			{
				// The first switch shows index 1, because _lastIdx starts at 0, and the index
				// wraps: with 3 names it runs 1, 2, 0.
				_lastIdx = (_lastIdx + 1)%names.Length;
				_sprite.spriteName = (Utility.IsNullOrEmpty(namePrefix) ? string.Empty : namePrefix) + names[_lastIdx];
				_fTime = 0.0f;
			}
		}
	}

	private bool IsCanPlay()
	{
		if(_sprite != null && _fixedTime > 0.0f && names != null)
		{
			return names.Length > 0;
		}
		
		return false;
	}
}
