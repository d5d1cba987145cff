/*
 * Builds shop item records from XML item nodes and answers questions about them for shop, lab, pet
 * and ride code. LoadFrom is the only code here that creates an instance. It parses one node, maps
 * text keys to the integer kinds in Type, and fills price, event, store, recommendation, position
 * and set data. It also adds any item with skin set ids to ResourceManager's shared skinSets list,
 * which GettableInShop later scans. Other queries read live game state: GetEventInfo uses
 * GameManager's current event, and GetTPet and GetTRide search the local player's owned pets and
 * rides.
 */
#pragma warning disable 618, 612

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.IO;

using CodeStage.AntiCheat.ObscuredTypes;

using Global;

using lesiam;

/// <summary>
/// An instance holds the parsed data for one item node. The lower-case keys below are compared
/// after ToLower, so item type, ui type and pet type text may use any case in the XML.
/// </summary>
public class ResourceItem : ResourceBase {
	// System
	private const string KEY_ONI_SKIN					= "oniskin";
	private const string KEY_HUMAN_SKIN					= "humanskin";
	private const string KEY_UPGRADE					= "upgrade";
	private const string KEY_ARROW_SKIN					= "arrowskin";
	private const string KEY_ITEM						= "item";
	private const string KEY_CASH						= "cash";
	private const string KEY_ACCESSORY					= "avatar";
	private const string KEY_ETC						= "etc";
	private const string KEY_PET						= "pet";
	private const string KEY_PET_ETC					= "petetc";
	private const string KEY_EMBLEM						= "emblem";
	private const string KEY_ACTION						= "action";
	private const string KEY_MOVABLE_BANNER				= "movablebanner";
	private const string KEY_PURCHASABLE_BANNER			= "purchasablebanner";
	private const string KEY_DESC_BANNER				= "descbanner";
	private const string KEY_NPC_BANNER					= "npcbanner";
	private const string KEY_FASHION_SHOW				= "fashionshow";
	private const string KEY_RIDE						= "ride";
	private const string KEY_PET_DOG					= "dog";
	private const string KEY_PET_CAT					= "cat";

	/// <summary>
	/// GetCubeTier compares these with the second entry of priceList; any other value falls through
	/// to CubeTier.OnlyCube.
	/// </summary>
	private const int NORMAL_PRICE = 139;
	private const int RARE_PRICE = 179;

	/// <summary>
	/// Appended to prefabName to form the solo prefab name when a ride exception of type solo is
	/// read.
	/// </summary>
	private const string RIDE_POSTFIX_SOLO				= "_solo";

	/// <summary>
	/// Integer kinds stored in type and uiType. LoadFrom sets type only from the values 100 through
	/// 117, and uiType only from the two banner kinds.
	/// </summary>
	public class Type {
		public const int ONI_SKIN				= 100;
		public const int HUMAN_SKIN				= 101;
		public const int UPGRADE				= 102;
		public const int ARROW_SKIN				= 103;
		public const int ITEM					= 104;
		public const int CASH					= 105;
		public const int ACCESSORY 				= 106;
		public const int ETC					= 107;
		public const int PET					= 108;
		public const int PET_ETC				= 109;
		public const int EMBLEM					= 110;
		public const int ACTION					= 111;
		public const int MOVABLE_BANNER			= 112;
		public const int PURCHASABLE_BANNER		= 113;
		public const int DESC_BANNER			= 114;
		public const int NPC_BANNER				= 115;
		public const int FASHION_SHOW			= 116;
		public const int RIDE					= 117;
		// Kinds some shop cells know that the item data does not use.
		public const int Hero					= 124;
		public const int GACHA_INFINITE			= 125;
		public const int POPUP					= 126;

		public static bool IsSkin(int type) {
			return type == ONI_SKIN || type == HUMAN_SKIN;
		}

		/// <summary>
		/// True for all four banner kinds, whether they move, sell, describe or show an NPC.
		/// </summary>
		public static bool IsBanner(int type) {
			return (type == MOVABLE_BANNER || type == PURCHASABLE_BANNER ||
					type == DESC_BANNER || type == NPC_BANNER);
		}
	}

	/// <summary>
	/// Price data for one event, kept in eventInfoDic under the event id read from the node's
	/// attribute. LoadFrom fills every field; if any field fails to parse, the whole entry is
	/// logged and skipped.
	/// </summary>
	public class EventInfo {
		public string eventName				= string.Empty;
		public int days						= -1;
		public PriceType priceType			= PriceType.Mineral;
		public EventItemType eventItemType	= EventItemType.Item;
		public int moneyItemID				= -1;
		public int price					= 0;
		public int amount					= 0;
		public int order					= 0;
	}

	/// <summary>
	/// One option read from a recommend option set. optionType stays NONE when the type text
	/// matches none of skin, pet or acc.
	/// </summary>
	public class RecommendOption {
		public enum OptionType {
			NONE			= 0,
			SKIN			= 1,
			PET				= 2,
			ACC				= 3
		}

