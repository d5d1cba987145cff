/*
 * Drives a loading screen's progress bar, percent label and status line. SetPercent moves the
 * slider and writes a whole-number percent. SetStatusText stores the base text and can start a
 * coroutine that appends one to three dots each second until the slider reaches 1. DoAutoFade
 * pulses the fill's alpha between 0.8 and 1 without end, by restarting itself when each tween
 * finishes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Loading : MonoBehaviour
{

	[SerializeField]
	private Text _percentage;

	[SerializeField]
	private Text _statusText;

	[SerializeField]
	private Slider _progressSlider;

	private Image _progressbarImage;

	private string _curText = string.Empty;

	private int _dotCount;

	private Coroutine _autoDotCoroutine;

	private void Awake()
	{
		if (this._progressSlider != null)
		{
			this._progressbarImage = this._progressSlider.fillRect.GetComponent<Image>();
		}
	}

	public void SetPercent(float percent)
	{
		if (this._progressSlider != null)
		{
			this._progressSlider.value = percent;
		}
		if (this._percentage == null)
		{
			return;
		}
		// Truncates rather than rounds, so 0.999 shows as 99 %.
		this._percentage.text = string.Format("{0} %", (int)(percent * 100f));
	}

	public void SetStatusText(string text, bool doAutoDot = false)
	{
		if (this._statusText == null)
		{
			return;
		}
		// Kept separately so the dot coroutine can rebuild the line from the undotted text each
		// tick.
		this._curText = ((text == null) ? string.Empty : text);
		this._statusText.text = this._curText;
		this.SetAutoTextDot(doAutoDot);
	}

	public void DoAutoFade()
	{
		if (this._progressbarImage == null)
		{
			return;
		}
		this._progressbarImage.DOFade(0.8f, 0.5f).OnComplete(delegate
		{
			this._progressbarImage.DOFade(1f, 0.5f).OnComplete(new TweenCallback(this.DoAutoFade));
		});
	}

	public void SetAutoTextDot(bool set)
	{
		// Stops any running dot loop first, so two loops never write the status text at once.
		if (this._autoDotCoroutine != null)
		{
			base.StopCoroutine(this._autoDotCoroutine);
			this._autoDotCoroutine = null;
		}
		if (!set)
		{
			return;
		}
		this._autoDotCoroutine = base.StartCoroutine(this.AutoTextDot());
	}

	private IEnumerator AutoTextDot()
	{
		string dotText = string.Empty;
		this._dotCount = 1;
		while (this._progressSlider.value != 1f)
		{
			dotText = string.Empty;
			for (int i = 0; i < this._dotCount; i++)
			{
				dotText += ".";
			}
			this._statusText.text = this._curText + " " + dotText;
			yield return new WaitForSeconds(1f);
			this._dotCount++;
			if (this._dotCount > 3)
			{
				this._dotCount = 1;
			}
		}
		yield break;
	}
}
