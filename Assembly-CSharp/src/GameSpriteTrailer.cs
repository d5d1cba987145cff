/*
 * Leaves a fading afterimage trail behind a moving unit. Each frame it may record the sprite
 * frame, position and facing while trailing is enabled, in a history capped at 30. It then returns
 * every ghost sprite from the previous frame to the pool. New pooled "TrailSprite" ghosts are
 * spawned from newest to oldest record, each fainter than the last. The pool field must be set
 * before Update runs.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class GameSpriteTrailer : CachedTransform {

	/// <summary>
	/// When the limit is exceeded, the oldest records at the front of the list are dropped first.
	/// </summary>
	private const int MAX_TRAIL_RECORD_COUNT = 30;

	internal struct TrailRecord {
		public Sprite sprite;
		public Vector3 position;
		public bool reverse;

		public TrailRecord(Vector2 position, Sprite sprite, bool reverse)
		{
			this.position = position;
			this.position.z = 0;
			this.sprite = sprite;
			this.reverse = reverse;
		}
	}

	private List<TrailRecord> _trails = new List<TrailRecord>();
	private List<SpriteRenderer> _trailSprites = new List<SpriteRenderer>();

	private MovableUnit _unit;
	private bool _trailEnabled;
	public bool trailEnabled {
		get {
			return _trailEnabled;
		}
		set {
			_trailEnabled = value;
		}
	}

	public GameSprite sprite;

	[HideInInspector]
	public SpawnPool pool;

	void Awake()
	{
		_unit = GetComponent<MovableUnit>();
	}

	public void Update() 
	{
		UpdateTrail();
	}

	void UpdateTrail()
	{
		if(_trailEnabled)
		{
			bool shrink = false;

			if(sprite.sprite != null)
			{
				Vector3 position = transform.position;

				if(_trails.Count != 0)
				{
					TrailRecord last = _trails[_trails.Count - 1];
					Vector3 moved = last.position - position;
					moved.z = 0;

					// Records only after a move of more than about 3.16 units (squared distance
					// 10). Otherwise the oldest record is dropped, so the trail shrinks while the
					// unit stands still.
					if(moved.sqrMagnitude > 10)
					{
						// Marked reverse only when the unit flips its sprite and its x direction
						// exceeds 0.5.
						_trails.Add(new TrailRecord(position, sprite.sprite, (_unit.makeSpriteFlip) ? (_unit.gameDirection.x > 0.5f) : false));
					}
					else
					{
						shrink = true;
					}
				}
				else
				{
					_trails.Add(new TrailRecord(position, sprite.sprite, (_unit.makeSpriteFlip) ? (_unit.gameDirection.x > 0.5f) : false));
				}
			}

			if(shrink && _trails.Count > 0)
			{
				_trails.RemoveAt(0);
			}

			while(_trails.Count > MAX_TRAIL_RECORD_COUNT)
			{
				_trails.RemoveAt(0);
			}
		}
		else
		{
			// With trailing off, one record is dropped per frame, so the trail shortens gradually
			// instead of vanishing.
			if(_trails.Count > 0)
			{
				_trails.RemoveAt(0);
			}
		}

		// Ghosts are rebuilt from scratch every frame, so none persist between frames.
		if(_trailSprites.Count != 0)
		{
			for(int i = 0 ; i < _trailSprites.Count; i++)
			{
				SpriteRenderer old = _trailSprites[i];
				pool.Despawn(old.transform, true);
			}

			_trailSprites.Clear();
		}

		if(_trails.Count == 0)
		{
			return;
		}

		Vector3 lastPosition = transform.position;
		lastPosition.z = 0;

		float alpha = 0.3f;

		for(int trailIndex = 0 ; trailIndex < _trails.Count; ++trailIndex)
		{
			// Walks from the newest record to the oldest. Records within about 7.07 units (squared
			// 50) of the last drawn point are skipped to space the ghosts.
			TrailRecord record = _trails[_trails.Count - trailIndex - 1];

			Vector3 dist = lastPosition - record.position;

			if(dist.sqrMagnitude <= 50)
			{
				continue;
			}

			GameObject s = pool.Spawn("TrailSprite").gameObject;
			SpriteRenderer renderer = s.GetComponent<SpriteRenderer>();
			s.SetActive(true);
			Transform t = renderer.transform;
			t.parent = transform;
			_trailSprites.Add(renderer);

			// Uses the trail index as z, so older ghosts are placed at larger z.
			t.position = new Vector3(record.position.x, record.position.y, trailIndex);
			t.localScale = sprite.transform.localScale;
			renderer.sprite = record.sprite;

			if(record.reverse)
			{
				t.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			}

			lastPosition = record.position;
			// Alpha starts at 0.3 and drops 0.01 per drawn ghost (first 0.29, second 0.28), ending
			// the loop once it reaches zero.
			alpha -= 0.01f;

			renderer.material.color = new Color(1,1,1, alpha);

			if(alpha <= 0)
			{
				break;
			}
		}
	}


	void ClearTrail()
	{
		_trails.Clear();
		for(int i = 0 ; i < _trailSprites.Count; ++i)
		{
			SpriteRenderer renderer = _trailSprites[i];
			// Each ghost is detached from this object before going back to the pool, so it is no
			// longer a child while this object is destroyed.
			renderer.transform.SetParent(null);
			pool.Despawn(renderer.transform, true);
		}

		_trailSprites.Clear();
	}

	public void OnDestroy()
	{
		ClearTrail();
	}
}