		public OptionType optionType		= OptionType.NONE;
		public int setID					= -1;
		public int amount					= 0;
	}

	/// <summary>
	/// One member of a fashion show set. A value of -1 in any field means that child was absent.
	/// </summary>
	public class SetElement {
		public int id;
		public int price;
		public int cashPrice;
	}

	/// <summary>
	/// Menu and tab indexes for a banner target or move target; -1 means the attribute was missing.
	/// </summary>
	public class ShopPosition {
		public int menuIdx;
		public int tabIdx;
	}

	/// <summary>
	/// Filled only when the node has a ride exception set. type stays NONE, and prefab stays empty,
	/// unless the type text equals the solo key.
	/// </summary>
	public class RideException {
		public class Type {
			public const int NONE			= 0;
			public const int SOLO			= 1;
		}

		public int type;
		public string prefab				= string.Empty;
		public int skinID					= -1;
	}

	public enum AccType {
		WING				= 0,
		CHAT_BALLOON		= 1,
		AURA				= 2,
		NAME_TAG			= 3,
		RING				= 4
	}

	public enum LabTier {
		Normal		= 1,
		High		= 2,
		Default		= 3,
		Rare		= 4,
		Special		= 5,
		LabOnly		= 6
	}

	public enum PetType {
		Dog				= 0,
		Cat				= 1
	}

	public enum PriceType {
		None			= -1,
		Mineral			= 0,
		Gas				= 1,
		Event			= 2
	}

	public enum EventItemType {
		Item			= 0,
		Mineral			= 1,
		Gas				= 2
	}

	public enum SaveItemType {
		NONE			= -1,
		Revive			= 0,
		Mission			= 1
	}

	public string uiSpriteName; public string spriteName; public string textureName; public string prefabName; public string upgradeTextureName;
	public string moneySpriteName;
	public string desc; public string subDesc;
	public ObscuredInt price;
	public ObscuredInt cashPrice;
	public string actionName;
	public string shopAction;
	public bool isPlayOnce;
	public ObscuredFloat realPrice;
	public string icon;
	public float salePercentage;
	public int setItemDay;
	/// <summary>
	/// Gets one entry per price set node, in document order. dayList gets one entry per node as
	/// well, so the two lists share indexes.
	/// </summary>
	public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> priceList = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
	public List<PriceType> priceTypeList = new List<PriceType>();
	public List<SetElement> setElems;

	/// <summary>
	/// Keyed by event id. GetEventInfo looks up the current event here and returns null when there
	/// is no entry.
	/// </summary>
	private Dictionary<int, EventInfo> eventInfoDic = new Dictionary<int, EventInfo>();
	public int boostPercentInUI	= 0;
	public string onestoreItemID;
	public string googleItemID;
	public string appleItemID;
	public bool awesomePack				= false;
	public bool infiniteSkinPack		= false;
	public AccType accType;
	public int order					= 0;
	public string labItemTier;
	public int labPrice					= 0;
	public bool isExcluded				= false;
	public PetType petType;
	public bool isRecommend				= false;
	public bool isNewRecommend			= false;
	public bool isNewRecommendWithOption = false;
	public bool isUsableETC				= false;
	public bool onlyGM = false;
	public List<ShopPosition> bannerPosition;
	public ShopPosition positionToMove;
	public string uiName;
	public string iconName;
	public List<int> dayList = new List<int>();
	public List<int> actionIDList = new List<int>();
	public List<RecommendOption> recommendOptionList = new List<RecommendOption>();

	private ResourceSprite _sprite;
	private ResourceSprite _uiSprite;

	/// <summary>
	/// Created on first read and then cached. Stays null while the name is null, and a later change
	/// to the name is not picked up once a sprite exists.
	/// </summary>
	public ResourceSprite sprite		{ get { return (_sprite == null && spriteName != null) ? (_sprite = new ResourceSprite(spriteName)) : _sprite; } }
	public ResourceSprite uiSprite		{ get { return (_uiSprite == null && uiSpriteName != null) ? (_uiSprite = new ResourceSprite(uiSpriteName)) : _uiSprite; } }

	private Texture2D moneyTexture;
	public Texture2D MoneyTexture {
		get {
			// Loads the icon by the file name without extension, so "coin.png" and "coin" give the
			// same path. A failed load leaves the field null and is retried on the next read.
			if (moneyTexture == null && moneySpriteName != null)
				moneyTexture = Utility.LoadResource(string.Format(ResourcePath.ICON, Path.GetFileNameWithoutExtension(moneySpriteName)), typeof(Texture2D), true) as Texture2D;

			return moneyTexture;
		}
	}

	public string labTierName {
		get {
			// Builds the localization key as the lab tier prefix followed by the raw tier text;
			// empty or null tier gives an empty string.
			if (!Utility.IsNullOrEmpty(labItemTier))
				return LocalizerUtility.Localized(Constants.LAB_TIER_PREFIX + labItemTier);

			return string.Empty;
		}
	}

