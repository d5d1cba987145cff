/*
 * Shows one item's name in a closet list. If the local player owns a valid copy, the name is white
 * with either an infinite label or the remaining time. Otherwise it is grey, with the cross image
 * shown.
 */
using lesiam;

using UnityEngine;
using UnityEngine.UI;

public class ClosetPopupElement : MonoBehaviour {

	private const string HAVE_FORMAT = "<color=#FFFFFF>{0} ({1})</color>";
	private const string NO_HAVE_FORMAT = "<color=#838383>{0} ({1})</color>";

	[SerializeField]
	private GameObject _xImage;
	[SerializeField]
	private Text _text;

	public void Init(ResourceItem item) {
		MyPlayer m = GameManager.Get().myPlayer;
		if (m.hasValidItem(item.id)) {
			string atCount = "";
			if (m.hasInfiniteItem(item.id)) atCount = LocalizerUtility.Localized("STR_000039");
			else {
				TItem i = m.getItem(item.id);
				// Remaining time is untilAt minus the current time, cast to long before
				// ItemBeautyTime formats it.
				long t = (long)(i.untilAt - Utility.getTime());
				atCount = string.Format(Module.CommonDate, Utility.ItemBeautyTime(t), LocalizerUtility.Localized("STR_000152"));
			}
			_xImage.SetActive(false);
			_text.text = string.Format(HAVE_FORMAT, item.name, atCount);
		} else {
			_xImage.SetActive(true);
			_text.text = string.Format(NO_HAVE_FORMAT, item.name, LocalizerUtility.Localized("STR_000152"));
		}
		// The element is activated only after its cross image and text are set.
		Utility.SetActive(this, true);
	}
}
