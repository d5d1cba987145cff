/*
 * Builds clan mark and clan background entries from XML nodes. The Type text picks a numeric kind
 * and a sprite name built from the ID. The sprite object is created lazily on first access.
 */
using System;
using System.Xml;

public class ResourceClanMark : ResourceBase
{
	private ResourceClanMark(int id) : base(id)
	{
	}

	public string spriteName;
	public string name;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt spriteIndex;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt price;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt type;
	public bool visible;

	public class Type
	{
		public const int MARK = 100;
		public const int BACKGROUND = 101;
	}

	public ResourceSprite _sprite;
	public ResourceSprite sprite
	{
		get
		{
			// The ResourceSprite is cached after it is first created. While spriteName is null,
			// nothing is cached and every call returns null.
			if(_sprite == null)
			{
				if(spriteName != null)
					_sprite = new ResourceSprite(spriteName);
			}

			return _sprite;
		}
	}

	public static ResourceClanMark LoadFrom(XmlNode n)
	{
		int id = System.Int32.Parse(n.Attributes["ID"].InnerText);
		var newData = new ResourceClanMark(id);

		// The Type text is lowercased, so "DIA" matches too. Any other text leaves type at its
		// default and spriteName null. Example: ID 7 with "gold" gives type 101 and spriteName
		// "ClanMarkBG_7".
		string assetTypeString = n.SelectSingleNode("Type").InnerText.ToLower();
		if(assetTypeString.Equals("dia"))
		{
			newData.type = ResourceClanMark.Type.MARK;
			newData.spriteName = "ClanMark_" + newData.id;
		}
		else if(assetTypeString.Equals("gold"))
		{
			newData.type = ResourceClanMark.Type.BACKGROUND;
			newData.spriteName = "ClanMarkBG_" + newData.id;
		}
		if(n.SelectSingleNode("Text") != null)
			newData.name = n.SelectSingleNode("Text").InnerText;
		// Price is required: a missing node throws NullReferenceException, and text that is not an
		// integer makes Int32.Parse throw.
		newData.price = System.Int32.Parse(n.SelectSingleNode("Price").InnerText);

		// visible is false only when the Mission text is exactly "all", compared case-sensitively;
		// no Mission node or any other text gives true.
		if(n.SelectSingleNode("Mission") == null)
			newData.visible = true;
		else
		{
			string missionAssetText = n.SelectSingleNode("Mission").InnerText;
			newData.visible = !missionAssetText.Equals("all");
		}

		return newData;
	}
}
