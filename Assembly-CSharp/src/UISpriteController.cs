/*
 * Cycles a UISprite through numbered sprite names on a timer, with each animation a coroutine that
 * Play starts by its method name. Play first stops any running animation and does nothing while
 * the object is inactive. SetWaiting stops playback and lets Update restart the last animation
 * once the object is active again.
 */
using System.Collections;
using UnityEngine;

public class UISpriteController : MonoBehaviour
{
	private UISprite _sprite;
	private Coroutine _coroutine;
	private string _animName;
	private bool _playing;
	private bool _waiting;
	public void Awake()
	{
		_sprite = base.GetComponent<UISprite>();
	}
	public void Play(string animName)
	{
		Stop();
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		_animName = animName;
		// The string form of StartCoroutine finds a method on this component by name, so animName
		// must match a coroutine below, such as "ShopAnim".
		_coroutine = StartCoroutine(animName);
		_playing = true;
	}
	public void Stop()
	{
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
			_coroutine = null;
		}
		_playing = false;
	}
	public void SetWaiting()
	{
		_waiting = true;
		Stop();
	}
	public void Update()
	{
		if (_waiting && gameObject.activeInHierarchy)
		{
			_waiting = false;
			Play(_animName);
		}
	}
	private IEnumerator ShopAnim()
	{
		if (_sprite == null)
		{
			// Fetches the sprite here if Awake has not yet set it.
			Awake();
		}
		while (true)
		{
			_sprite.enabled = true;
			for (int i = 1; i <= 4; i++)
			{
				_sprite.spriteName = string.Format("shopanim_{0}", i);
				yield return new WaitForSeconds(0.1f);
			}
			// Four frames at 0.1 seconds each, then the sprite stays hidden for 2 seconds.
			_sprite.enabled = false;
			yield return new WaitForSeconds(2f);
		}
	}
	private IEnumerator EventModeAnim()
	{
		if (_sprite == null)
		{
			Awake();
		}
		int i = 1;
		while (true)
		{
			if (!gameObject.activeInHierarchy)
			{
				continue;
			}
			_sprite.spriteName = string.Format("event_{0}", i);
			// Flips between frames 1 and 2, since 3 - 1 is 2 and 3 - 2 is 1.
			i = 3 - i;
			yield return new WaitForSeconds(0.5f);
		}
	}
	private IEnumerator HotTimeAnim()
	{
		if (_sprite == null)
		{
			Awake();
		}
		while (true)
		{
			for (int num = 1; num <= 3; num++)
			{
				_sprite.spriteName = string.Format("hottime_icon_{0}", num);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	private IEnumerator HalloweenEntranceAnim()
	{
		if (_sprite == null)
		{
			Awake();
		}
		int num = 1;
		while (true)
		{
			if (!gameObject.activeInHierarchy)
			{
				continue;
			}
			_sprite.spriteName = string.Format("entrance_{0}", num);
			num = 3 - num;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