	/// <summary>
	/// Private, so LoadFrom is the way to create an item.
	/// </summary>
	private ResourceItem(int id)
	:base(id) {
	}

	public EventInfo GetEventInfo() {
		var currEvent = GameManager.Get().CurrentEvent;
		return ((eventInfoDic.ContainsKey(currEvent)) ? eventInfoDic[currEvent] : null);
	}

	public static ResourceItem LoadFrom(XmlNode n)
	{
		// Throws if the id attribute is missing or not an integer, which aborts the whole load of
		// this node.
		var r = new ResourceItem(int.Parse(n.Attributes[XmlKey.ID].InnerText));
		r.name = LocalizerUtility.Localized(n.GetChildText(XmlKey.NAME));

		r.uiName = LocalizerUtility.Localized(n.GetChildText(XmlKey.UI_NAME));
		r.iconName = n.GetChildText(XmlKey.ICON_NAME);
		r.desc = LocalizerUtility.Localized(n.GetChildText(XmlKey.DESC));
		r.subDesc = LocalizerUtility.Localized(n.GetChildText(XmlKey.SUB_DESC));

		// Text that matches none of the keys leaves type unchanged.
		var key = n.GetChildText(XmlKey.ITEM_TYPE);
		if (!Utility.IsNullOrEmpty(key))
		{
			key = key.ToLower();
			if (key.Equals(KEY_ONI_SKIN))
				r.type = Type.ONI_SKIN;
			else if (key.Equals(KEY_HUMAN_SKIN))
				r.type = Type.HUMAN_SKIN;
			else if (key.Equals(KEY_UPGRADE))
				r.type = Type.UPGRADE;
			else if (key.Equals(KEY_ARROW_SKIN))
				r.type = Type.ARROW_SKIN;
			else if (key.Equals(KEY_ITEM))
				r.type = Type.ITEM;
			else if (key.Equals(KEY_CASH))
				r.type = Type.CASH;
			else if (key.Equals(KEY_ACCESSORY))
				r.type = Type.ACCESSORY;
			else if (key.Equals(KEY_ETC))
				r.type = Type.ETC;
			else if (key.Equals(KEY_PET))
				r.type = Type.PET;
			else if (key.Equals(KEY_PET_ETC))
				r.type = Type.PET_ETC;
			else if (key.Equals(KEY_EMBLEM))
				r.type = Type.EMBLEM;
			else if (key.Equals(KEY_ACTION))
				r.type = Type.ACTION;
			else if (key.Equals(KEY_MOVABLE_BANNER))
				r.type = Type.MOVABLE_BANNER;
			else if (key.Equals(KEY_PURCHASABLE_BANNER))
				r.type = Type.PURCHASABLE_BANNER;
			else if (key.Equals(KEY_DESC_BANNER))
				r.type = Type.DESC_BANNER;
			else if (key.Equals(KEY_NPC_BANNER))
				r.type = Type.NPC_BANNER;
			else if (key.Equals(KEY_FASHION_SHOW))
				r.type = Type.FASHION_SHOW;
			else if (key.Equals(KEY_RIDE))
				r.type = Type.RIDE;
		}

		// These two ids become PURCHASABLE_BANNER whatever the XML says. This must stay after the
		// key mapping, or the mapping would overwrite it.
		if (r.id == 1407 || r.id == 1436)
			r.type = Type.PURCHASABLE_BANNER;

		// Only the two banner kinds are recognized; any other text leaves uiType at -1.
		var uiTypeKey = n.GetChildText(XmlKey.UI_TYPE);
		if (!Utility.IsNullOrEmpty(uiTypeKey))
		{
			uiTypeKey = uiTypeKey.ToLower();
			if (uiTypeKey.Equals(KEY_PURCHASABLE_BANNER))
				r.uiType = Type.PURCHASABLE_BANNER;
			else if (uiTypeKey.Equals(KEY_MOVABLE_BANNER))
				r.uiType = Type.MOVABLE_BANNER;
		}

		var petTypeKey = n.GetChildText(XmlKey.PET_TYPE);
		if (!Utility.IsNullOrEmpty(petTypeKey))
		{
			petTypeKey = petTypeKey.ToLower();
			if (petTypeKey.Equals(KEY_PET_DOG))
				r.petType = PetType.Dog;
			else if (petTypeKey.Equals(KEY_PET_CAT))
				r.petType = PetType.Cat;
		}

		var price_set = n.SelectNodes(XmlKey.PRICE_SET);
		if (price_set != null) {
			for (var price_set_index = 0; price_set_index < price_set.Count; ++price_set_index) {
				var priceNode = price_set[price_set_index];

				r.priceList.Add(int.Parse(priceNode.GetChildText(XmlKey.PRICE, XmlKey.VALUE)));

				// Mineral is checked first, so a set marked both mineral and gas counts as
				// mineral.
				if (priceNode.GetChildText(XmlKey.MINERAL) == XmlKey.TRUE)
					r.priceTypeList.Add(PriceType.Mineral);
				else if (priceNode.GetChildText(XmlKey.GAS) == XmlKey.TRUE)
					r.priceTypeList.Add(PriceType.Gas);

				r.dayList.Add(int.Parse(priceNode.GetChildText(XmlKey.EVENT_DURATION, XmlKey.VALUE)));
			}
		}

		// Each set is parsed inside its own try block, so one bad set is logged and the rest still
		// load. A repeated event id throws in Add and is logged, so the first set with that id
		// wins.
		var eventInfoSets = n.SelectNodes(XmlKey.EVENT_INFO_SET);
		var eventInfoElementSet = new EventInfo();

		for (var eventElementIndex = 0; eventElementIndex < eventInfoSets.Count; eventElementIndex++) {
			try {
				var eventIndex = int.Parse(eventInfoSets[eventElementIndex].Attributes[XmlKey.EVENT_ID_ATTRIBUTE].Value);
				
				eventInfoElementSet = new EventInfo();
				eventInfoElementSet.eventName = eventInfoSets[eventElementIndex].GetChildText(XmlKey.EVENT_NAME_ATTRIBUTE, string.Empty);
				eventInfoElementSet.days = int.Parse(eventInfoSets[eventElementIndex].GetChildText(XmlKey.EVENT_DURATION, XmlKey.VALUE));

				var priceTypeText = eventInfoSets[eventElementIndex].GetChildText(XmlKey.PRICE_TYPE, string.Empty);

				// Text that matches none of the three keys keeps the Mineral default from
				// EventInfo.
				if (priceTypeText == XmlKey.MINERAL)
					eventInfoElementSet.priceType = PriceType.Mineral;
				else if (priceTypeText == XmlKey.GAS)
					eventInfoElementSet.priceType = PriceType.Gas;
				else if (priceTypeText == XmlKey.EVENT)
					eventInfoElementSet.priceType = PriceType.Event;

				// A missing child defaults to the item key, which gives EventItemType.Item.
				var eventItemTypeText = eventInfoSets[eventElementIndex].GetChildText(XmlKey.EVENT_ITEM_TYPE, XmlKey.ITEM);

				if (eventItemTypeText == XmlKey.ITEM)
					eventInfoElementSet.eventItemType = EventItemType.Item;
				else if (eventItemTypeText == XmlKey.MINERAL)
					eventInfoElementSet.eventItemType = EventItemType.Mineral;
				else if (eventItemTypeText == XmlKey.GAS)
					eventInfoElementSet.eventItemType = EventItemType.Gas;

				eventInfoElementSet.moneyItemID = int.Parse(eventInfoSets[eventElementIndex].GetChildText(XmlKey.MONEY_ITEM_ID, XmlKey.VALUE));
				eventInfoElementSet.price = int.Parse(eventInfoSets[eventElementIndex].GetChildText(XmlKey.PRICE, XmlKey.VALUE));
				eventInfoElementSet.amount = int.Parse(eventInfoSets[eventElementIndex].GetChildText(XmlKey.AMOUNT, XmlKey.VALUE));
				eventInfoElementSet.order = int.Parse(eventInfoSets[eventElementIndex].GetChildText(XmlKey.ORDER, XmlKey.VALUE));

				r.eventInfoDic.Add(eventIndex, eventInfoElementSet);
			} catch(Exception e) {
				Utility.Log(e);
			}
		}

		var free_to_buy_set = n.SelectNodes(XmlKey.FREE_TO_BUY_SET);
		if (free_to_buy_set != null) {
			for (var index = 0; index < free_to_buy_set.Count; ++index) {
				r.freeToBuyList.Add(int.Parse(free_to_buy_set[index].InnerText));
			}
		}

		// Marks the item excluded when any listed short nation name maps to the nation
		// GlobalManager holds at load time. The flag is not recomputed later.
		var is_excluded_set = n.SelectNodes(XmlKey.IS_EXCLUDED_SET);
		var currentNation = GlobalManager.Get().nation;
		if (is_excluded_set != null && is_excluded_set.Count > 0) {
			for (var index = 0; index < is_excluded_set.Count; ++index) {
				if (currentNation == GlobalUtility.ShortNameToNation(is_excluded_set[index].InnerText)) {
					r.isExcluded = true;
					break;
				}
			}
		}

		// Each node fills one cell. The row is the nation value cast to int, and the column is 0
		// for the primary IAP type and 1 for any other. A later node for the same nation and
		// column overwrites the earlier one.
		var iap_price_set = n.SelectNodes(XmlKey.IAP_PRICE_SET);
		if (iap_price_set != null && iap_price_set.Count != 0) {
			for (var index = 0; index < iap_price_set.Count; ++index) {
				var nationName = iap_price_set[index].Attributes[XmlKey.NATION].InnerText;
				var nation = GlobalUtility.ShortNameToNation(nationName);
				var isFirstPrice = iap_price_set[index].Attributes[XmlKey.IAP_TYPE].InnerText.Equals(XmlKey.IAP_TYPE_PRIMARY);

				r.IAPPrice[(int)nation, isFirstPrice ? 0 : 1] = iap_price_set[index].InnerText;
			}
		}

		var unit_id_set = n.SelectSingleNode(XmlKey.UNIT_ID);
		if (unit_id_set != null) {
			r.unitID = int.Parse(unit_id_set.InnerText);
		}

		r.uiSpriteName = n.GetChildText(XmlKey.UI_SPRITE_NAME);
		r.spriteName = n.GetChildText(XmlKey.SPRITE_NAME);
		r.textureName = n.GetChildText(XmlKey.TEXTURE_NAME);
		r.upgradeTextureName = n.GetChildText(XmlKey.UPGRADE_TEXTURE_NAME);
		r.prefabName = n.GetChildText(XmlKey.PREFAB_NAME);
		// Absent children default to true here, unlike the field initializers, which start at
		// false.
		r.visible = n.GetChildBoolean(XmlKey.VISIBLE, true);
		r.buyable = n.GetChildBoolean(XmlKey.BUYABLE, true);

		r.price = int.Parse(n.GetChildText(XmlKey.PRICE, "0"));
		r.cashPrice = int.Parse(n.GetChildText(XmlKey.CASH_PRICE, "0"));
		// Parsed with the invariant culture, so "1.99" reads the same on devices whose locale uses
		// a comma for decimals.
		r.realPrice = float.Parse(n.GetChildText(XmlKey.REAL_PRICE, "0.0000"), CultureInfo.InvariantCulture);

		var acc_type_name = n.GetChildText(XmlKey.ACC_TYPE_SET);
		// Text that matches no accessory key leaves accType at its default of 0, which is WING.
		if ( acc_type_name != null ) {
			if ( string.Compare( acc_type_name, XmlKey.ACC_WING ) == 0 )
				r.accType = AccType.WING;
			else if ( string.Compare( acc_type_name, XmlKey.ACC_CHAT_BALLOON ) == 0 )
				r.accType = AccType.CHAT_BALLOON;
			else if ( string.Compare( acc_type_name, XmlKey.ACC_AURA ) == 0 )
				r.accType = AccType.AURA;
			else if ( string.Compare( acc_type_name, XmlKey.ACC_NAME_TAG ) == 0 )
				r.accType = AccType.NAME_TAG;
			else if ( string.Compare( acc_type_name, XmlKey.ACC_RING ) == 0 )
				r.accType = AccType.RING;
		}

		r.order = int.Parse(n.GetChildText(XmlKey.ORDER, "0"));
		r.countable = n.GetChildBoolean(XmlKey.COUNTABLE_SET, false);

		// Skins get action id 7000 before any ids from the XML are added, so HasAction always
		// finds it for them.
		if (r.type == Type.ONI_SKIN || r.type == Type.HUMAN_SKIN)
			r.actionIDList.Add(7000);

		r.isUsableETC = n.GetChildBoolean(XmlKey.IS_USABLE_ETC, false);
		r.moneySpriteName = n.GetChildText(XmlKey.MONEY_SPRITE_NAME);
		r.emblemNo = int.Parse(n.GetChildText(XmlKey.EMBLEM_NO, "-1"));

		var action_id_set = n.SelectNodes(XmlKey.ACTION_ID_SET);

		if (action_id_set != null) {
			for (var action_id_idx = 0; action_id_idx < action_id_set.Count; ++action_id_idx) {
				r.actionIDList.Add(int.Parse(action_id_set[action_id_idx].InnerText));
			}
		}

		// When absent, these fall back to the server's attack and motion keys.
		r.actionName = n.GetChildText(XmlKey.ACTION, Server.SERVER_KEY_ATTACK4);
		r.shopAction = n.GetChildText(XmlKey.SHOP_ACTION, Server.SERVER_KEY_MOTION4);
		r.isPlayOnce = n.GetChildBoolean(XmlKey.PLAY_ONCE, false);
		r.onlyGM = n.GetChildBoolean(XmlKey.ONLY_GM, false);

		// bannerPosition is created only when a menu target set exists, so it is null for most
		// items.
		var menuTargetSet = n.SelectSingleNode(XmlKey.MENU_TARGET_SET);
		if (menuTargetSet != null)
		{
			var positionData = menuTargetSet.SelectNodes(XmlKey.BANNER_POSITION_SET);
			r.bannerPosition = new List<ShopPosition>();

			for (var index = 0; index < positionData.Count; index++)
			{
				var element = positionData[index];
				var newPosition = new ShopPosition();

				newPosition.menuIdx = Utility.GetAttributeInt(element, XmlKey.FIRST_TAB, -1);
				newPosition.tabIdx = Utility.GetAttributeInt(element, XmlKey.SECOND_TAB, -1);
				r.bannerPosition.Add(newPosition);
			}
		}

		r.sceneToMove = n.GetChildText(XmlKey.SCENE_TO_MOVE_SET);

		// positionToMove stays null when the node has no menu move set.
		var menuMoveSet = n.SelectSingleNode(XmlKey.MENU_MOVE_SET);
		if(menuMoveSet != null)
		{
			r.positionToMove = new ShopPosition();
			r.positionToMove.menuIdx = Utility.GetAttributeInt(menuMoveSet, XmlKey.MENU, -1);
			r.positionToMove.tabIdx = Utility.GetAttributeInt(menuMoveSet, XmlKey.TAB, -1);
		}

		var rideExceptionSet = n.SelectSingleNode(XmlKey.RIDE_EXCEPTION);
		if (rideExceptionSet != null)
		{
			var rideExceptionType = rideExceptionSet.GetChildText(XmlKey.TYPE, string.Empty);
			if (rideExceptionType.Equals(XmlKey.SOLO))
			{
				r.rideException.type = 1;
				// Uses prefabName, which is read earlier, so this step must stay after the prefab
				// name is parsed.
				r.rideException.prefab = r.prefabName + RIDE_POSTFIX_SOLO;
			}
			r.rideException.skinID = rideExceptionSet.GetChildInt(XmlKey.VALUE, -1);
		}

		// With no tier set, labLevel is 100, and GettableInLab treats that as not in the lab. If a
		// tier set exists but has no level child, labLevel is -1, which counts as gettable in the
		// lab.
		var item_type_set = n.SelectNodes(XmlKey.ITEM_TIER_SET);
		if (item_type_set.Count == 0)
		{
			r.labLevel = 100;
		}
		else
		{
			r.labItemTier = item_type_set[0].GetChildText(XmlKey.VALUE);
			r.labPrice = item_type_set[0].GetChildInt(XmlKey.PRICE, -1);
			r.labLevel = item_type_set[0].GetChildInt(XmlKey.ITEM_LAB_LEVEL, -1);
		}

		r.levelLimit = int.Parse(n.GetChildText(XmlKey.LEVEL_LIMIT, "1"));
		r.rideLimit = n.GetChildInt(XmlKey.RIDE_LIMIT, 1);

		r.isOnlyEventItem = n.GetChildBoolean(XmlKey.IS_ONLY_EVENT_ITEM_SET, false);
		r.isGacha11 = n.GetChildBoolean(XmlKey.IS_GACHA11_SET, false);

		// Only the presence of the set matters; its content is not read.
		var awesome_pack_set = n.SelectNodes(XmlKey.AWESOME_PACK_SET);
		if (awesome_pack_set.Count > 0)
			r.awesomePack = true;

		var infinite_skin_pack = n.SelectNodes(XmlKey.INFINITE_SKIN_PACK_SET);
		if (infinite_skin_pack.Count > 0)
			r.infiniteSkinPack = true;

		r.boostPercentInUI = n.GetChildInt(XmlKey.BOOST_PERCENT_IN_UI, 0);

		// A missing id attribute gives key -1, and an unknown type text gives SaveItemType.NONE. A
		// repeated key is ignored, so the first entry wins.
		var save_data_item_info_set = n.SelectNodes(XmlKey.SAVE_DATA_ITEM_INFO_SET);

		if (save_data_item_info_set != null) {
			for (var save_index = 0; save_index < save_data_item_info_set.Count; ++save_index) {
				var save_data_item_info = save_data_item_info_set[save_index];
				var save_item_key = Utility.GetAttributeInt(save_data_item_info, XmlKey.ID, -1);
				var save_item_type_string = Utility.GetAttributeText(save_data_item_info, XmlKey.TYPE);

				var temp_save_data_type = SaveItemType.NONE;

				if (string.Compare(save_item_type_string, XmlKey.REVIVE) == 0)
					temp_save_data_type = SaveItemType.Revive;
				else if (string.Compare(save_item_type_string, XmlKey.MISSION) == 0)
					temp_save_data_type = SaveItemType.Mission;

				if(!r.saveDataItemInfo.ContainsKey(save_item_key))
				{
					r.saveDataItemInfo.Add(save_item_key, temp_save_data_type);
				}
			}
		}

		r.isRecommend = n.GetChildBoolean(XmlKey.RECOMMEND_SET, false);
		r.isNewRecommend = n.GetChildBoolean(XmlKey.NEW_RECOMMEND_SET, false);

		var recommendOptionSetArray = n.SelectNodes(XmlKey.RECOMMEND_OPTION_SET);

		// Any option set at all turns on the option-based recommendation, independent of the plain
		// recommend flags read above.
		if (recommendOptionSetArray != null && recommendOptionSetArray.Count > 0) {
			r.isNewRecommendWithOption = true;

			for (var index = 0; index < recommendOptionSetArray.Count; index++) {
				var selectedRecommendSet = recommendOptionSetArray[index];
				var recommendOption = new RecommendOption();
				var optionTypeString = selectedRecommendSet.GetChildText(XmlKey.TYPE, string.Empty);

				recommendOption.optionType = RecommendOption.OptionType.NONE;

				if (optionTypeString == XmlKey.SKIN)
					recommendOption.optionType = RecommendOption.OptionType.SKIN;
				else if (optionTypeString == XmlKey.PET)
					recommendOption.optionType = RecommendOption.OptionType.PET;
				else if (optionTypeString == XmlKey.ACC)
					recommendOption.optionType = RecommendOption.OptionType.ACC;

				recommendOption.setID = selectedRecommendSet.GetChildInt(XmlKey.SET_ID ,-1);
				recommendOption.amount = selectedRecommendSet.GetChildInt(XmlKey.AMOUNT, 0);

				r.recommendOptionList.Add(recommendOption);
			}
		}

		r.param1 = int.Parse(n.GetChildText(XmlKey.PARAM1_SET, XmlKey.VALUE));
		r.param2 = int.Parse(n.GetChildText(XmlKey.PARAM2_SET, XmlKey.VALUE));

		r.googleItemID = n.GetChildText(XmlKey.GOOGLE_ITEM_ID);
		r.appleItemID = n.GetChildText(XmlKey.APPLE_ITEM_ID);
		r.onestoreItemID = n.GetChildText(XmlKey.ONESTORE_ITEM_ID);

		var skin_set = n.SelectNodes(XmlKey.SKIN_SET);
		if (skin_set != null) {
			for (var i = 0; i < skin_set.Count; ++i) {
				r.skinSetIds.Add(int.Parse(skin_set[i].InnerText));
			}
		}

		// Registers the item in the shared skinSets list, which GettableInShop scans. An item
		// loaded twice would be added twice.
		if (r.skinSetIds.Count != 0)
			ResourceManager.Get().skinSets.Add(r);

		r.salePercentage = n.GetChildFloat(XmlKey.SALE_PERCENTAGE_SET, 0f);
		// Defaults to 30 days when the child is absent.
		r.setItemDay = n.GetChildInt(XmlKey.ITEM_VALID_DAY, 30);

		// setElems is created only for fashion show items and stays null for every other type.
		if (r.type == Type.FASHION_SHOW) {
			r.setElems = new List<SetElement>();

			var item_id_sets = n.SelectNodes(XmlKey.SET_ITEM_ID);

			if (item_id_sets != null) {
				for (var idx = 0; idx < item_id_sets.Count; ++idx) {
					var e = new SetElement();

					e.id = item_id_sets[idx].GetChildInt(XmlKey.VALUE, -1);
					e.price = item_id_sets[idx].GetChildInt(XmlKey.PRICE, -1);
					e.cashPrice = item_id_sets[idx].GetChildInt(XmlKey.CASH_PRICE, -1);

					r.setElems.Add(e);
				}
			}
		}

		return r;
	}

