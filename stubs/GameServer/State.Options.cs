// Stand-in for the game server: what it keeps for the lab, the privacy options and the coupons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using lesiam;

public partial class Account
{
    // The privacy options (Scene_Setting), sent back in the next login result.
    public bool addFriendOption = true;
    public bool inviteRoomOption = true;
    // The lab: its level, what it does (Scene_Lab.State numbers) until labUntil, the skin its research found.
    public TLab lab = new TLab { level = 1, status = 1 };
    public DateTime labUntil;
    // The coupons this player has redeemed.
    public readonly List<string> coupons = new List<string>();
}

// One level of Lab.xml.
public class LabLevel
{
    public int requiredMineral, requiredTime, timeReducePrice, immediateUpgradePrice, skinLevelFrom, skinLevelTo, chance10, chance20;
}

public partial class State
{
    // The game's data files (Resources/Data/Xml, copied beside the server) and the server's own coupon list.
    private static readonly string dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

    // Lab.xml's levels, by level.
    public readonly Dictionary<int, LabLevel> labs = XDocument.Load(Path.Combine(dataFolder, "Lab.xml")).Root.Elements("Lab").ToDictionary(
        e => (int)e.Element("Level"),
        e => new LabLevel
        {
            requiredMineral = (int)e.Element("RequiredMineral"), requiredTime = (int)e.Element("RequiredTime"),
            timeReducePrice = (int)e.Element("TimeReducePrice"), immediateUpgradePrice = (int)e.Element("ImmediateUpgradePrice"),
            skinLevelFrom = (int)e.Element("SkinSetInfo").Element("SkinLevelFrom"), skinLevelTo = (int)e.Element("SkinSetInfo").Element("SkinLevelTo"),
            chance10 = (int)e.Element("Discount").Element("Chance10"), chance20 = (int)e.Element("Discount").Element("Chance20")
        });

    // Item.xml's lab skins: item ID -> (lab level, price).
    public readonly Dictionary<int, (int level, int price)> labSkins = XDocument.Load(Path.Combine(dataFolder, "Item.xml")).Root.Elements("Item")
        .Where(e => e.Element("ITEM_TIER_SET") != null)
        .ToDictionary(e => (int)e.Attribute("ID"), e => ((int)e.Element("ITEM_TIER_SET").Element("ITEM_LAB_LEVEL"), (int)e.Element("ITEM_TIER_SET").Element("PRICE")));

    // Coupons.txt: code -> (minerals, gas).
    public readonly Dictionary<string, (int minerals, int gas)> coupons = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Coupons.txt"))
        .Where(line => line.Length > 0 && !line.StartsWith("#")).Select(line => line.Split('\t'))
        .ToDictionary(f => f[0], f => (int.Parse(f[1]), int.Parse(f[2])));
}
