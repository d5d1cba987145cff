// Stand-in for the game server: the shop's state. Each player's gas, minerals, items, pets, rides and closets are kept in
// its TPlayer; prices, contents and upgrade levels come from the game's own tables (Assembly-CSharp/Resources/Data/Xml).
using System;
using System.Collections.Generic;
using System.Xml;
using lesiam;

public partial class Account
{
    // The scene the player's client reported last (SceneChange).
    public int scene;
}

public partial class State
{
    // What a new player starts with.
    public const int StartGas = 100, StartMinerals = 1000;
    // The days an item lasts that is bought for good.
    public const int InfiniteDays = 3650;

    // The store orders already credited: each credits once.
    public readonly HashSet<string> receipts = new HashSet<string>();
    public readonly Random random = new Random();
    private Dictionary<int, XmlElement> _items;
    private XmlElement _upgrades;
    private List<XmlElement> _nickColors;
    private int _nextPetID = 1, _nextClosetID = 1;

    public Dictionary<int, XmlElement> items
    {
        get
        {
            LoadTables();
            return _items;
        }
    }

    // The upgrade table of a kind (Exp, Gold, Critical, ChatMacro, Closet).
    public XmlElement Upgrade(string kind)
    {
        LoadTables();
        return (XmlElement)_upgrades.SelectSingleNode(kind);
    }

    public XmlElement RandomNickColor()
    {
        LoadTables();
        return _nickColors[random.Next(_nickColors.Count)];
    }

    private void LoadTables()
    {
        if (_items != null)
            return;
        _items = new Dictionary<int, XmlElement>();
        foreach (XmlElement item in DataFiles.Node("Item", "/Lesiam").SelectNodes("Item"))
            _items[int.Parse(item.GetAttribute("ID"))] = item;
        _upgrades = (XmlElement)DataFiles.Node("UpgradeAndMastery", "/Lesiam/UpgradeAndMastery/UpgradeInfo");
        _nickColors = new List<XmlElement>();
        foreach (XmlElement color in DataFiles.Node("NickColor", "/Lesiam").SelectNodes("NickColor"))
            _nickColors.Add(color);
    }

    // A new player's money, accessory slots (one per ResourceItem.AccType) and first closet.
    private void InitShop(TPlayer player)
    {
        player.@private.cashMoney = StartGas;
        player.@private.gameMoney = StartMinerals;
        player.@private.avatarIDs.AddRange(new int[5]);
        AddCloset(player);
    }

    public void AddCloset(TPlayer player)
    {
        var closets = player.@private.closets;
        closets.Add(new TCloset { closetID = _nextClosetID++, index = closets.Count, name = string.Empty, skinID = -1, wingID = -1, auraID = -1, nameTagID = -1, chatBalloonID = -1 });
    }

    public TPet AddPet(TPlayer player, int unitID, string name)
    {
        var pet = new TPet { petId = _nextPetID++, unitID = unitID, name = name, master = player.id, createdAt = DateTime.Now.ToString("yyyy-MM-dd") };
        player.@private.pets.Add(pet);
        return pet;
    }
}