	//! 하드코딩된 속성
	public string realPriceText {
		get {
			// Scales by 1000 and truncates toward zero, then adds the localized text for the key
			// "pcc"; a realPrice of 1.5 gives "1500" plus that text.
			var r = (int)((float)this.realPrice * 1000f);
			return r + LocalizerUtility.Localized("pcc");
		}
	}

	/// <summary>
	/// Returns an empty string for any value other than Dog or Cat.
	/// </summary>
	public static string PetTypeToString(PetType pet) {
		switch(pet) {
		case PetType.Cat:
			return LocalizerUtility.Localized("SHOP_CAT_TYPE_BUTTON");
		case PetType.Dog:
			return LocalizerUtility.Localized("SHOP_DOG_TYPE_BUTTON");
		}

		return string.Empty;
	}

	public bool HasAction(int actionItemID)
	{
		// Default action items count as owned by every item, before the list is checked.
		if(Constants.ItemID.IsDefaultItem(actionItemID))
			return true;

		for(var actionIndex = 0; actionIndex < this.actionIDList.Count; actionIndex++)
		{
			if(this.actionIDList[actionIndex] == actionItemID)
				return true;
		}

		return false;
	}

	public bool IsUnequipable() {

		// True for accessories that are wings, auras or rings, and for every ride. Chat balloons
		// and name tags return false.
		return ((this.type == Type.ACCESSORY && 
				(this.accType == AccType.WING || this.accType == AccType.AURA || this.accType == AccType.RING)) || this.type == Type.RIDE);
	}

