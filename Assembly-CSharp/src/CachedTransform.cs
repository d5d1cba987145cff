/*
 * Caches the Transform and GameObject on first use so later reads skip the lookup, and its
 * transform property hides MonoBehaviour's own. Awake fills the GameObject cache eagerly.
 */
using UnityEngine;

public class CachedTransform : MonoBehaviour
{
	private Transform _transform;

	private GameObject _gameObject;

	public Transform transform
	{
		get
		{
			if (_transform == null)
			{
				_transform = GetComponent<Transform>();
			}
			return _transform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if (_gameObject == null)
			{
				_gameObject = gameObject;
			}
			return _gameObject;
		}
	}

	protected void Awake()
	{
		_gameObject = gameObject;
	}
}
