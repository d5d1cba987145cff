/*
 * A list cell for one language: it shows the language's name, reports clicks to its owning panel
 * and swaps its look when selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_Language : CachedRectTransform {
	[SerializeField]
	private Image background;
	[SerializeField]
	private Text text;

	private Panel_LanguageSelect _panel;
	private Global.Language _language;
	public Global.Language language { get { return _language; } }

	[SerializeField]
	private Sprite normalTexture;
	[SerializeField]
	private Sprite pressedTexture;

	public void Init(Panel_LanguageSelect panel, Global.Language language) {
		_language = language;
		text.text = Global.GlobalUtility.GetLanguageName(_language);
		_panel = panel;
		Utility.SetActive(this, true);
	}

	public void OnClick() {
		_panel.CellClicked(_language);
	}

	/// <summary>
	/// The panel calls this on every cell after each selection, so exactly the matching cell shows
	/// the pressed sprite and yellow text.
	/// </summary>
	public void UpdateLayout(bool pressed) {
		background.sprite = pressed ? pressedTexture : normalTexture;
		text.color = pressed ? Color.yellow : Color.white;
	}
}
