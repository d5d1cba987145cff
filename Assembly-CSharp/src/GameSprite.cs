/*
 * Plays frame-by-frame sprite animations on either an NGUI UI2DSprite or a Unity SpriteRenderer.
 * Frames come from a ResourceSprite's named actions or from an atlas, where each atlas sprite
 * becomes a one-frame action; both paths refill actionMap and select its first key. Setting
 * actionName picks the current action, sizes width and height from its first frame, and flags a
 * redraw. Update advances a timer, derives the frame index from the action's delayTime, and pushes
 * a new sprite only when the frame changes, applying that shot's flip and offset around
 * _originPos. Awake must run first to resolve the renderer and load embededAtlas and
 * initActionName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class GameSprite : UIRect
{
	private Transform _transform;
	public Transform transform { get { if( _transform == null ) _transform = GetComponent<Transform>(); return _transform; } }

	private ResourceSprite _resourceSprite;
	private UIAtlas _atlas;
	private string _actionName;

    private bool _playing;
    private bool _playOnce;
	private float _playingDelta;
	private bool _changed;
	private ResourceSprite.Action _currentAction;
	/// <summary>
	/// The setter refreshes width and height. The actionName setter writes _currentAction through
	/// TryGetValue, so it calls SetSizeToFirstSpriteOfAction itself.
	/// </summary>
	private ResourceSprite.Action currentAction
	{
		get { return _currentAction; }
		set
		{
			_currentAction = value;
			SetSizeToFirstSpriteOfAction();
		}
	}

	private bool _isIdle;
	public bool isIdle{ get{ return _isIdle; } }

	private bool resetFXRGB = false;
	private _2dxFX_ColorRGB _fxRGB;
	public _2dxFX_ColorRGB fxRGB
	{
		get{ if( _fxRGB == null ) _fxRGB = GetComponent<_2dxFX_ColorRGB>(); return _fxRGB; }
	}

	public bool removeOnFinish = false;

	private SpriteRenderer _renderer;

	public UI2DSprite ngui2DSprite;

	public UIAtlas embededAtlas;
	private Dictionary<string, ResourceSprite.Action> actionMap = new Dictionary<string, ResourceSprite.Action>();
	private int _width = -1;
	public int width { get { return _width; } }
	private int _height = -1;
	public int height { get { return _height; } }
	private int _loops = -1;
	public bool playOnce { get { return _playOnce; } set { _playOnce = value; } }
	public string initActionName;

	public Vector2 pivot = new Vector2( 0.5f, 0.5f );

	///////////////////

	private int _renderQueue = -1;
    

	private Vector3 _originPos = Vector3.zero;

	public Rect bounds { get { return new Rect( 0.0f, 0.0f, width, height ); } }
	public Color color
	{
		get{ if( _renderer == null ) return ngui2DSprite.color; else return _renderer.color; }
		set
		{
			if( _renderer == null )
			{
				ngui2DSprite.color = value;
				return;
			}

			_renderer.color = value;
		}
	}
	public Sprite sprite
	{
		get{ return _renderer.sprite; }
	}

	public int renderQueue
	{
		get { return _renderQueue; }
		set
		{
			_renderQueue = value;
			if( _renderer != null )
				_renderer.material.renderQueue = _renderQueue;
		}
	}
	public SpriteRenderer spriteRenderer{ get{ CheckSpriteRenderer(); return _renderer; } }

	public ResourceSprite resourceSprite
	{
		get { return _resourceSprite; }
		set
		{
			if( _resourceSprite == value )
				return;

			// Clearing _actionName keeps the actionName setter from skipping when the new source
			// has a key equal to the old name.
			_atlas = null;
			_actionName = null;
			currentAction = null;
			actionMap.Clear();
			if( value != null )
			{
				foreach( KeyValuePair<string, ResourceSprite.Action> p in value.actions )
				{
					actionMap[p.Key] = p.Value;
				}
			}

			_resourceSprite = value;
			if( actionMap.Count > 0 )
				actionName = actionMap.Keys.First();
		}
	}
	public UIAtlas atlas
	{
		set
		{
			if( _atlas == value )
				return;

			_atlas = value;
			_resourceSprite = null;
			_actionName = null;

			currentAction = null;

			actionMap.Clear();
			if( value != null )
			{
				for( int i = 0; i < value.spriteList.Count; ++i )
				{
					UISpriteData data = value.spriteList[i];
					ResourceSprite.Action action = new ResourceSprite.Action();
					actionMap[data.name] = action;

					// Atlas y is measured from the top, but Sprite.Create measures from the
					// bottom: texture height 512, y 10, height 32 gives a rect y of 470. At 1
					// pixel per unit, bounds equal pixel size. The sprite is cached on the atlas
					// data and reused later.
					Sprite sprite = ( data.cachedSprite != null ) ? data.cachedSprite : Sprite.Create( value.texture as Texture2D, new Rect( data.x, value.texture.height - data.y - data.height, data.width, data.height ), pivot, 1.0f, 0, SpriteMeshType.FullRect );
					data.cachedSprite = sprite;

					// Each atlas entry becomes a single shot with no flip or offset.
					action.shots.Add( new ResourceSprite.Shot( new Rect( data.x, data.y, data.width, data.height ), sprite, 0.1f, false, false, 0.0f, 0.0f ) );
				}
			}
			if( actionMap.Count > 0 )
				actionName = actionMap.Keys.First();
		}
	}
	public string actionName
	{
		get { return _actionName; }
		set
		{
			if( _actionName == value )
				return;

			_actionName = value;

			if( value != null )
			{
				// An unknown name leaves _currentAction null, so width and height become 0.
				actionMap.TryGetValue( value, out _currentAction );
				_isIdle = _actionName.StartsWith( "IDLE_" );
				SetSizeToFirstSpriteOfAction ();
			}
			else
			{
				currentAction = null;
			}
			// Resetting the timer makes a new action start at frame 0, and the flag makes Update
			// redraw.
			MarkAsChanged();
		}
	}

	public bool playing { get { return _playing; } }
	public Material clipMaterial { get { return spriteRenderer.material; } }
	public bool IsPlaying() { return _playing; }
	// Holds the current frame; Play goes on from it.
	public void Pause() { _playing = false; }

	public void MakePixelPerfect ()
	{
	}

	private void MarkAsChanged ()
	{
		_playingDelta = 0.0f;
		_changed = true;
	}

	/// <summary>
	/// Sizes are truncated from the sprite bounds in world units. A null action or an action with
	/// no shots gives 0.
	/// </summary>
	private void SetSizeToFirstSpriteOfAction ()
	{
		if( _currentAction != null )
		{
			if( _currentAction.shots.Count > 0 )
			{
				Bounds bounds = _currentAction.shots[0].sprite.bounds;
				Vector3 size = bounds.size;
				_width = (int)size.x;
				_height = (int)size.y;
			}
			else
			{
				_width = 0;
				_height = 0;
			}
		}
		else
		{
			_width = 0;
			_height = 0;
		}
	}

	/// <summary>
	/// Only a positive loops value is counted down; the default -1 repeats forever. The timer is
	/// not reset, so Play resumes from the held frame.
	/// </summary>
	public void Play (int loops = -1)
	{
		_loops = loops;
		_playing = true;
	}

	public void Stop ()
	{
		// A stopped sprite does nothing here, including not destroying itself.
		if( _playing == false )
			return;

        _playingDelta = 0.0f;
        _playOnce = false;

		MarkAsChanged();

		if( removeOnFinish == true )
			Destroy( gameObject );

		_playing = false;
	}

	public void Awake()
	{
		_transform = _transform ?? GetComponent<Transform>();

		// Keeps a nonzero origin given through SetOriginPosition before Awake.
		_originPos = ( _originPos == Vector3.zero ) ? transform.localPosition : _originPos;

		CheckSpriteRenderer ();

		// The atlas selects its first key, then initActionName overrides it. A null initActionName
		// clears the action.
		atlas = embededAtlas;

		actionName = initActionName;
	}

	private void CheckSpriteRenderer ()
	{
		// A UI2DSprite takes precedence. A SpriteRenderer is found or added only when there is
		// none.
		ngui2DSprite = ngui2DSprite ?? GetComponent<UI2DSprite> ();
		if( ngui2DSprite == null )
		{
			SpriteRenderer tempSpriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
			if( tempSpriteRenderer != null )
				_renderer = tempSpriteRenderer;
			else
				_renderer = gameObject.AddComponent<SpriteRenderer>();
		}
		if( _renderQueue != -1 )
			_renderer.material.renderQueue = _renderQueue;
	}

    public void Update()
    {
		int index = 0;

		// A reserved FX reset starts the coroutine, then redraws shot 0 without advancing the
		// timer.
		if( resetFXRGB == true )
		{
			ResetFXRGB();
			resetFXRGB = false;
			if( currentAction == null || currentAction.shots.Count == 0 )
				return;
		}
		else
		{
			if( playing == true && currentAction != null && currentAction.shots.Count > 1 )
			{
				// With delayTime 0.1 and 4 shots, a delta of 0.35 gives frame 3. Adding 0.07 gives
				// 0.42, which wraps to 0 and triggers a redraw.
				int prevIndex = (int)( _playingDelta / currentAction.delayTime ) % currentAction.shots.Count;
				_playingDelta += Time.deltaTime;
				int nextIndex = (int)( _playingDelta / currentAction.delayTime ) % currentAction.shots.Count;

				if( prevIndex != nextIndex )
					_changed = true;
			}

			if ( _changed == false )
				return;

			_changed = false;

			// An empty action clears whichever renderer is present.
			if( currentAction == null || currentAction.shots.Count == 0 )
			{
				if( _renderer != null )
					_renderer.sprite = null;
				else if( ngui2DSprite != null )
					ngui2DSprite.sprite2D = null;
				return;
			}

			if( playing == true )
			{
				index = (int)( _playingDelta / currentAction.delayTime ) % currentAction.shots.Count;

				// The count drops once on each arrival at the last frame, since a redraw happens
				// only when the index changes. Play(1) stops on the first arrival. Stop resets the
				// timer, so the next Update shows frame 0.
				if( currentAction.shots.Count != 1 && _loops > 0 && index == currentAction.shots.Count - 1 )
				{
					if( --_loops == 0 )
					{
						Stop();
					}
				}
			}
		}

		ResourceSprite.Shot shotInfo = currentAction.shots[index];

		Sprite sprite = shotInfo.sprite;
		if( _renderer != null )
		{
			_renderer.sprite = sprite;
		}
		else if( ngui2DSprite != null )
		{
			ngui2DSprite.sprite2D = sprite;
			ngui2DSprite.width = (int)( sprite.textureRect.size.x );
			ngui2DSprite.height = (int)( sprite.textureRect.size.y );
		}

		// A flip multiplies the existing scale rather than setting it, so the sign changes with
		// each redraw of a flipped shot.
		_transform.localScale = new Vector2( ( _transform.localScale.x * ( shotInfo.xFlip ? -1 : 1 ) ), ( _transform.localScale.y * ( shotInfo.yFlip ? -1 : 1 ) ) );
		// The offset is applied from the stored origin, so it does not accumulate.
		_transform.localPosition = _originPos + new Vector3( shotInfo.xOffset, shotInfo.yOffset );
	}

	///////////////////

	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	/// <summary>
	/// Alpha is only the renderer color's own alpha.
	/// </summary>
	public override float CalculateFinalAlpha (int frameID) { return color.a; }

	public override Vector3[] localCorners
	{
		get
		{
			return null;
		}
	}
	public override Vector3[] worldCorners
	{
		get
		{
			return null;
		}
	}

	///////////////////

	protected override void OnAnchor()
	{
	}
	
	protected override void OnStart()
	{
	}

	///////////////////

	private bool _isFixedScale;
	private Vector2 _fixedScale;

	/// <summary>
	/// SetFixedScale writes the given scale straight to the transform.
	/// </summary>
	public void SetFixedScale( bool set, Vector2 scale = new Vector2() )
	{
		_isFixedScale = set;
		_fixedScale = scale;
		transform.localScale = scale;
	}

	public bool HasAction( string actionName )
	{
		if( actionName == null )
			return false;

		return actionMap.ContainsKey( actionName );
	}

	public ResourceSprite.Shadow GetShadow()
	{
		return ( currentAction == null ) ? null : currentAction.shadow;
	}

    public void SetOriginPosition( Vector3 pos )
    {
        _originPos = pos;
    }

	/// <summary>
	/// The reset is deferred to the next Update.
	/// </summary>
	public void ReserveResetFXRGB()
	{
		resetFXRGB = true;
	}

	private void ResetFXRGB()
	{
		StartCoroutine( ResetFXRGBInner() );
	}
	/// <summary>
	/// The coroutine enables RGB at the end of one frame and disables it at the end of the next. It
	/// reads _fxRGB directly, so it acts only if the fxRGB getter was used earlier.
	/// </summary>
	private IEnumerator ResetFXRGBInner()
	{
		yield return new WaitForEndOfFrame();
		if( _fxRGB != null )
			_fxRGB.SetRGB( true, 0.0f, 0.0f, 0.0f );
		yield return new WaitForEndOfFrame();
		if( _fxRGB != null )
			_fxRGB.SetRGB( false, 0.0f, 0.0f, 0.0f );
	}
}
