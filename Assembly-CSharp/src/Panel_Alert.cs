/*
 * A popup alert that registers with GameManager's popup list on Awake and unregisters on destroy.
 * initialize sets the message, stores the callback and plays the opening scale tween. It then
 * hides all three buttons and re-shows only those the ButtonType needs. The click handlers pass 1
 * for confirm or OK and 0 for cancel to the callback, then call hide. hide sets a flag that
 * suppresses further callbacks, tweens the panel away and destroys it when the fade ends.
 */
using UnityEngine;

public class Panel_Alert : MonoBehaviour {
	public enum ButtonType {
		OKAY,
		YES_NO,
		NONE,
		INPUT,
	}

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UIImageButton confirmButton;
	public UIImageButton okayButton;
	public UIImageButton cancelButton;

	protected Callback callback;
	
	void Awake(){
		GameManager.Get().addPopup(gameObject);
	}
	void OnDestroy(){
		GameManager.Get().removePopup(gameObject);
	}
	bool _buttonClicked;
	ButtonType _buttonType;
	/// <summary>
	/// True only when the alert was initialized with NONE, which leaves every button hidden.
	/// </summary>
	public bool IsLoading{
		get{
			return _buttonType == ButtonType.NONE;
		}
	}
	
	public delegate void Callback( Panel_Alert alert, int result );
	public virtual void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null ) {
		messageLabel.text = message;

		this.callback = callback;

		_buttonClicked = false;
		_buttonType = buttonType;

		GetComponent<TweenScale>().enabled = true;
		GetComponent<TweenScale>().PlayForward();
		Utility.SetActive (this, true);

		// Clearing all three buttons first means a re-initialized panel never keeps buttons shown
		// by an earlier call.
		if (confirmButton != null) Utility.SetActive(confirmButton, false);
		if (okayButton != null) Utility.SetActive(okayButton, false);
		if (cancelButton != null) Utility.SetActive(cancelButton, false);

		switch (buttonType) {
		case ButtonType.OKAY:
			if (confirmButton != null) {
				Utility.SetActive(confirmButton, true);
				if (okLabel != null) {
					// The localizer is turned off so it does not overwrite the caller's custom
					// text.
					confirmButton.textLabel.GetComponent<UILocalizedLabel>().enabled = false;
					confirmButton.textLabel.text = okLabel;
				}
			}
			break;
		case ButtonType.YES_NO:
			if (okayButton != null) {
				Utility.SetActive(okayButton, true);
				if (okLabel != null) {
					okayButton.textLabel.GetComponent<UILocalizedLabel>().enabled = false;
					okayButton.textLabel.text = okLabel;
				}
			}
			if (cancelButton != null) {
				Utility.SetActive(cancelButton, true);
				if (noLabel != null) {
					cancelButton.textLabel.GetComponent<UILocalizedLabel>().enabled = false;
					cancelButton.textLabel.text = noLabel;
				}
			}
			break;
		case ButtonType.NONE:
			break;
		case ButtonType.INPUT:
			// INPUT shows only okayButton and leaves its label as it is.
			if (okayButton != null) Utility.SetActive(okayButton, true);
			break;
		}
	}
	public string title {
		get {
			return titleLabel.text;
		}
		set {
			titleLabel.text = value;
		}
	}
	public virtual void onClickConfirm() {
		// After hide has run once, a second click skips the callback but still calls hide again.
		if (_buttonClicked == false) {
			if( callback != null ) {
				callback( this, 1 );
			}
		}
		
		hide();
	}
	public virtual void onOK() {
		if (_buttonClicked == false) {
			if( callback != null ) {
				callback( this, 1 );
			}
		}
		
		hide();
	}
	
	public virtual void onCancel() {
		if (_buttonClicked == false) {
			if( callback != null ) {
				callback( this, 0 );
			}
		}
		
		hide();
	}

	public void onHideFinished(){
		Destroy (gameObject);
	}

	public void hide()
	{
		_buttonClicked = true;

		TweenScale.Begin (
			gameObject, 0.3f, Vector3.zero);
		// Destruction hangs on the 0.15 s alpha tween, so the object is destroyed before the 0.3 s
		// scale tween finishes.
		TweenAlpha.Begin (gameObject, 0.15f, 0f).onFinished.Add (new EventDelegate(this, "onHideFinished"));
	}

	/// <summary>
	/// Moves the panel and every widget of its UIPanel to the front layer, marking each widget
	/// changed so it redraws.
	/// </summary>
	public void SetFrontLayer()
	{
		Utility.SetFrontLayer (gameObject);
		
		BetterList<UIWidget> widgets = this.GetComponent<UIPanel>().widgets;
		for(int i=0; i<widgets.size; i++)
		{
			Utility.SetFrontLayer(widgets[i].gameObject);
			widgets[i].MarkAsChanged();
		}
	}
}
