/*
 * Fills a purchase button with a price, currency icon, label, optional original price and
 * background sprite, and keeps a callback that OnClick runs. Until Initialize has been called,
 * _action is null and clicks do nothing.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour {

	[SerializeField]
	private Sprite _mineral;
	[SerializeField]
	private Sprite _gas;
	[SerializeField]
	private Sprite _btnRed;
	[SerializeField]
	private Sprite _btnYellow;
	[SerializeField]
	private Sprite _btnBlack;
	[SerializeField]
	private Image _btnBackground;
	[SerializeField]
	private Text _text;
	[SerializeField]
	private Text _price;
	[SerializeField]
	private Text _originPrice;
	[SerializeField]
	private Image _priceType;

	public enum Background { Red, Yellow, Black }

	private Action _action;

	/// <summary>
	/// originPrice defaults to -1, which hides the original-price text. Any other value, including
	/// 0, is shown: Initialize(80, Gas, "Buy", Red, cb, 100) shows 80 with the gas icon and 100 in
	/// the original-price text.
	/// </summary>
	public void Initialize(int price, ResourceItem.PriceType priceType, string buttonText, Background background, Action callback, int originPrice = -1) {
		_price.text = price.ToString();
		// Every price type other than Gas gets the mineral icon, including None.
		_priceType.sprite = priceType == ResourceItem.PriceType.Gas ? _gas : _mineral;
		_text.text = buttonText;

		if (originPrice != -1) {
			Utility.SetActive(_originPrice, true);
			_originPrice.text = originPrice.ToString();
		} else {
			Utility.SetActive(_originPrice, false);
		}

		switch (background) {
		case Background.Red:
			_btnBackground.sprite = _btnRed;
			break;
		case Background.Yellow:
			_btnBackground.sprite = _btnYellow;
			break;
		case Background.Black:
			_btnBackground.sprite = _btnBlack;
			break;
		}

		// Each call replaces the earlier callback. A null callback leaves OnClick doing nothing.
		_action = callback;
	}

	public void OnClick() {
		if (_action != null) _action();
	}
}
