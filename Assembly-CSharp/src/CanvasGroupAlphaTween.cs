/*
 * Fades a CanvasGroup's alpha linearly between two values with a coroutine, adding a CanvasGroup
 * if the object has none.
 */
using UnityEngine;
using System.Collections;

public class CanvasGroupAlphaTween : MonoBehaviour {

	Coroutine _coroutine;
	CanvasGroup _target;
	float _from;
	float _to;
	float _duration;
	float PERIOD = 0.05f;

	public void DoAlpha(float from,float to, float duration)
	{
		// Stopping the running fade keeps two coroutines from writing alpha at once.
		if(_coroutine!=null)
		{
			StopCoroutine(_coroutine);
		}
		if(_target==null)
		{
			_target = this.gameObject.GetComponent<CanvasGroup>();
			if(_target==null)
				_target = this.gameObject.AddComponent<CanvasGroup>();
		}
		from = from > 1 ? 1 : from;
		from = from < 0 ? 0 : from;
		to = to > 1 ? 1 : to;
		to = to < 0 ? 0 : to;
		duration = duration < 0 ? 0 : duration;
		_from = from;
		_to = to;
		_duration = duration;
		_coroutine = StartCoroutine (DoAlphaInner ());
	}

	private IEnumerator DoAlphaInner(){
		_target.alpha = _from;
		float v = 0;
		// Alpha follows elapsed time: 0 to 1 over 2 seconds gives 0.25 at 0.5 s; a zero duration
		// skips the loop and jumps to _to.
		while(v < _duration)
		{
			_target.alpha = _from + (_to - _from) *  (v / _duration);
			yield return new WaitForSeconds(0f);
			v += Time.deltaTime;
		}
		_target.alpha = _to;
		_coroutine = null;
		yield return null;
	}
}
