/*
 * Reads one lab level definition from XML: level, mineral cost, time, prices, the skin level range
 * from the first SkinSetInfo child and the discount chances from the first Discount child, with -1
 * wherever a numeric child is missing.
 */
using System.Xml;

public class ResourceLab : ResourceBase
{
	public int level;
	public int requiredMineral;
	public int requiredTime;
	public int timeReducePrice;
	public int immediateUpgradePrice;

	public int skinLevelFrom;
	public int skinLevelTo;

	public int discountChanceFor10;
	public int discountChanceFor20;

	/// <summary>
	/// The constructor is private, so LoadFrom is the only way to create instances.
	/// </summary>
	private ResourceLab(int id) : base(id) {}
	
	public static ResourceLab LoadFrom(XmlNode n)
	{
		ResourceLab res = new ResourceLab(int.Parse(n.Attributes["ID"].InnerText));
        
		res.level = Utility.GetChildInt(n, "Level", -1);
        res.requiredMineral = Utility.GetChildInt(n, "RequiredMineral", -1);
        res.requiredTime = Utility.GetChildInt(n, "RequiredTime", -1);
		res.timeReducePrice = Utility.GetChildInt(n, "TimeReducePrice", -1);
        res.immediateUpgradePrice = Utility.GetChildInt(n, "ImmediateUpgradePrice", -1);

		XmlNodeList skinInfo = n.SelectNodes("SkinSetInfo");
		// At least one SkinSetInfo child must exist, and only the first is read.
		res.skinLevelFrom = Utility.GetChildInt(skinInfo[0], "SkinLevelFrom", -1);
		res.skinLevelTo = Utility.GetChildInt(skinInfo[0], "SkinLevelTo", -1);

		XmlNodeList discounts = n.SelectNodes("Discount");
		// At least one Discount child must exist, and only the first is read.
		res.discountChanceFor10 = Utility.GetChildInt(discounts[0], "Chance10", -1);
		res.discountChanceFor20 = Utility.GetChildInt(discounts[0], "Chance20", -1);
		 
        return res;
	}
}
