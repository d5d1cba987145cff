// Stand-in for the game server: what it keeps for the lab, the privacy options and the coupons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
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
    // Lab.xml's levels, by level.
    public readonly Dictionary<int, LabLevel> labs = DataFiles.Node("Lab", "/Lesiam").SelectNodes("Lab").Cast<XmlElement>().ToDictionary(
        e => int.Parse(e["Level"].InnerText),
        e => new LabLevel
        {
            requiredMineral = int.Parse(e["RequiredMineral"].InnerText), requiredTime = int.Parse(e["RequiredTime"].InnerText),
            timeReducePrice = int.Parse(e["TimeReducePrice"].InnerText), immediateUpgradePrice = int.Parse(e["ImmediateUpgradePrice"].InnerText),
            skinLevelFrom = int.Parse(e["SkinSetInfo"]["SkinLevelFrom"].InnerText), skinLevelTo = int.Parse(e["SkinSetInfo"]["SkinLevelTo"].InnerText),
            chance10 = int.Parse(e["Discount"]["Chance10"].InnerText), chance20 = int.Parse(e["Discount"]["Chance20"].InnerText)
        });

    // Item.xml's lab skins: item ID -> (lab level, price).
    public Dictionary<int, (int level, int price)> labSkins
    {
        get
        {
            return items.Where(i => i.Value["ITEM_TIER_SET"] != null).ToDictionary(i => i.Key,
                i => (int.Parse(i.Value["ITEM_TIER_SET"]["ITEM_LAB_LEVEL"].InnerText), int.Parse(i.Value["ITEM_TIER_SET"]["PRICE"].InnerText)));
        }
    }

    // Coupons.txt: code -> (minerals, gas).
    public readonly Dictionary<string, (int minerals, int gas)> coupons = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Coupons.txt"))
        .Where(line => line.Length > 0 && !line.StartsWith("#")).Select(line => line.Split('\t'))
        .ToDictionary(f => f[0], f => (int.Parse(f[1]), int.Parse(f[2])));
}
