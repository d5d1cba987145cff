/*
 * Slides a button strip in and out of view while flipping the toggle button that triggered it.
 * Only the slide tween is kept in _move, so a new call can stop it. The delayed deactivation on
 * hide is tied to that tween.
 */
using DG.Tweening;
using UnityEngine;

public class Panel_PlazaUI : MonoBehaviour
{
	[SerializeField]
	private GameObject buttons;

	[SerializeField]
	private GameObject _tentBtn;

	[SerializeField]
	private GameObject _rideBtn;

	private Sequence _move;

	public void Show(bool set, GameObject btn)
	{
		this._rideBtn.SetActive(GameManager.Get().RideEnabled);
		this._tentBtn.SetActive(Scene_Game.Get().room.mode == 18);
		// Kill(false) stops the slide where it is without completing it, so a hide's deactivation
		// callback is dropped if Show(true) interrupts it.
		if ((object)this._move != null && this._move.IsPlaying())
		{
			this._move.Kill(false);
		}
		if (set)
		{
			Utility.SetActive(this, true);
			this._move = DOTween.Sequence().Append(this.buttons.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.5f, true));
			DOTween.Sequence().Append(btn.transform.DOLocalRotate(new Vector3(0f, -180f, 0f), 0.5f, RotateMode.Fast));
		}
		else
		{
			DOTween.Sequence().Append(btn.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast));
			// The panel deactivates only after the 0.5 s slide to x = 300 finishes.
			this._move = DOTween.Sequence().Append(this.buttons.transform.DOLocalMove(new Vector3(300f, 0f, 0f), 0.5f, true)).AppendCallback(delegate
			{
				Utility.SetActive(this, false);
			});
		}
	}

	public void Reset(GameObject btn)
	{
		// Snaps to the same hidden pose that the hide animation ends on.
		this.buttons.transform.localPosition = new Vector3(300f, 0f, 0f);
		btn.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
}