	/// <summary>
	/// Returns the local player's first pet whose unitID equals this item's unitID. Returns null
	/// for non-pet items or when no pet matches.
	/// </summary>
	public TPet GetTPet() {
		if (this.type != Type.PET)
			return null;

		var pets = (GameManager.Get().myPlayer.tplayer.@private.pets);

		for (var petIndex = 0; petIndex < pets.Count; petIndex++) {
			var currentPet = pets[petIndex];

			if (currentPet.unitID != this.unitID)
				continue;

			return currentPet;
		}

		return null;
	}

	public bool IsSummonedPet() {
		if (this.type != Type.PET)
			return false;

		var currentPet = this.GetTPet();
		// A pet counts as summoned only when its state is 1.
		return (currentPet != null && currentPet.state == 1);
	}


	/// <summary>
	/// Matches each owned ride's unitID against this item's id, not its unitID. Returns null for
	/// non-ride items or when no ride matches.
	/// </summary>
	public TRide GetTRide() {
		if (this.type != Type.RIDE)
			return null;

		var rides = (GameManager.Get().myPlayer.tplayer.@private.rides);

		for (var rideIndex = 0; rideIndex < rides.Count; rideIndex++) {
			var currentRide = rides[rideIndex];

			if (currentRide.unitID != this.id)
				continue;

			return currentRide;
		}

		return null;
	}

