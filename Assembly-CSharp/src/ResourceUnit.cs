/*
 * Builds one unit definition from an XML element and holds its stats, display settings and
 * behaviour flags as public fields. LoadFrom is the only way to get an instance, since the
 * constructor is private; it reads each child element, falling back to a fixed default when the
 * element is absent. The sprite resource is not built during loading but created on first read of
 * the sprite property and cached from then on. Two computed helpers, isDFUnit and IsTinyFish,
 * answer membership questions from the loaded flags or from a raw id.
 */
using System.Xml;
using UnityEngine;

public class ResourceUnit : ResourceBase
{
	public int hp;

	public int mp;

	public int moveSpeed;

	public string spriteName;

	public string prefabName;

	public bool isPrefab;

	/// <summary>
	/// Backing cache for the sprite property; stays null until that property is first read.
	/// </summary>
	public ResourceSprite _sprite;

	public bool ignoreUpdate;

	public bool isItemUnit;

	public float colliderWidth;

	public float colliderHeight;

	public float scale;

	public int exp;

	public float wingOffsetStopY;

	public float wingOffsetMovingY;

	public bool isAutoMove;

	public Vector2 autoMoveDir = Vector2.zero;

	public float speedTerm;

	public int maxSpeed;

	/// <summary>
	/// Loading always overwrites this, with yellow as its fallback when no valid six-character
	/// value is given.
	/// </summary>
	public Color NPCNameColor = Color.yellow;

	public Color NPCNameOutlineColor = Color.black;

	public bool isDF1Unit;

	public bool isDF2EP1NormUnit;

	public bool isDF2EP1HardUnit;

	public bool isDF2EP2NormUnit;

	public bool isDF2EP2HardUnit;

	public bool isDF2EP3NormUnit;

	public bool isDF2EP3HardUnit;

	public bool isDF2EX1NormUnit;

	public bool isDF2EX1HardUnit;

	public bool isDF2EX2NormUnit;

	public bool isBoss;

	public string bossPhoto;

	public bool disableShadow;

	public bool isNoAttack;

	public bool attackable;

	public float zOffset;

	public int clientAI;

	public bool useUnitEffect;

	public bool canBeStunned;

	public string soundAtDead;

	/// <summary>
	/// Private, so instances can only come from LoadFrom inside this class.
	/// </summary>
	private ResourceUnit(int id) : base(id)
	{
	}

	/// <summary>
	/// Creates the ResourceSprite from spriteName on first access and returns the same object
	/// afterwards, so changing spriteName after the first read has no effect on it.
	/// </summary>
	public ResourceSprite sprite
	{
		get
		{
			if (_sprite != null)
			{
				return _sprite;
			}
			_sprite = new ResourceSprite(spriteName);
			return _sprite;
		}
	}

	public bool isDFUnit
	{
		get
		{
			// Only the DF1 and the three DF2 episode Norm/Hard pairs count; the EX1 and EX2 flags
			// are not part of this check.
			return isDF1Unit || isDF2EP1NormUnit || isDF2EP1HardUnit || isDF2EP2NormUnit || isDF2EP2HardUnit || isDF2EP3NormUnit || isDF2EP3HardUnit;
		}
	}

	public static bool IsTinyFish(int id)
	{
		// Inclusive on both ends: 912 and 935 return true, 911 and 936 return false.
		return id >= 912 && id <= 935;
	}

