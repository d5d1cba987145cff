/*
 * A short notice that shows an icon and localized text for an item found or removed, or for a
 * trophy, and hides itself about two seconds later. GotItem and GotTrophy both go through Refresh,
 * which resets the timer and activates the object. Update counts the timer down each frame.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Panel_SingleGotItem : MonoBehaviour
{
	private const string GOT_ITEM_STRING_FORMAT = "SingleStoryItemFound";

	private const string LOSE_ITEM_STRING_FORMAT = "SingleStoryItemRemoved";

	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UILabel _text;

	private float _timer;

	public void GotItem(ResourceItem resItem, int count)
	{
		this.Refresh(resItem.iconName, resItem.name, count);
		ModeManager39 modeManager39 = Scene_Game.Get().room.modeManager as ModeManager39;
		// A sound plays only when the room's mode manager is a ModeManager39; otherwise the notice
		// shows silently.
		if (modeManager39 != null)
		{
			// Items in the revive list get a different sound.
			if (modeManager39.reviveItemList.Contains(resItem))
			{
				AudioController.Play("PuzzleLinkDone");
			}
			else
			{
				AudioController.Play("SingleStoryItemFound");
			}
		}
	}

	public void GotTrophy()
	{
		this.Refresh("Icon_Boss_Reward", LocalizerUtility.Localized("Modetext_Item80040"), 1);
		AudioController.Play("400009");
	}

	private void Refresh(string spriteName, string itemName, int count)
	{
		this.InitTimer();
		this._icon.spriteName = spriteName;
		// MakePixelPerfect sets the sprite to its native size, and the next line scales that by
		// three.
		this._icon.MakePixelPerfect();
		this._icon.transform.localScale = new Vector3(3f, 3f);
		// A negative count selects the removed text and zero or more selects the found text; count
		// only picks the key and is not passed to Format.
		this._text.text = string.Format(LocalizerUtility.Localized((count < 0) ? "SingleStoryItemRemoved" : "SingleStoryItemFound"), itemName);
		base.gameObject.SetActive(true);
	}

	private void InitTimer()
	{
		this._timer = 2f;
	}

	private void Update()
	{
		if (this._timer <= 0f)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			// Once the timer reaches zero the object is deactivated, so Update stops running until
			// the next Refresh resets the timer.
			this._timer -= Time.deltaTime;
		}
	}
}