	public bool IsSummonedRide() {
		if (this.type != Type.RIDE)
			return false;

		var currentRide = this.GetTRide();
		// A ride counts as summoned only when its state is 1.
		return (currentRide != null && currentRide.state == 1);
	}

	public enum CubeTier {
		Normal			= 0,
		Rare			= 1,
		OnlyCube		= 2
	}

	/// <summary>
	/// Only an item with exactly two price sets can be Normal or Rare. For example, prices [x, 139]
	/// give Normal, [x, 179] give Rare, and one price set or three give OnlyCube.
	/// </summary>
	public CubeTier GetCubeTier() {
		if(this.priceList.Count == 2)
		{
			var itemPrice = this.priceList[1];

			if((int)itemPrice == NORMAL_PRICE)
				return CubeTier.Normal;
			else if((int)itemPrice == RARE_PRICE)
				return CubeTier.Rare;
		}

		return CubeTier.OnlyCube;
	}

	/// <summary>
	/// Stays -1 unless the ui type text names one of the two banner kinds.
	/// </summary>
	public ObscuredInt uiType = -1;
	public ObscuredInt type;
	public bool visible = false;
	public bool buyable = false;
	public int unitID = -1;
	public int levelLimit = 1;
	public int rideLimit = 1;
	public List<int> skinSetIds = new List<int>();
	public bool isOnlyEventItem = false;
	public bool isNewItem = false;
	public bool isGacha11 = false;
	public bool isRotationItem = false;
	public int rotationOrder = 100;
	public ObscuredInt param1 = 0;
	public ObscuredInt param2 = 0;
	/// <summary>
	/// 100 means the item has no lab tier; GettableInLab depends on this value.
	/// </summary>
	public int labLevel = 100;
	public bool countable = false;
	/// <summary>
	/// Six nation rows, each with a primary column 0 and another column 1; cells stay null unless
	/// an IAP price node fills them.
	/// </summary>
	public string[,] IAPPrice = new string[6, 2];
	public int emblemNo = -1;
	public List<ObscuredInt> freeToBuyList = new List<ObscuredInt>();
	public Dictionary<int, SaveItemType> saveDataItemInfo = new Dictionary<int, SaveItemType>();
	public string sceneToMove = string.Empty;
	public RideException rideException = new RideException();

