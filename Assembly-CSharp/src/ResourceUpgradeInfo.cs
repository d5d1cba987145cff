/*
 * Loads per-category upgrade price tables from XML and answers price, level count and currency
 * lookups for them. Each of the five UpgradeType values owns one UpgradeInfo, all created empty in
 * the constructor and filled by LoadFrom through DataInputHelper. Lookups go through GetTable,
 * which maps the enum to its table; the public getters turn a missing table or level into a
 * sentinel instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ResourceUpgradeInfo
{
	public enum UpgradeType
	{
		Exp,
		Gold,
		Critical,
		ChatMacro,
		Closet
	}

	/// <summary>
	/// Holds one category: level id to price, the currency it is paid in, and how many levels were
	/// loaded.
	/// </summary>
	private class UpgradeInfo
	{
		public Dictionary<int, int> infoDictionary;

		public ResourceItem.PriceType needResource;

		public int maxLevel;

		public UpgradeInfo()
		{
			// Stays None when the XML names neither Mineral nor Gas.
			this.needResource = ResourceItem.PriceType.None;
			this.infoDictionary = new Dictionary<int, int>();
		}
	}

	private const string mineralType = "Mineral";

	private const string gasType = "Gas";

	private ResourceUpgradeInfo.UpgradeInfo _expPriceTable;

	private ResourceUpgradeInfo.UpgradeInfo _goldPriceTable;

	private ResourceUpgradeInfo.UpgradeInfo _criticalPriceTable;

	private ResourceUpgradeInfo.UpgradeInfo _chatSlotPriceTable;

	private ResourceUpgradeInfo.UpgradeInfo _closetSlotPriceTable;

	public ResourceUpgradeInfo()
	{
		this._expPriceTable = new ResourceUpgradeInfo.UpgradeInfo();
		this._goldPriceTable = new ResourceUpgradeInfo.UpgradeInfo();
		this._criticalPriceTable = new ResourceUpgradeInfo.UpgradeInfo();
		this._chatSlotPriceTable = new ResourceUpgradeInfo.UpgradeInfo();
		this._closetSlotPriceTable = new ResourceUpgradeInfo.UpgradeInfo();
	}

	/// <summary>
	/// Returns null only for an enum value outside the five declared ones, such as a cast integer.
	/// </summary>
	private ResourceUpgradeInfo.UpgradeInfo GetTable(ResourceUpgradeInfo.UpgradeType type)
	{
		if (type == ResourceUpgradeInfo.UpgradeType.Exp)
		{
			return this._expPriceTable;
		}
		if (type == ResourceUpgradeInfo.UpgradeType.Gold)
		{
			return this._goldPriceTable;
		}
		if (type == ResourceUpgradeInfo.UpgradeType.Critical)
		{
			return this._criticalPriceTable;
		}
		if (type == ResourceUpgradeInfo.UpgradeType.ChatMacro)
		{
			return this._chatSlotPriceTable;
		}
		if (type != ResourceUpgradeInfo.UpgradeType.Closet)
		{
			return null;
		}
		return this._closetSlotPriceTable;
	}

	/// <summary>
	/// Returns -1 both for an unknown type and for a level with no entry, and also when the loaded
	/// Price element itself was missing, so callers cannot tell these cases apart.
	/// </summary>
	public int GetPrice(ResourceUpgradeInfo.UpgradeType type, int level)
	{
		ResourceUpgradeInfo.UpgradeInfo table = this.GetTable(type);
		if (table == null)
		{
			return -1;
		}
		if (!table.infoDictionary.ContainsKey(level))
		{
			return -1;
		}
		return table.infoDictionary[level];
	}

	/// <summary>
	/// This is the count of Level elements, not the largest level id: ids 0, 1, 2 give 3, and
	/// GetPrice for level 3 then returns -1.
	/// </summary>
	public int GetMaxLevel(ResourceUpgradeInfo.UpgradeType type)
	{
		ResourceUpgradeInfo.UpgradeInfo table = this.GetTable(type);
		if (table == null)
		{
			return -1;
		}
		return table.maxLevel;
	}

	public ResourceItem.PriceType GetPriceType(ResourceUpgradeInfo.UpgradeType type)
	{
		ResourceUpgradeInfo.UpgradeInfo table = this.GetTable(type);
		if (table == null)
		{
			return ResourceItem.PriceType.None;
		}
		return table.needResource;
	}

	/// <summary>
	/// Fills each table in place on a fresh instance; every one of the five sections under
	/// UpgradeInfo must be present.
	/// </summary>
	public static ResourceUpgradeInfo LoadFrom(XmlNode n)
	{
		ResourceUpgradeInfo resourceUpgradeInfo = new ResourceUpgradeInfo();
		ResourceUpgradeInfo.DataInputHelper(n, "Exp", ref resourceUpgradeInfo._expPriceTable.needResource, ref resourceUpgradeInfo._expPriceTable.infoDictionary, ref resourceUpgradeInfo._expPriceTable.maxLevel);
		ResourceUpgradeInfo.DataInputHelper(n, "Gold", ref resourceUpgradeInfo._goldPriceTable.needResource, ref resourceUpgradeInfo._goldPriceTable.infoDictionary, ref resourceUpgradeInfo._goldPriceTable.maxLevel);
		ResourceUpgradeInfo.DataInputHelper(n, "Critical", ref resourceUpgradeInfo._criticalPriceTable.needResource, ref resourceUpgradeInfo._criticalPriceTable.infoDictionary, ref resourceUpgradeInfo._criticalPriceTable.maxLevel);
		ResourceUpgradeInfo.DataInputHelper(n, "ChatMacro", ref resourceUpgradeInfo._chatSlotPriceTable.needResource, ref resourceUpgradeInfo._chatSlotPriceTable.infoDictionary, ref resourceUpgradeInfo._chatSlotPriceTable.maxLevel);
		ResourceUpgradeInfo.DataInputHelper(n, "Closet", ref resourceUpgradeInfo._closetSlotPriceTable.needResource, ref resourceUpgradeInfo._closetSlotPriceTable.infoDictionary, ref resourceUpgradeInfo._closetSlotPriceTable.maxLevel);
		return resourceUpgradeInfo;
	}

	private static void DataInputHelper(XmlNode n, string tableName, ref ResourceItem.PriceType needResource, ref Dictionary<int, int> infoDictionary, ref int maxLevel)
	{
		// Looks up the section by path, so tableName must match the child element name exactly,
		// e.g. "UpgradeInfo/Closet".
		XmlNode xmlNode = n.SelectSingleNode("UpgradeInfo/" + tableName);
		string childText = Utility.GetChildText(xmlNode, "NeedResource", null);
		if (childText == "Mineral")
		{
			needResource = ResourceItem.PriceType.Mineral;
		}
		if (childText == "Gas")
		{
			needResource = ResourceItem.PriceType.Gas;
		}
		XmlNodeList xmlNodeList = xmlNode.SelectNodes("Level");
		// With no Level elements, maxLevel becomes 0, the message below is logged and the loop
		// adds nothing.
		maxLevel = xmlNodeList.Count;
		int i = 0;
		if (i >= xmlNodeList.Count)
		{
			Utility.Log("No (Level => Price) data for table : ");
		}
		while (i < xmlNodeList.Count)
		{
			// Dictionary.Add throws on a repeated level ID, and int.Parse throws on a missing or
			// non-integer ID attribute.
			infoDictionary.Add(int.Parse(xmlNodeList[i].Attributes["ID"].InnerText), Utility.GetChildInt(xmlNodeList[i], "Price", -1));
			i++;
		}
	}
}
