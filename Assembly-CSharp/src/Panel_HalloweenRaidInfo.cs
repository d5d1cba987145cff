/*
 * Shows a raid boss's remaining HP, a progress bar and a countdown to a fixed deadline, or a clear
 * or failure image in their place. Init picks the view from the HP and sets the deadline.
 * LateUpdate recomputes the countdown every frame from that deadline.
 */
using System;
using UnityEngine;

public class Panel_HalloweenRaidInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _leftHP;

	[SerializeField]
	private UILabel _leftTime;

	[SerializeField]
	private UIProgressBar _progressBar;

	[SerializeField]
	private UISprite _resultSprite;

	private DateTime dateTime;

	public void Init(int hp, int maxHP)
	{
		// HP of zero or less switches straight to the clear view.
		if (hp > 0)
		{
			Utility.SetActive(_leftTime, value: true);
			Utility.SetActive(_leftHP, value: true);
			Utility.SetActive(_progressBar, value: true);
			Utility.SetActive(_resultSprite, value: false);
		}
		else
		{
			SetClear();
		}
		dateTime = new DateTime(2017, 10, 31, 23, 59, 59);
		_leftHP.text = hp.ToMoneyNum();
		// The fill is the fraction of HP left; for example, 250 of 1000 gives 0.25. Both values
		// are cast to float so the division is not truncated to 0.
		_progressBar.value = (float)hp / (float)maxHP;
	}

	public void SetClear()
	{
		Utility.SetActive(_leftTime, value: false);
		Utility.SetActive(_leftHP, value: false);
		Utility.SetActive(_progressBar, value: false);
		Utility.SetActive(_resultSprite, value: true);
		_resultSprite.spriteName = "ui_hw_common_txt_clear";
		_resultSprite.MakePixelPerfect();
	}

	public void SetFailure()
	{
		Utility.SetActive(_leftTime, value: false);
		Utility.SetActive(_leftHP, value: false);
		Utility.SetActive(_progressBar, value: false);
		Utility.SetActive(_resultSprite, value: true);
		_resultSprite.spriteName = "ui_hw_common_txt_falied";
		_resultSprite.MakePixelPerfect();
	}

	private void LateUpdate()
	{
		// Before the deadline the text shows days, then hours, minutes and seconds, each as two
		// digits. After the deadline it shows "0".
		if (dateTime > DateTime.Now)
		{
			TimeSpan timeSpan = dateTime - DateTime.Now;
			_leftTime.text = $"D {timeSpan.Days:00}  {timeSpan.Hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
		}
		else
		{
			_leftTime.text = "0";
		}
	}
}
