/*
 * Pop-up that plays a capsule-opening animation for an item, showing its name, texture and
 * duration, and reveals the close button two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Panel_CapsuleOpening : PopupPanel
{
	public UISprite			backgroud;

	public Animation 		animation;
	public GameObject 		capsule;
	public GameObject 		opened;

	public UITexture 		nameTagSprite;
	public UILabel 			itemName;
	public UILabel 			itemTime;
	
	public GameObject		closeBtn;

	public void Play(ResourceItem item, int dayCount)
	{
		Utility.SetActive (this, true);
		closeBtn.SetActive (false);

		itemName.text = item.name;
		// A day count of exactly 3650 shows a separate localized text instead of the number.
		itemTime.text = dayCount == 3650 ? LocalizerUtility.Localized("GCT_ITEM_1000y") : string.Format("{0} {1}", dayCount, LocalizerUtility.Localized("GCT_CONSUME_DAY"));
	
		capsule.SetActive (true);
		opened.SetActive (false);
		animation.Play ();
		nameTagSprite.mainTexture = item.sprite.texture;
		nameTagSprite.MakePixelPerfect ();
		// Set after MakePixelPerfect, so the texture shows at twice its pixel-perfect size.
		nameTagSprite.transform.localScale = new Vector3 (2f, 2f);

		// The close button, hidden above, appears only when this coroutine resumes.
		StartCoroutine (ShowCloseBtn ());
	}

	IEnumerator ShowCloseBtn()
	{
		yield return new WaitForSeconds (2f);
		closeBtn.SetActive (true);
	}

	public void End()
	{
		// The panel closes only once the opened object is active; before that, End does nothing.
		if (Utility.IsActive (opened))
			gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns false when already closed; otherwise the back key is consumed and only closes once
	/// the close button is visible.
	/// </summary>
	public override bool OnBack ()
	{
		if (isOpen == false)
			return false;

		if(Utility.IsActive(closeBtn))
			End ();

		return true;
	}

}
