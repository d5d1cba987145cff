/*
 * Shows a slider-based progress bar whose direction and pin icon depend on a numeric type. Set
 * activates it and initialises sprites and range, then UpdateProgress maps a time value into the
 * start..finish range. SetTimer can later replace that range with 0..time.
 */
using UnityEngine;

public class Panel_Progress : MonoBehaviour
{
	public class Type
	{
		public const int ZZ_EP3_STAGE1 = 0;

		public const int HEROES_EP2_STAGE1 = 1;
	}

	private const string ZZ_EP3_STAGE1_ICON = "run_prb_pin_ch";

	private const string HEROES_EP2_STAGE1_ICON = "run_prb_pin_bike";

	[SerializeField]
	private UISlider _slider;

	[SerializeField]
	private GameObject _marker;

	[SerializeField]
	private UISprite _icon;

	/// <summary>
	/// Range defaults to 0..1, so calling Set without a range treats the input as a fraction
	/// already.
	/// </summary>
	private float start;

	private float finish = 1f;

	private int type;

	public void Set(bool show, int type)
	{
		base.gameObject.SetActive(show);
		this.type = type;
		if (show)
		{
			Init();
		}
	}

	public void SetTimer(float time)
	{
		// Non-positive times are ignored and the previous range stays.
		if (time > 0f)
		{
			start = 0f;
			finish = time;
		}
	}

	public void Set(bool show, float start, float finish, int type)
	{
		base.gameObject.SetActive(show);
		this.start = start;
		this.finish = finish;
		this.type = type;
		if (show)
		{
			Init();
		}
	}

	public void UpdateProgress(float now)
	{
		if (Utility.IsActive(base.gameObject))
		{
			// With start 0 and finish 60 at now = 15, type 0 fills to 0.25 while type 1 shows the
			// remaining 0.75; other types leave the value unchanged.
			if (type == 0)
			{
				_slider.value = (now - start) / (finish - start);
			}
			else if (type == 1)
			{
				_slider.value = (finish - now) / (finish - start);
			}
			_slider.thumb.hasChanged = true;
		}
	}

	private void Init()
	{
		CommonInit();
		// Types other than 0 and 1 keep whatever icon sprite was set before.
		if (type == 0)
		{
			_icon.spriteName = "run_prb_pin_ch";
		}
		else if (type == 1)
		{
			_icon.spriteName = "run_prb_pin_bike";
		}
	}

	private void CommonInit()
	{
		UISprite background = this._slider.backgroundWidget.GetComponent<UISprite>();
		UISprite foreground = this._slider.foregroundWidget.GetComponent<UISprite>();
		background.spriteName = "menu_prb_bg";
		foreground.spriteName = "menu_prb_load";
		_slider.value = 0f;
	}
}