	public static ResourceUnit LoadFrom(XmlNode n)
	{
		// The ID attribute is required: a missing attribute or non-integer text makes this line
		// throw before any other field is read.
		int id = int.Parse(n.Attributes["ID"].InnerText);
		ResourceUnit resourceUnit = new ResourceUnit(id);
		resourceUnit.name = LocalizerUtility.Localized(Utility.GetChildText(n, "Name", string.Empty));
		resourceUnit.spriteName = Utility.GetChildText(n, "SpriteName", string.Empty);
		resourceUnit.prefabName = Utility.GetChildText(n, "PrefabName", null);
		// isPrefab is only ever set true here; with no PrefabName element it keeps its default of
		// false.
		if (!Utility.IsNullOrEmpty(resourceUnit.prefabName))
		{
			resourceUnit.isPrefab = true;
		}
		// Absent HP or MP elements leave -1, while absent MoveSpeed gives 190.
		resourceUnit.hp = Utility.GetChildInt(n, "HP", -1);
		resourceUnit.mp = Utility.GetChildInt(n, "MP", -1);
		resourceUnit.moveSpeed = Utility.GetChildInt(n, "MoveSpeed", 190);
		resourceUnit.soundAtDead = Utility.GetChildText(n, "SoundAtDead", null);
		resourceUnit.scale = Utility.GetChildFloat(n, "Scale", 1f);
		resourceUnit.exp = Utility.GetChildInt(n, "Exp", 0);
		resourceUnit.wingOffsetStopY = Utility.GetChildFloat(n, "WingOffsetStopY", 0f);
		resourceUnit.wingOffsetMovingY = Utility.GetChildFloat(n, "WingOffsetMovingY", 0f);
		resourceUnit.isDF1Unit = Utility.GetChildBoolean(n, "isDF1Unit", false);
		resourceUnit.isDF2EP1NormUnit = Utility.GetChildBoolean(n, "isDF2EP1NormUnit", false);
		resourceUnit.isDF2EP1HardUnit = Utility.GetChildBoolean(n, "isDF2EP1HardUnit", false);
		resourceUnit.isDF2EP2NormUnit = Utility.GetChildBoolean(n, "isDF2EP2NormUnit", false);
		resourceUnit.isDF2EP2HardUnit = Utility.GetChildBoolean(n, "isDF2EP2HardUnit", false);
		resourceUnit.isDF2EP3NormUnit = Utility.GetChildBoolean(n, "isDF2EP3NormUnit", false);
		resourceUnit.isDF2EP3HardUnit = Utility.GetChildBoolean(n, "isDF2EP3HardUnit", false);
		resourceUnit.isDF2EX1NormUnit = Utility.GetChildBoolean(n, "isDF2EX1NormUnit", false);
		resourceUnit.isDF2EX1HardUnit = Utility.GetChildBoolean(n, "isDF2EX1HardUnit", false);
		resourceUnit.isDF2EX2NormUnit = Utility.GetChildBoolean(n, "isDF2EX2NormUnit", false);
		resourceUnit.isBoss = Utility.GetChildBoolean(n, "isBoss", false);
		resourceUnit.bossPhoto = Utility.GetChildText(n, "BossPhoto", string.Empty);
		resourceUnit.disableShadow = Utility.GetChildBoolean(n, "DisableShadow", false);
		resourceUnit.isAutoMove = Utility.GetChildBoolean(n, "isAutoMove", false);
		resourceUnit.speedTerm = Utility.GetChildFloat(n, "speedTerm", 0f);
		resourceUnit.isNoAttack = Utility.GetChildBoolean(n, "isNoAttack", false);
		resourceUnit.maxSpeed = Utility.GetChildInt(n, "maxSpeed", 0);
		string childText = Utility.GetChildText(n, "AutoMoveDir", string.Empty);
		// Matching is exact and case-sensitive; any other text, such as "left" or an empty string,
		// leaves autoMoveDir at Vector2.zero.
		if (childText == "Left")
		{
			resourceUnit.autoMoveDir = Vector2.left;
		}
		if (childText == "Right")
		{
			resourceUnit.autoMoveDir = Vector2.right;
		}
		if (childText == "Up")
		{
			resourceUnit.autoMoveDir = Vector2.up;
		}
		if (childText == "Down")
		{
			resourceUnit.autoMoveDir = Vector2.down;
		}
		string childText2 = Utility.GetChildText(n, "NPCNameColor", null);
		// Only text of exactly six characters is handed to HexToColor, so "FF0000" is converted
		// while "#FF0000" (seven characters) falls back to yellow.
		if (childText2 != null && childText2.Length == 6)
		{
			resourceUnit.NPCNameColor = Utility.HexToColor(childText2);
		}
		else
		{
			resourceUnit.NPCNameColor = Color.yellow;
		}
		string childText3 = Utility.GetChildText(n, "NPCNameOutlineColor", null);
		if (childText3 != null && childText3.Length == 6)
		{
			resourceUnit.NPCNameOutlineColor = Utility.HexToColor(childText3);
		}
		else
		{
			resourceUnit.NPCNameOutlineColor = Color.black;
		}
		// Unlike most flags here, Attackable, UseUnitEffect and CanBeStunned default to true when
		// their elements are missing.
		resourceUnit.attackable = Utility.GetChildBoolean(n, "Attackable", true);
		resourceUnit.zOffset = Utility.GetChildFloat(n, "ZOffset", 0f);
		resourceUnit.clientAI = Utility.GetChildInt(n, "ClientAI", -1);
		resourceUnit.useUnitEffect = Utility.GetChildBoolean(n, "UseUnitEffect", true);
		// A missing collider size gives a 30 by 30 box.
		resourceUnit.colliderWidth = Utility.GetChildFloat(n, "ColliderWidth", 30f);
		resourceUnit.colliderHeight = Utility.GetChildFloat(n, "ColliderHeight", 30f);
		resourceUnit.isItemUnit = Utility.GetChildBoolean(n, "IsItemUnit", false);
		resourceUnit.canBeStunned = Utility.GetChildBoolean(n, "CanBeStunned", true);
		resourceUnit.ignoreUpdate = Utility.GetChildBoolean(n, "IgnoreUpdate", false);
		return resourceUnit;
	}
}
