/*
 * Fills one shop cell's UI from the item it shows. Initialize stores the cell, and later calls
 * read that cell and its resItem. Refresh resets the cell to a default look: border off, button
 * clickable, preview sprite laid out and name background shown. Subclasses override Refresh,
 * OnClickButton and the level-limit hooks to add item-specific state. Many helpers check one
 * widget for null, or check the cell's concrete type, before touching it, so the same code works
 * on cell kinds that lack some widgets. Initialize must run first, because most members use
 * _shopCell without checking it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopBehaviour : IBehaviour
{
	/// <summary>
	/// Badge shown on a BasicShopCell's tag image; with NONE, SetTag changes only the image's
	/// visibility and keeps its sprite.
	/// </summary>
	public enum TAG
	{
		NONE = 0,
		HOT,
		SALE,
		NEW,
	}

	protected ShopCellBase _shopCell;

	protected const string INFINITE = "Infinite";
	protected const string COUNT = "Count";
	protected const string EVENT_ITEM = "Event";
	protected const string SUMMON = "PetSummon";
	protected const string UNSUMMON = "PetUnSummon";
	protected const string DESC = "Explanation";
	protected const string UNKNOWN_ERROR = "UnknownError";

	protected const string ACTION_DOWN = "down";
	protected const string ACTION_DOWN_IDLE = "down_idle";
	protected const string COUNTABLE_FORAMT = "{0}{1}";
	protected const string LEVEL_LIMIT_FORMAT = "{0} {1}{2}";

	protected const string LEVEL = "Level";
	protected const string NUMBER_ABOVE = "NumberAbove";

	protected static readonly Vector3 BOTTOM_PIVOT_POSITION = new Vector3(83.0f, -155.0f, 0.0f);
	protected static readonly Vector3 MIDDLE_PIVOT_POSITION = new Vector3 (83.0f, -100f, 0.0f);
	protected static readonly Vector3 SCALE_TWO = new Vector3(2f, 2f, 2f);
	protected static readonly Vector3 SCALE_ONE_POINT_FIVE = new Vector3(1.5f, 1.5f, 1.5f);

	/// <summary>
	/// Null when no cell has been set; most members below dereference it without a check, so they
	/// rely on a cell that carries an item.
	/// </summary>
	public ResourceItem resItem
	{
		get
		{
			if (_shopCell == null)
			{
				return null;
			}
			return _shopCell.resItem;
		}
	}

	/// <summary>
	/// SKIN and ACC items show an owned count instead of a remaining time in RefreshUntilAtCount.
	/// </summary>
	protected bool isCountable
	{
		get
		{
			return resItem.type == ITEM_TYPE.SKIN || resItem.type == ITEM_TYPE.ACC;
		}
	}

	protected MyPlayer myPlayer
	{
		get
		{
			return GameManager.Get().myPlayer;
		}
	}

	public virtual void Refresh()
	{ 
		SetBoarder(false);
		SetBtnInteractable(true);
		RefreshSprite();
		SetNameBg(true);
	}

	public virtual void Initialize(ShopCellBase	shopCell)
	{
		_shopCell = shopCell;
	}

	public virtual void OnClickButton()
	{
	}

	/// <summary>
	/// True only when the item needs at least level 2 and the player is below it, so a levelLimit
	/// of 0 or 1 never blocks. Example: levelLimit 10 with player level 7 gives true; with player
	/// level 10 it gives false.
	/// </summary>
	protected bool IsLevelLimited()
	{
		return resItem.levelLimit > 1 && myPlayer.tplayer.@public.level < resItem.levelLimit;
	}

	/// <summary>
	/// Builds the description line. Default items show the localized infinite text. Owned countable
	/// items show their count followed by the localized count word. Other owned items show the time
	/// left until untilAt. If the player does not own the item, text stays null and SetDesc still
	/// shows the description with that null text.
	/// </summary>
	protected void RefreshUntilAtCount()
	{
		bool defaultItem = Constants.ItemID.IsDefaultItem(resItem.id);
		string text = null;

		// Forever아이템이 있다면.
		if (defaultItem)
		{
			text = LocalizerUtility.Localized("Str_Infinite");
		}
		else
		{
			lesiam.TItem item = myPlayer.getItem(resItem.id);
			if(item != null)
			{
				// COUNT만 있는 경우.
				if (isCountable)
				{
					text = string.Format("{0}{1}", item.count, LocalizerUtility.Localized("Str_Count"));
				}
				// untilAt이 있다면.
				else
				{
					// Remaining lifetime is untilAt minus the current time from Utility.getTime;
					// e.g. untilAt 5000 and current time 3200 gives 1800, which ItemBeautyTime
					// turns into display text.
					long num = item.untilAt - Utility.getTime();
					text = Utility.ItemBeautyTime(num, false);
				}
			}
		}

		SetDesc(true, text);
	}

	/// <summary>
	/// Picks one of the two virtual hooks, so subclasses can change either state without repeating
	/// the level test.
	/// </summary>
	protected void RefreshLevelLimit()
	{
		if (IsLevelLimited())
		{
			RefreshLevelLimitted();
		}
		else
		{
			RefreshLevelNotLimitted();
		}
	}

	/// <summary>
	/// Hides the button and the price, which also hides the original price. It then shows the level
	/// word, the required level and the localized suffix in that order; e.g. a levelLimit of 10
	/// fills the middle slot with 10.
	/// </summary>
	protected virtual void RefreshLevelLimitted()
	{
		SetBtn(false);
		SetPrice(false);
		SetLevelLimit(true, string.Format(LEVEL_LIMIT_FORMAT, LocalizerUtility.Localized(LEVEL), resItem.levelLimit, LocalizerUtility.Localized(NUMBER_ABOVE)));
	}

	/// <summary>
	/// Restores only the button and hides the limit text; the price is left for the caller to set.
	/// </summary>
	protected virtual void RefreshLevelNotLimitted()
	{
		SetBtn(true);
		SetLevelLimit(false);	
	}

	/// <summary>
	/// Clears the badge first, then sets at most one, in priority NEW, then HOT, then SALE. SALE
	/// applies only while the item is discounted and the player holds no valid copy of it.
	/// </summary>
	protected void RefreshTag()
	{
		SetTag(false);
		if(resItem.isNewItem)
		{
			SetTag(true, TAG.NEW);
		}
		else if(resItem.isRotationItem)
		{
			SetTag(true, TAG.HOT);
		}
		else if (Scene_Shop.IsItemDiscounted(resItem) && !myPlayer.hasValidItem(resItem.id))
		{
			SetTag(true, TAG.SALE);
		}
	}

	/// <summary>
	/// Does nothing for cells that are not BasicShopCell.
	/// </summary>
	private void SetTag(bool set, TAG tag = TAG.NONE)
	{
		BasicShopCell basicShopCell = _shopCell as BasicShopCell;
		Image tagImage;

		if(basicShopCell == null)
			return;

		tagImage = basicShopCell.tag;
		Utility.SetActive (tagImage, set);
		if(tag == TAG.NEW)
		{
			tagImage.sprite = basicShopCell.@new;
		}
		else if(tag == TAG.HOT)
		{
			tagImage.sprite = basicShopCell.hot;
		}
		else if(tag == TAG.SALE)
		{
			tagImage.sprite = basicShopCell.sale;
		}
	}

	protected void SetBtn(bool show)
	{
		if (_shopCell.btn != null)
		{
			Utility.SetActive(_shopCell.btn, show);
		}
	}

	/// <summary>
	/// The color is nullable so callers can leave it out; without a value the text is reset to
	/// white, so an earlier custom color does not carry over.
	/// </summary>
	protected void SetBtnText(string text, Color? color = null)
	{
		if (_shopCell.btnText != null)
		{
			_shopCell.btnText.text = text;
			_shopCell.btnText.color = color.HasValue ? color.Value : Color.white;
		}
	}

	/// <summary>
	/// Both background setters act only on a BasicShopCell, and only when the target sprite exists;
	/// otherwise the current background stays.
	/// </summary>
	protected void SetRedBg()
	{
		if (_shopCell is BasicShopCell)
		{
			if (_shopCell.background != null)
			{
				if (_shopCell.redBg != null)
				{
					_shopCell.background.sprite = _shopCell.redBg;
				}
			}
		}
	}

	protected void SetGreenBg()
	{
		if (_shopCell is BasicShopCell)
		{
			if (_shopCell.background != null)
			{
				if (_shopCell.greenBg != null)
				{
					_shopCell.background.sprite = _shopCell.greenBg;
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the price number and the currency icon together. Gas and Mineral use the
	/// cell's own sprites. Event looks up the item's event info and uses its money item's texture,
	/// resized to native size. Other price types keep the previous icon.
	/// </summary>
	protected void SetPrice(bool show, int price = 0, ResourceItem.PriceType priceType = ResourceItem.PriceType.None)
	{
		if (_shopCell.price != null)
		{
			Utility.SetActive(_shopCell.price, show);
			// The text is written even when hidden, so hiding with the defaults resets it to 0.
			_shopCell.price.text = price.ToString();
		}
		if (_shopCell.priceType != null)
		{
			Utility.SetActive(_shopCell.priceType, show);
			if (priceType == ResourceItem.PriceType.Gas)
			{
				_shopCell.priceType.sprite = _shopCell.gas;
			}
			else if(priceType == ResourceItem.PriceType.Mineral)
			{
				_shopCell.priceType.sprite = _shopCell.mineral;
			}
			else if(priceType == ResourceItem.PriceType.Event)
			{
				ResourceItem.EventInfo info = resItem.GetEventInfo();
				_shopCell.priceType.sprite = ResourceManager.Get().getItemByID(info.moneyItemID).MoneyTexture.ToSprite();
				_shopCell.priceType.SetNativeSize();
			}
		}
		// Hiding the price also hides the original price, so it is not left showing on its own.
		if (!show)
		{
			SetOriginalPrice(false);
		}
	}

	/// <summary>
	/// Runs the name through ToUguiFormat, unlike SetTitle, which writes the text unchanged.
	/// </summary>
	protected void SetName(string name)
	{
		if (_shopCell.title != null)
		{
			_shopCell.title.text = name.ToUguiFormat();
		}
	}

	protected void SetOriginalPrice(bool show, int price = 0)
	{
		if (_shopCell.originalPrice != null)
		{
			_shopCell.originalPrice.text = price.ToString();
			Utility.SetActive(_shopCell.originalPrice, show);
		}
	}

	protected void SetLevelLimit(bool show, string text = null)
	{
		if (_shopCell is BasicShopCell)
		{
			BasicShopCell basicShopCell = _shopCell as BasicShopCell;
			Utility.SetActive(basicShopCell.levelLimit, show);
			if (basicShopCell != null)
			{
				basicShopCell.levelLimit.text = text;
			}
		}
	}

	/// <summary>
	/// These three button background setters test the sprite field through Unity's bool conversion,
	/// so an unassigned or destroyed sprite leaves the current background in place.
	/// </summary>
	protected void SetYellowBtnBg()
	{
		if (_shopCell.btnBg != null)
		{
			if (_shopCell.yellowBtnBg)
			{
				_shopCell.btnBg.sprite = _shopCell.yellowBtnBg;
			}
		}
	}

	protected void SetRedBtnBg()
	{
		if (_shopCell.btnBg != null)
		{
			if (_shopCell.redBtnBg)
			{
				_shopCell.btnBg.sprite = _shopCell.redBtnBg;
			}
		}
	}

	protected void SetBlackBtnBg()
	{
		if (_shopCell.btnBg != null)
		{
			if (_shopCell.blackBtnBg)
			{
				_shopCell.btnBg.sprite = _shopCell.blackBtnBg;
			}
		}
	}

	protected void SetBtnTextOutline(bool set)
	{
		if (_shopCell.btnTextOutline != null)
		{
			_shopCell.btnTextOutline.enabled = set;
		}
	}

	protected void SetBoarder(bool set)
	{
		if (_shopCell is BasicShopCell)
		{
			BasicShopCell basicShopCell = _shopCell as BasicShopCell;
			if (basicShopCell != null)
			{
				basicShopCell.boarder.SetActive(set);
			}
		}
	}

	protected void SetBtnInteractable(bool set)
	{
		if (_shopCell.btn != null)
		{
			_shopCell.btn.interactable = set;
		}
	}

	protected void SetDesc(bool vis, string text = "")
	{
		if (_shopCell.desc != null)
		{
			Utility.SetActive(_shopCell.desc, vis);
			_shopCell.desc.text = text;
		}
	}

	protected void SetDescPosition(Vector2 position)
	{
		if (_shopCell.desc != null)
		{
			_shopCell.desc.rectTransform.anchoredPosition = position;
		}
	}

	protected void SetDescWidth(float width)
	{
		if (_shopCell.desc != null)
		{
			_shopCell.desc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		}
	}

	protected void SetAddable(bool set)
	{
		if (_shopCell is BasicShopCell)
		{
			BasicShopCell basicShopCell = _shopCell as BasicShopCell;
			if (basicShopCell.addBtn != null)
			{
				basicShopCell.addBtn.SetActive(set);
			}
		}
	}

	/// <summary>
	/// Static so it can be used with any GameSprite. An item in use plays the down action.
	/// Otherwise down_idle plays if the sprite has that action, and if not, the action is set to
	/// selidle and the sprite is stopped.
	/// </summary>
	public static void SetSpriteAction(GameSprite sprite, bool @using = false)
	{
		if (@using)
		{
			sprite.actionName = "down";
			sprite.Play();
		}
		else if (sprite.HasAction(ACTION_DOWN_IDLE))
		{
			sprite.actionName = ACTION_DOWN_IDLE;
			sprite.Play();
		}
		else
		{
			sprite.actionName = "selidle";
			sprite.Stop();
		}
	}

	/// <summary>
	/// Cells without a preview sprite are skipped.
	/// </summary>
	protected void SetSpriteAction(bool @using)
	{
		GameSprite sprite = _shopCell.sprite;
		if (sprite == null)
		{
			return;
		}
		SetSpriteAction(sprite, @using);
	}

	protected void SetSubDesc(string text)
	{
		if (_shopCell.subDesc != null)
		{
			_shopCell.subDesc.text = text;
		}
	}

	/// <summary>
	/// Moves the sub description only on a BannerShopCell.
	/// </summary>
	protected void SetSubDescPosition(Vector2 position)
	{
		if (_shopCell is BannerShopCell)
		{
			BannerShopCell bannerShopCell = _shopCell as BannerShopCell;
			if (bannerShopCell != null)
			{
				bannerShopCell.subDesc.rectTransform.anchoredPosition = position;
			}
		}
	}

	/// <summary>
	/// Sets up the preview only for BasicShopCell, EventShopCell and GachaListCell. The image comes
	/// from the item's unit when that unit has a sprite, otherwise from the item's own sprite; if
	/// neither is there, the old image stays. Pivot, origin position and scale are then chosen by
	/// item type. Types not listed keep the layout the sprite already had.
	/// </summary>
	protected void RefreshSprite()
	{
		if (!(_shopCell is BasicShopCell) && !(_shopCell is EventShopCell) && !(_shopCell is GachaListCell))
		{
			return;
		}

		GameSprite gameSprite = _shopCell.sprite;
		if (gameSprite == null)
		{
			return;
		}

		// 에셋번들이라도 미리 받아둔게 있으면 연결.
		ResourceUnit unit = resItem != null ? ResourceManager.Get().getUnitByID(resItem.unitID) : null;
		if(unit != null && unit.sprite != null)
		{
			gameSprite.resourceSprite = unit.sprite;
		}
		else if(resItem != null && resItem.sprite != null)
		{
			gameSprite.resourceSprite = resItem.sprite;
		}

		if(resItem == null)
		{
			return;
		}

		// A missing RectTransform is logged and ends setup after the image has already been
		// assigned.
		RectTransform rectTransform = gameSprite.GetComponent<RectTransform>();
		if(rectTransform == null)
		{
			Utility.LogError("Cell is not BasicShopCell");
			return;
		}

		// 아바타
		if (resItem.type == ITEM_TYPE.AVATAR_HUMAN)
		{
			// The avatar plays its in-use action only when it is the player's current human
			// avatar; oni avatars are compared with oniAvatarID the same way.
			int code = myPlayer.tplayer.@private.humanAvatarID;
			SetSpriteAction(code == resItem.id);
			rectTransform.pivot = UGUIConstants.BOTTOM;
			gameSprite.SetOriginPosition(BOTTOM_PIVOT_POSITION);
			gameSprite.SetFixedScale(true, SCALE_TWO);
		}
		else if (resItem.type == ITEM_TYPE.AVATAR_ONI)
		{
			int code = myPlayer.tplayer.@private.oniAvatarID;
			SetSpriteAction(code == resItem.id);
			rectTransform.pivot = UGUIConstants.MIDDLE;
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
			// Oni avatars turn fixed scale off and reset localScale to one, so they show at
			// natural size, unlike human avatars, which are doubled.
			gameSprite.SetFixedScale(false, Vector2.zero);
			rectTransform.localScale = Vector3.one;
		}
		else if (resItem.type == ITEM_TYPE.SKIN)
		{
			SetSpriteAction(false);
			gameSprite.SetFixedScale(true, SCALE_TWO);
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
		}
		else if (resItem.type == ITEM_TYPE.TAMOS)
		{
			// TAMOS items play the action named by the item data. Name tags are scaled 1.5, chat
			// balloons 1, and anything else 2.
			gameSprite.actionName = resItem.shopAction;
			gameSprite.Play();
			rectTransform.pivot = UGUIConstants.MIDDLE;
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);

			if(resItem.accType == ResourceItem.AccType.NAME_TAG)
			{
				gameSprite.SetFixedScale(true, SCALE_ONE_POINT_FIVE);
			}
			else if(resItem.accType == ResourceItem.AccType.CHAT_BALLOON)
			{
				gameSprite.SetFixedScale(true, Vector3.one);
			}
			else
			{
				gameSprite.SetFixedScale(true, SCALE_TWO);
			}
		}
		else if(resItem.type == ITEM_TYPE.TONIC)
		{
			// summoned is set to false here, so the action chosen below is down_idle.
			bool summoned = false;
			lesiam.TPet tpet = resItem.GetTPet();
			gameSprite.SetFixedScale(true, SCALE_TWO);
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
			gameSprite.actionName = summoned ? ACTION_DOWN : ACTION_DOWN_IDLE;
			gameSprite.Play();
		}
		else if(resItem.type == ITEM_TYPE.ACC ||
		        resItem.type == ITEM_TYPE.CUBE)
		{
			rectTransform.pivot = UGUIConstants.MIDDLE;
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
		}
		else if(resItem.type == ITEM_TYPE.APPEALACTION)
		{
			rectTransform.pivot = UGUIConstants.MIDDLE;
			gameSprite.SetOriginPosition(MIDDLE_PIVOT_POSITION);
			gameSprite.SetFixedScale(true, SCALE_ONE_POINT_FIVE);
		}
	}

	protected void SetNameBg(bool show)
	{
		if (_shopCell is BasicShopCell)
		{
			BasicShopCell basicShopCell = _shopCell as BasicShopCell;
			Utility.SetActive(basicShopCell.nameBg, show);
		}
	}

	protected void SetTitle(string text)
	{
		if (_shopCell.title != null)
		{
			_shopCell.title.text = text;
		}
	}
}