	/// <summary>
	/// The checks run from cheapest to most costly. A buyable, visible item, an awesome pack or an
	/// infinite skin pack returns true without scanning the skin sets.
	/// </summary>
	public bool GettableInShop()
	{
		if (this.buyable && this.visible)
			return true;

		if (this.awesomePack)
			return true;

		if (this.infiniteSkinPack)
			return true;

		// Otherwise the item is gettable when some registered set lists its id and that set is
		// itself buyable and visible. For example, a hidden item with id 5 is gettable if a
		// visible, buyable set lists 5.
		var resourceList = ResourceManager.Get().skinSets;

		for (var index = 0; index < resourceList.Count; index++)
		{
			var resourceItem = resourceList[index];

			if (!resourceItem.skinSetIds.Contains(this.id))
				continue;

			if (!resourceItem.buyable)
				continue;

			if (!resourceItem.visible)
				continue;

			return true;
		}

		return false;
    }
	
	public bool GettableInLab() {
		// Every value except 100 counts, including -1 from a tier set that has no level child.
		return (this.labLevel != 100);
	}

	public static bool IsFrontAura(Transform auraPrefab) {
		if (auraPrefab == null)
			return false;

		// Only the first child is checked; a null prefab or a prefab with no children returns
		// false.
		var auraTransform = (auraPrefab.childCount > 0) ? auraPrefab.GetChild(0) : null;
		if (auraTransform == null)
			return false;

		// The aura counts as in front when that child sits at a negative local z.
		return (auraTransform.transform.localPosition.z < 0f);
	}

}
