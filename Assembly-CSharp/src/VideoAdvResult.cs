/*
 * Plays a reward-box sequence on a UI panel for a post, and the post's type picks one of three box
 * presentations before the post's minerals, gas and item are shown. Show clears the panel, stores
 * the post, loads the gift textures and starts CollectGift. CollectGift pops the gift icons in,
 * flies them to the box and then sets _readyToGiveGift. OnClickBox uses that flag once to start
 * CheckGift, which opens the box, fills the reward label and finally sets _isEnded and shows the
 * close button. OnClickClose acts only after _isEnded, and Clear resets both flags and all tweens
 * so the panel can be shown again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using lesiam;
using UnityEngine;
using DG.Tweening;

public class VideoAdvResult: MonoBehaviour
{
	/// <summary>
	/// Values are bit positions (1, 2, 8). Show casts post.type straight to this enum, so a value
	/// outside these three leaves GetGiftCount at 0 and GetBoxSpriteName at null.
	/// </summary>
	public enum Type
	{
		VIDEO_ADV = 1,
		MINI_AWESOMEPACK = 1 << 1,
		WING_BOX = 1 << 3
	}
	/// <summary>
	/// Texture paths are built as prefix + index + postfix with a 1-based index, so gift 0 loads
	/// gift_item_01.png and gift 7 loads gift_item_08.png.
	/// </summary>
	const string GIFT_TEXTURE_PREFIX  = "Data/Sprites/VideoAdvGift/gift_item_0";
	const string GIFT_TEXTURE_POSTFIX = ".png";
	const string MINI_AWSOMEPACK_PREFIX ="Data/Sprites/VideoAdvGift/mini_awesomepack_0";

	[SerializeField] UISprite       _boxSprite      = null;
	[SerializeField] UISprite       _boxCoverSprite = null;
	[SerializeField] TweenScale     _boxScale       = null;
	[SerializeField] TweenPosition  _boxPosition    = null;
	[SerializeField] TweenPosition  _boxCoverPosition = null;
	[SerializeField] TweenScale     _light   = null;
	[SerializeField] Rotation360    _lightRotation = null;
	[SerializeField] TweenScale     _gradation = null;
	[SerializeField] GameSprite     _gift = null;

	[SerializeField] UISprite _mineral      = null;
	[SerializeField] UISprite _gas          = null;
	[SerializeField] UILabel  _giftName     = null;
	/// <summary>
	/// _gifts, _giftTweenAlphas, _giftTweenScales and _giftTweenPositions are parallel arrays
	/// indexed together. Clear walks _gifts.Length and CollectGift moves indices 0 to 7, so each
	/// array needs at least eight entries.
	/// </summary>
	[SerializeField] UITexture[] _gifts     = null;

	[SerializeField] TweenAlpha[] _giftTweenAlphas = null;
	[SerializeField] TweenScale[] _giftTweenScales = null;
	[SerializeField] TweenPosition[] _giftTweenPositions = null;


	[SerializeField] GameObject _closeBtn = null;

    /// <summary>
    /// Resting box position for VIDEO_ADV and WING_BOX, and the flight target of the gift icons for
    /// VIDEO_ADV. _originBoxPosFor1 plays the same role for MINI_AWESOMEPACK, 120 units lower.
    /// </summary>
    readonly Vector3 _originBoxPosFor0 = new Vector3( 0, 70, 0 );
    readonly Vector3 _originBoxPosFor1 = new Vector3( 0, -50, 0 );

	lesiam.TPost _post = null;
    Type _type;

	/// <summary>
	/// _readyToGiveGift gates OnClickBox and _isEnded gates OnClickClose. Each is set only at the
	/// end of its coroutine and is cleared by Clear.
	/// </summary>
	bool _readyToGiveGift;
	bool _isEnded;

	/// <summary>
	/// VIDEO_ADV shows eight gift icons and the other two types show one. This count bounds the
	/// pop-in loops and the texture loading.
	/// </summary>
	int GetGiftCount()
	{
		switch( _type ) {
		case Type.VIDEO_ADV:   return 8;
		case Type.MINI_AWESOMEPACK:
		case Type.WING_BOX:   return 1;
		}

		return 0;
	}

	string GetBoxSpriteName( Type type )
	{
		if( type == Type.WING_BOX ) return "wing_box";
		if( type == Type.MINI_AWESOMEPACK ) return "mini_awesomepack";
		if( type == Type.VIDEO_ADV ) return "video_box";
		return null;
	}

	/// <summary>
	/// Clear must run before the new post is stored, because Clear sets _post to null.
	/// </summary>
	public void Show( lesiam.TPost post )
	{
		Clear();

		_post = post;

		_type = ( VideoAdvResult.Type )post.type;

		GetGiftTextures();

		gameObject.SetActive( true );
		StartCoroutine(CollectGift());
	}

	IEnumerator CollectGift()
	{
		// Shows the wrapped box frame for the type; for example, VIDEO_ADV gives
		// Data/Sprites/VideoAdvGift/video_box_wrapped_fighthit_0001.png. MakePixelPerfect then
		// resizes the sprite to that frame.
		_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_wrapped_fighthit_0001.png", GetBoxSpriteName(_type));
		_boxSprite.MakePixelPerfect();

		// Setting both from and to of _boxPosition to the same point keeps the box at that point
		// if this tween is played.
		if( _type == Type.VIDEO_ADV || _type == Type.WING_BOX ) {
			_boxSprite.transform.localPosition = _originBoxPosFor0;
			_boxPosition.from = _originBoxPosFor0;
			_boxPosition.to = _originBoxPosFor0;
		}
		else if( _type == Type.MINI_AWESOMEPACK ) {
			_boxSprite.transform.localPosition = _originBoxPosFor1;
			_boxPosition.from = _originBoxPosFor1;
			_boxPosition.to = _originBoxPosFor1;
		}

		yield return new WaitForSeconds( 0.6f );

		// Each shown icon fades from 0 to 1 while scaling to 1.2 over 0.15 s. After that same 0.15
		// s, the next loop scales the icons back to 1, giving a short pop.
		for( int i = 0; i < GetGiftCount(); ++i ) {
			Utility.SetActive( _gifts[i], true );

			TweenAlpha ta = _giftTweenAlphas[i];
			TweenScale ts = _giftTweenScales[i];

			ts.from = Vector3.one;
			ts.to   = new Vector3( 1.2f, 1.2f );
			ts.duration = 0.15f;

			ta.ResetToBeginning();
			ta.from = 0;
			ta.to   = 1;
			ta.duration = 0.15f;

			ts.ResetToBeginning();
			ta.PlayForward();
			ts.PlayForward();
		}

		yield return new WaitForSeconds( 0.15f );

		for( int i = 0; i < GetGiftCount(); ++i ) {
			TweenScale ts = _giftTweenScales[i];

			ts.ResetToBeginning();
			ts.from = new Vector3( 1.2f, 1.2f );
			ts.to   = Vector3.one;
			ts.duration = 0.15f;
			ts.PlayForward();
		}

		yield return new WaitForSeconds( 1f );

		// Icons fly into the box in a fixed stagger: 3, then 6 and 0, then 2, then 5 and 1, then
		// 4, then 7. Steps are 0.1 s apart with a final 0.05 s, so the last icon starts 0.45 s
		// after the first, and indices 0 to 7 are all moved whatever the gift count.
		MoveGiftToBox( 3 );
		yield return new WaitForSeconds( 0.1f );

		MoveGiftToBox( 6 );
		MoveGiftToBox( 0 );
		yield return new WaitForSeconds( 0.1f );

		MoveGiftToBox( 2 );
		yield return new WaitForSeconds( 0.1f );

		MoveGiftToBox( 5 );
		MoveGiftToBox( 1 );
		yield return new WaitForSeconds( 0.1f );

		MoveGiftToBox( 4 );
		yield return new WaitForSeconds( 0.05f );

		MoveGiftToBox( 7 );

		// Set only after every move has started, so a box click during the animation is ignored.
		_readyToGiveGift = true;
	}

	/// <summary>
	/// Started once per Show by OnClickBox. Its branches open the box differently by type, then
	/// share the light, label and close-button steps.
	/// </summary>
	IEnumerator CheckGift()
	{
		AudioController.Play( "VideoAdvReward" );

		if( _type == Type.VIDEO_ADV || _type == Type.WING_BOX )
		{
			yield return new WaitForSeconds( 0.6f );

			_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_opening_0002.png", GetBoxSpriteName( _type ) );
			yield return new WaitForSeconds( 0.2f );

			_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_open_bottom_0001.png", GetBoxSpriteName( _type ) );
			_boxCoverSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_cover.png", GetBoxSpriteName( _type ) );

			// The lid slides from y 70 to y 500 in 0.2 s, matching the wait below, and is hidden
			// once it is off the box, leaving the open-bottom frame.
			Utility.SetActive(_boxCoverPosition, true);
			_boxCoverPosition.from = new Vector3(0, 70);
			_boxCoverPosition.to = new Vector3(0, 500);
			_boxCoverPosition.duration = 0.2f;
			_boxCoverPosition.ResetToBeginning();
			_boxCoverPosition.PlayForward();

			yield return new WaitForSeconds( 0.2f );

			Utility.SetActive(_boxCoverPosition, false);
			_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_open_bottom_0002.png", GetBoxSpriteName( _type ) );
		}
		else if( _type == Type.MINI_AWESOMEPACK )
		{
			// Shake: the box swings between -7 and 14 degrees for 0.08 s each, six swings in all,
			// then settles at 0, taking about 0.56 s.
			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -7));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 14));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -7));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 14));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -7));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 14));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			yield return new WaitForSeconds( 0.08f );

			_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_fighthit_0003.png", GetBoxSpriteName( _type ) );
			_boxSprite.MakePixelPerfect();

			// Drop and squash: the box holds 1.1 scale for 0.12 s while falling from y 150 to y 0
			// over 0.18 s. It then squashes to (1, 0.9) and springs back to 1, each step taking
			// 0.09 s.
			_boxScale.from = new Vector3(1.1f, 1.1f);
			_boxScale.to = new Vector3(1.1f, 1.1f);
			_boxScale.duration = 0.12f;
			_boxScale.ResetToBeginning();

			_boxPosition.from = new Vector3(0, 150);
			_boxPosition.to = new Vector3(0, 0);
			_boxPosition.duration = 0.18f;
			_boxPosition.ResetToBeginning();

			_boxScale.PlayForward();
			_boxPosition.PlayForward();

			yield return new WaitForSeconds(0.12f);

			_boxScale.from = new Vector3(1.1f, 1.1f);
			_boxScale.to = new Vector3(1f, 0.9f);
			_boxScale.duration = 0.09f;
			_boxScale.ResetToBeginning();
			_boxScale.PlayForward();

			yield return new WaitForSeconds(0.09f);

			_boxScale.from = new Vector3(1f, 0.9f);
			_boxScale.to = new Vector3(1f, 1f);
			_boxScale.duration = 0.09f;
			_boxScale.ResetToBeginning();
			_boxScale.PlayForward();

			yield return new WaitForSeconds(0.15f);

			_boxSprite.spriteName = string.Format("Data/Sprites/VideoAdvGift/{0}_open_top_0004.png", GetBoxSpriteName( _type ) );
			_boxSprite.MakePixelPerfect();
		}

		Utility.SetActive(_gradation, true);
		// The gradation grows only vertically, from zero height to full, in 0.2 s, alongside the
		// light growing from zero.
		_gradation.from = new Vector3(1f, 0f);
		_gradation.to = Vector3.one;
		_gradation.duration = 0.2f;
		_gradation.ResetToBeginning();
		_gradation.PlayForward();

		_light.ResetToBeginning();
		_light.from = Vector3.zero;
		_light.to = Vector3.one;
		_light.duration = 0.2f;
		_light.PlayForward();

		Utility.SetActive(_light, true);

		yield return new WaitForSeconds(0.2f);

		_lightRotation.duration = 2.5f;
		_lightRotation.ResetToBeginning();
		_lightRotation.PlayForward();

		// One builder collects all parts, and _giftName.text is reassigned with the whole builder
		// after each part, so the label ends with every section present. For example, gold 100
		// alone gives "x100 ", then a newline and the localized Mineral text.
		StringBuilder sb = new StringBuilder();
		if (_post != null)
		{
			if( _post.gold > 0 ) {
				Utility.SetActive(_mineral, true);
				sb.Append( "x" );
				sb.Append( _post.gold );
				sb.Append( " " );
				sb.Append( "\n" );
				sb.Append( LocalizerUtility.Localized( "Mineral" ) );
				_giftName.text = sb.ToString();
			}

			if( _post.cash > 0 ) {
				Utility.SetActive(_gas, true);
				sb.Append( "x" );
				sb.Append( _post.cash );
				sb.Append( " " );
				sb.Append( "\n" );
				sb.Append( LocalizerUtility.Localized( "Gas" ) );
				_giftName.text = sb.ToString();
			}

			// Item-type boxes look the id up as an item and MINI_AWESOMEPACK looks it up as a
			// unit. A null result skips the sprite and the item text, but the label is still
			// shown.
			ResourceBase unit = null;
			if( _type == Type.VIDEO_ADV || _type == Type.WING_BOX ) {
				unit = ResourceManager.Get().getItemByID(_post.itemID);
			}
			else if( _type == Type.MINI_AWESOMEPACK ) {
				unit = ResourceManager.Get().getUnitByID(_post.itemID);
			}

			if( unit != null ) {
				if( unit is ResourceItem ) {
					_gift.resourceSprite = (unit as ResourceItem).sprite;
				}
				else if( unit is ResourceUnit ) {
					_gift.resourceSprite = (unit as ResourceUnit).sprite;
					// Unit sprites are given a fixed 1.5 scale, while item sprites keep their own
					// scale.
					_gift.SetFixedScale( true, new Vector2( 1.5f, 1.5f ) );
				}

				sb.Append( unit.name );
				sb.Append( "\n" );
				sb.Append( "x" );
				sb.Append( _post.itemCount );
				sb.Append( " " );
				sb.Append( LocalizerUtility.Localized( "Piece" ) );
				_giftName.text = sb.ToString();

				Utility.SetActive(_gift, true);
				_gift.actionName = "idle_01";
				_gift.Play( -1 );
			}
		}

		Utility.SetActive(_giftName, true);

		yield return new WaitForSeconds(1.5f);

		// The 1.5 s wait keeps the close button hidden while the reward is first on screen.
		_isEnded = true;
		_closeBtn.SetActive(true);
	}
	
	/// <summary>
	/// Hides every reward element, rewinds the box and gift tweens and clears both flags, so a
	/// later Show starts from the same state. Close calls this too.
	/// </summary>
	void Clear()
	{
		_post = null;

		Utility.SetActive(_mineral, false);
		Utility.SetActive(_gas, false);
		Utility.SetActive(_gift, false);
        Utility.SetActive(_giftName,  false);

		Utility.SetActive(_light, false);
		Utility.SetActive(_gradation, false);


        _boxPosition.ResetToBeginning();
        _boxScale.ResetToBeginning();



        for ( int i = 0; i < _gifts.Length; ++i )
		{
			Utility.SetActive(_gifts[i], false);
			TweenAlpha ta = _giftTweenAlphas[i];
			ta.ResetToBeginning();

			TweenScale ts = _giftTweenScales[i];
			ts.ResetToBeginning();

			TweenPosition tp = _giftTweenPositions[i];
			tp.ResetToBeginning();
		}

		_readyToGiveGift = false;
		_isEnded = false;

		_closeBtn.SetActive( false );
	}

	/// <summary>
	/// Only VIDEO_ADV and MINI_AWESOMEPACK load textures here. Loading is bounded by GetGiftCount,
	/// so MINI_AWESOMEPACK fills only _gifts[0] and WING_BOX loads none.
	/// </summary>
	void GetGiftTextures()
	{
		for ( int i = 0; i < GetGiftCount(); ++i )
		{
			if ( _type == Type.VIDEO_ADV ) {
				_gifts[i].mainTexture = (Utility.LoadResource( string.Format( GIFT_TEXTURE_PREFIX + "{0}" + GIFT_TEXTURE_POSTFIX, (i + 1) ), typeof( Texture2D ), true ) as Texture2D);
				_gifts[i].MakePixelPerfect();
			}
			else if ( _type == Type.MINI_AWESOMEPACK ) {
				// 미니어썸팩은 이미지가 다르다.
				_gifts[i].mainTexture = (Utility.LoadResource( string.Format( MINI_AWSOMEPACK_PREFIX + "{0}" + GIFT_TEXTURE_POSTFIX, (i + 1) ), typeof( Texture2D ), true ) as Texture2D);
				_gifts[i].MakePixelPerfect();
			}
		}
	}

	void Close()
	{
		Clear();
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// Fades one icon from 1 to 0 while tweening it toward the box over 0.5 s. The position tween's
	/// from is left as configured; only its to changes by type.
	/// </summary>
	void MoveGiftToBox(int index)
	{
		TweenPosition tp = _giftTweenPositions[index];
		tp.enabled = true;

		TweenAlpha ta = _giftTweenAlphas[index];

		if (_type == Type.VIDEO_ADV)
		{
			tp.to = _originBoxPosFor0;
		}
		else if (_type == Type.MINI_AWESOMEPACK)
		{
			tp.to = _originBoxPosFor1;
		}

        ta.from = 1;
		ta.to = 0;
		ta.duration = 0.5f;
		ta.ResetToBeginning();

		tp.ResetToBeginning();
		tp.duration = 0.5f;

		ta.PlayForward();
		tp.PlayForward();
	}
		
	/// <summary>
	/// Bound to the box click. The flag is cleared before CheckGift starts, so repeated clicks
	/// cannot start a second opening.
	/// </summary>
	public void OnClickBox()
	{
		// 처음 열었다.
		if ( _readyToGiveGift )
		{
			_readyToGiveGift = false;
			StartCoroutine( CheckGift() );
		}
	}

	/// <summary>
	/// Ignored until CheckGift has finished; Close then clears the panel and deactivates it.
	/// </summary>
	public void OnClickClose()
	{
		if ( _isEnded )
		{
			Close();
		}
	}
}
