// Stand-in for the game server: the shop's requests (purchases, store receipts, gifts, equipment, renames, closets, pets
// and rides), answered from each player's state and the game's item table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml;
using lesiam;

public partial class Handlers
{
    private const Packet.Type SHOP_BUY_ITEM_RESULT = (Packet.Type)122, RENAME_RESULT = (Packet.Type)124, USE_ITEM_RESULT = (Packet.Type)151,
        UNEQUIP_ITEM_RESULT = (Packet.Type)155, SHOP_PLAYER_UPDATED = (Packet.Type)305, GIFT_ITEM = (Packet.Type)253, PET_RENAME_RESULT = (Packet.Type)243, PET_NAME_COLOR_RESULT = (Packet.Type)287;
    // The scene number the shop reports (Scene_Base.SendSceneChangePacket); it reads a purchase's result under 122.
    private const int SHOP_SCENE = 14;
    private const int RENAME_ITEM = 1017, PET_RENAME_ITEM = 5201, PET_COLOR_ITEM = 5202, FREE_PASS_ITEM = 5020;
    // The upgrades 2001-2005 as Scene_Shop.Buy names them: the table and the level each raises.
    private static readonly string[] UpgradeKinds = { "Exp", "Gold", "Critical", "ChatMacro", "Closet" };
    // The store's public key (StorePublicKey.txt): a receipt pays only when the store's signature over it verifies.
    private static readonly RSA storeKey = StoreKey();

    // What buying an item does, by item ID, where its kind alone does not say (other areas add theirs): the player's
    // state is changed, or the refusal is returned.
    private readonly Dictionary<int, Func<Account, BuyItem, string>> _itemUses = new Dictionary<int, Func<Account, BuyItem, string>>();

    partial void AddShopRoutes()
    {
        _routes[Packet.Type.BUY_ITEM] = (c, p) => OnBuyItem(c, p.GetExtensible<BuyItem>());
        _routes[Packet.Type.CASH_LIMIT] = (c, p) =>
        {
            CashLimit request = p.GetExtensible<CashLimit>();
            XmlElement item = Item(request.dataID);
            c.Log("<- 262 CashLimit dataID=" + request.dataID + " isGift=" + request.isGift);
            bool sold = item != null && Text(item, "GOOGLE_ITEM_ID") != null;
            var result = new CashLimitResult { status = sold ? 0 : -1, message = sold ? string.Empty : "This item is not sold for money." };
            c.Send(Packet.Type.CASH_LIMIT_RESULT, result, "status=" + result.status, false);
        };
        _routes[GIFT_ITEM] = (c, p) => OnGiftItem(c, p.GetExtensible<GiftItem>());
        _routes[Packet.Type.USE_ITEM] = (c, p) => OnUseItem(c, p.GetExtensible<UseItem>().dataID, true);
        _routes[Packet.Type.UNEQUIP_ITEM] = (c, p) => OnUseItem(c, p.GetExtensible<UnequipItem>().dataID, false);
        _routes[Packet.Type.SEND_RENAME] = (c, p) => OnRename(c, p.GetExtensible<Rename>().nameToChange);
        _routes[Packet.Type.CLOSET] = (c, p) => OnCloset(c, p.GetExtensible<ClosetRequest>());
        _routes[Packet.Type.PET_REQUEST] = (c, p) => OnPetRequest(c, p.GetExtensible<PetRequest>());
        _routes[Packet.Type.RIDE_REQUEST] = (c, p) => OnRideRequest(c, p.GetExtensible<RideRequest>());
    }

    // Tells the shop the player changed: it shows the cells again from what the result before this one brought (most of its
    // result handlers show them before they take the new player).
    private void SendShopPlayerUpdated(Connection c)
    {
        if (c.account.scene == SHOP_SCENE)
            c.Send(SHOP_PLAYER_UPDATED, new PlayerUpdated { player = c.account.player }, string.Empty, false);
    }

    private XmlElement Item(int id)
    {
        XmlElement item;
        return _state.items.TryGetValue(id, out item) ? item : null;
    }

    private static string Text(XmlElement item, string name)
    {
        XmlNode child = item.SelectSingleNode(name);
        return child == null ? null : child.InnerText;
    }

    private static int Int(XmlNode node, string name, int otherwise)
    {
        XmlNode child = node.SelectSingleNode(name);
        int value;
        return child != null && int.TryParse(child.InnerText, out value) ? value : otherwise;
    }

    private static bool IsGas(XmlElement item)
    {
        return Text(item, "ITEM_TYPE") == "cash" && Text(item, "GOOGLE_ITEM_ID") != null;
    }

    private void OnBuyItem(Connection c, BuyItem request)
    {
        c.Log("<- 125 BuyItem dataID=" + request.dataID + " param1=" + request.param1 + " param2=" + request.param2 + " option=" + request.option
            + " eventBuy=" + request.eventBuy + (string.IsNullOrEmpty(request.signedData) ? string.Empty : " with receipt"));
        if (c.account == null)
            return;
        XmlElement item = Item(request.dataID);
        var gacha = new List<TGacha>();
        string refusal = item == null ? "No such item." : Buy(c.account, item, request, gacha);
        TPlayerPrivate me = c.account.player.@private;
        int status = refusal == null ? 0 : -1;
        string log = "status=" + status + " " + refusal + " gas=" + me.cashMoney + " minerals=" + me.gameMoney;
        TPet pet = me.pets.Find(each => each.petId == request.param1);
        if (request.dataID == PET_RENAME_ITEM)
        {
            c.Send(PET_RENAME_RESULT, new PetRenameResult { result = status, message = refusal ?? string.Empty, tplayer = c.account.player }, log + (pet == null ? string.Empty : " pet=" + pet.name), false);
            SendShopPlayerUpdated(c);
            return;
        }
        if (request.dataID == PET_COLOR_ITEM)
        {
            var colored = new PetNameColorResult { result = status, message = refusal ?? string.Empty, tplayer = c.account.player, petId = request.param1 };
            if (pet != null)
            {
                colored.iid = pet.nameColor;
                colored.bname = pet.colorCode;
            }
            c.Send(PET_NAME_COLOR_RESULT, colored, log + " color=" + colored.iid + " " + colored.bname, false);
            SendShopPlayerUpdated(c);
            return;
        }
        var result = new BuyItemResult { status = status, message = refusal ?? string.Empty, itemID = request.dataID, player = c.account.player };
        result.gachaResult.AddRange(gacha);
        // The shop reads a purchase's result under its own number, but for gas and minerals (its gas and mineral popups
        // read the common one).
        Packet.Type type = c.account.scene == SHOP_SCENE && item != null && Text(item, "ITEM_TYPE") != "cash" ? SHOP_BUY_ITEM_RESULT : Packet.Type.BUY_ITEM_RESULT;
        c.Send(type, result, log + " draws=" + gacha.Count, false);
    }

    // Takes the price and gives the item; returns why not, or null.
    private string Buy(Account account, XmlElement item, BuyItem request, List<TGacha> gacha)
    {
        TPlayerPrivate me = account.player.@private;
        int id = request.dataID, days, price;
        bool gas;
        string type = Text(item, "ITEM_TYPE");
        if (IsGas(item))
        {
            // Gas is bought with money: a store receipt, once.
            string unpaid = Unpaid(item, request.signedData, request.signature);
            if (unpaid == null)
                me.cashMoney += Int(item, "PARAM1_SET", 0);
            return unpaid;
        }
        if (request.eventBuy == 1)
            return BuyEventItem(account, item, request);
        int draws = 1;
        if (type == "upgrade")
        {
            string kind = UpgradeKinds[id - 2001];
            int level = UpgradeLevel(me, kind);
            XmlElement table = _state.Upgrade(kind);
            if (level >= table.SelectNodes("Level").Count)
                return "This upgrade is at its highest level.";
            price = Int(table, "Level[@ID='" + level + "']/Price", 0);
            gas = Text(table, "NeedResource") == "Gas";
            days = 0;
        }
        else if (IsGachaList(id))
        {
            // One draw, or eleven for the price of ten.
            Price(item, 0, out price, out gas, out days);
            if (request.param1 == 1)
            {
                price *= 10;
                draws = 11;
            }
        }
        else
            Price(item, request.option == 1 || request.param1 == 1 ? 1 : 0, out price, out gas, out days);
        if ((gas ? me.cashMoney : me.gameMoney) < price)
            return gas ? "Not enough gas." : "Not enough minerals.";

        string refusal = null;
        Func<Account, BuyItem, string> use;
        if (_itemUses.TryGetValue(id, out use))
            refusal = use(account, request);
        else if (type == "upgrade")
        {
            SetUpgradeLevel(me, UpgradeKinds[id - 2001], UpgradeLevel(me, UpgradeKinds[id - 2001]) + 1);
            if (id == 2005)
                _state.AddCloset(account.player);
        }
        else if (type == "cash")
            me.gameMoney += Int(item, "PARAM1_SET", 0);
        else if (type == "pet")
        {
            if (string.IsNullOrEmpty(request.param2))
                return "A pet needs a name.";
            _state.AddPet(account.player, Int(item, "UNIT_ID", id), request.param2);
        }
        else if (IsGachaList(id) || id == 1065)
        {
            // Packs draw from their own lists; the box from the awesome pack's.
            string list = id == 1068 || id == 1436 ? "INFINITE_SKIN_PACK_SET" : "AWESOME_PACK_SET";
            var pool = new List<XmlElement>();
            foreach (XmlElement each in _state.items.Values)
                if (each.SelectSingleNode(list) != null)
                    pool.Add(each);
            if (id == 1065 && request.option == 1)
                draws = 10;
            for (int i = 0; i < draws; i++)
            {
                XmlElement drawn = pool[_state.random.Next(pool.Count)];
                int drawnDays = list == "INFINITE_SKIN_PACK_SET" ? State.InfiniteDays : 30;
                Give(account, drawn, drawnDays);
                gacha.Add(new TGacha { gachaType = id == 1065 ? 3 : list == "INFINITE_SKIN_PACK_SET" ? 4 : 1, gainItemType = int.Parse(drawn.GetAttribute("ID")), gainTypeId = drawnDays });
            }
        }
        else if (id == 1011)
        {
            // The ladder reset spends a ticket the player holds.
            TItem ticket = me.items.Find(each => each.dataID == id && each.count > 0);
            if (ticket == null)
                return "No ticket to reset the ladder with.";
            ticket.count--;
            account.player.@public.ladder = new TLadder();
            account.player.@public.ladderScore = 0;
        }
        else if (id == 1002)
        {
            TLadder ladder = account.player.@public.ladder ?? (account.player.@public.ladder = new TLadder());
            ladder.currentLadderRank = ladder.oldLadderRank;
            ladder.currentLadderScore = ladder.oldLadderScore;
        }
        else if (id == PET_RENAME_ITEM || id == PET_COLOR_ITEM)
        {
            // The pet to rename (param1), with its new name (param2), or to colour with a colour drawn.
            TPet pet = me.pets.Find(each => each.petId == request.param1);
            if (pet == null)
                return "No such pet.";
            if (id == PET_RENAME_ITEM && string.IsNullOrEmpty(request.param2))
                return "The name is empty.";
            if (id == PET_RENAME_ITEM)
                pet.name = request.param2;
            else
            {
                XmlElement color = _state.RandomNickColor();
                pet.nameColor = int.Parse(color.GetAttribute("id"));
                pet.colorCode = Text(color, "color");
            }
        }
        else
            Give(account, item, days);
        if (refusal != null)
            return refusal;
        if (gas)
            me.cashMoney -= price;
        else
            me.gameMoney -= price;
        return null;
    }

    private static bool IsGachaList(int id)
    {
        return id == 1005 || id == 1407 || id == 1068 || id == 1436;
    }

    // A price slot of the item's list (the first one with a price when that one has none), else its gas or mineral
    // price; with the days the item lasts.
    private static void Price(XmlElement item, int slot, out int price, out bool gas, out int days)
    {
        XmlNodeList slots = item.SelectNodes("PRICE_SET");
        if (slot >= slots.Count || Int(slots[slot], "PRICE", -1) < 0)
            slot = 0;
        if (slots.Count > 0)
        {
            price = Int(slots[slot], "PRICE", 0);
            gas = Text((XmlElement)slots[slot], "GAS") == "TRUE";
            days = Int(slots[slot], "EVENT_DURATION", 30);
        }
        else
        {
            int cash = Int(item, "CASH_PRICE", 0);
            gas = cash > 0;
            price = gas ? cash : Int(item, "PRICE", 0);
            days = 30;
        }
        if (days < 0)
            days = State.InfiniteDays;
    }

    private static int UpgradeLevel(TPlayerPrivate me, string kind)
    {
        switch (kind)
        {
        case "Exp": return me.expBonusLevel;
        case "Gold": return me.mineralBonusLevel;
        case "Critical": return me.criticalBonusLevel;
        case "ChatMacro": return me.chatMacroSlotLevel;
        default: return me.closetSlotLevel;
        }
    }

    private static void SetUpgradeLevel(TPlayerPrivate me, string kind, int level)
    {
        switch (kind)
        {
        case "Exp": me.expBonusLevel = level; break;
        case "Gold": me.mineralBonusLevel = level; break;
        case "Critical": me.criticalBonusLevel = level; break;
        case "ChatMacro": me.chatMacroSlotLevel = level; break;
        default: me.closetSlotLevel = level; break;
        }
    }

    // Adds an item to the player's: one more of a countable one, else days more of it; a ride comes with its ride.
    private void Give(Account account, XmlElement item, int days)
    {
        TPlayerPrivate me = account.player.@private;
        int id = int.Parse(item.GetAttribute("ID"));
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        TItem owned = me.items.Find(each => each.dataID == id);
        if (owned == null)
            me.items.Add(owned = new TItem { dataID = id });
        if (Text(item, "COUNTABLE_SET") == "true")
        {
            owned.count++;
            owned.untilAt = now + State.InfiniteDays * 86400L;
        }
        else
        {
            owned.count = 1;
            owned.untilAt = Math.Max(owned.untilAt, now) + days * 86400L;
        }
        if (Text(item, "ITEM_TYPE") == "ride" && !me.rides.Exists(ride => ride.unitID == id))
            me.rides.Add(new TRide { unitID = id, masterID = account.player.id, rideCode = id });
    }

    // An item of the running event (CURRENT_EVENT): its event price, the event's allowance, or a free pass.
    private string BuyEventItem(Account account, XmlElement item, BuyItem request)
    {
        TPlayerPrivate me = account.player.@private;
        int currentEvent = int.Parse(Array.Find(Options, option => option.StartsWith("CURRENT_EVENT=")).Split('=')[1]);
        XmlElement info = (XmlElement)item.SelectSingleNode("EVENT_INFO_SET[@EVENT_ID_ATTRIBUTE='" + currentEvent + "']");
        if (info == null)
            return "This item is not sold in this event.";
        TEventItem bought = me.eventItems.Find(each => each.dataID == request.dataID && each.eventID == currentEvent);
        if (bought != null && bought.useCount >= Int(info, "AMOUNT", 0))
            return "No more of this item in this event.";
        int price = Int(info, "PRICE", 0), days = Int(info, "EVENT_DURATION", 30);
        string priceType = Text(info, "PRICE_TYPE");
        TItem pass = me.items.Find(each => each.dataID == FREE_PASS_ITEM && each.count > 0);
        if (request.param1 == FREE_PASS_ITEM)
        {
            if (pass == null)
                return "No free pass.";
            pass.count--;
        }
        else if (priceType == "GAS" ? me.cashMoney < price : priceType == "MINERAL" ? me.gameMoney < price : !me.items.Exists(each => each.dataID == Int(info, "MONEY_ITEM_ID", -1) && each.count >= price))
            return "Not enough to pay for this item.";
        else if (priceType == "GAS")
            me.cashMoney -= price;
        else if (priceType == "MINERAL")
            me.gameMoney -= price;
        else
            me.items.Find(each => each.dataID == Int(info, "MONEY_ITEM_ID", -1)).count -= price;
        string kind = Text(info, "EVENT_ITEM_TYPE");
        if (kind == "GAS")
            me.cashMoney += days;
        else if (kind == "MINERAL")
            me.gameMoney += days;
        else
            Give(account, item, days);
        if (bought == null)
            me.eventItems.Add(bought = new TEventItem { dataID = request.dataID, eventID = currentEvent });
        bought.useCount++;
        bought.eventCount++;
        return null;
    }

    private static RSA StoreKey()
    {
        RSA key = RSA.Create();
        key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StorePublicKey.txt"))[1]), out _);
        return key;
    }

    // A store receipt pays for the item when the store signed it (SHA1withRSA over signedData, the signature in
    // Base64), it names the item's product and its order was not credited before; null then (the order is kept), else
    // why not.
    private string Unpaid(XmlElement item, string signedData, string signature)
    {
        string product = null, order = null;
        try
        {
            if (!storeKey.VerifyData(Encoding.UTF8.GetBytes(signedData), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                return "The purchase was not paid.";
            using (JsonDocument receipt = JsonDocument.Parse(signedData))
            {
                product = receipt.RootElement.GetProperty("productId").GetString();
                order = receipt.RootElement.GetProperty("orderId").GetString();
            }
        }
        catch (Exception)
        {
            // No receipt, or not one the store made.
            return "The purchase was not paid.";
        }
        if (product != Text(item, "GOOGLE_ITEM_ID") || string.IsNullOrEmpty(order))
            return "The receipt is for another product.";
        return _state.receipts.Add(order) ? null : "This receipt was credited already.";
    }

    private void OnGiftItem(Connection c, GiftItem request)
    {
        c.Log("<- 253 GiftItem dataID=" + request.dataID + " targetID=" + request.targetID + (string.IsNullOrEmpty(request.signedData) ? string.Empty : " with receipt"));
        if (c.account == null)
            return;
        XmlElement item = Item(request.dataID);
        Account target = _state.FindByPlayerID(request.targetID);
        string refusal = item == null || !IsGas(item) ? "This item can't be given."
            : target == null ? "No such player."
            : Unpaid(item, request.signedData, request.signature);
        if (refusal == null)
            target.player.@private.cashMoney += Int(item, "PARAM1_SET", 0);
        var result = new GiftItemResult { status = refusal == null ? 0 : -1, message = refusal ?? string.Empty, itemID = request.dataID };
        c.Send(Packet.Type.GIFT_ITEM_RESULT, result, "status=" + result.status + " " + result.message
            + (target == null ? string.Empty : " " + target.player.@public.name + "'s gas=" + target.player.@private.cashMoney), false);
    }

    // Wears an owned item, or takes it off.
    private void OnUseItem(Connection c, int dataID, bool use)
    {
        c.Log("<- " + (use ? "150 UseItem" : "154 UnequipItem") + " dataID=" + dataID);
        if (c.account == null)
            return;
        TPlayer player = c.account.player;
        string refusal = Wear(player, dataID, use);
        int status = refusal == null ? 0 : -1;
        string log = "result=" + status + " " + refusal + " human=" + player.@private.humanAvatarID + " accessories=" + string.Join(",", player.@private.avatarIDs);
        if (use)
            c.Send(USE_ITEM_RESULT, new UseItemResult { result = status, message = refusal ?? string.Empty, tplayer = player }, log, false);
        else
        {
            c.Send(UNEQUIP_ITEM_RESULT, new UnequipItemResult { result = status, message = refusal ?? string.Empty, tplayer = player }, log, false);
            SendShopPlayerUpdated(c);
        }
    }

    private string Wear(TPlayer player, int dataID, bool use)
    {
        XmlElement item = Item(dataID);
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        string type = item == null ? null : Text(item, "ITEM_TYPE");
        // The default skins (1 and 2, which a new player wears) are held by everyone without being in the list.
        if (item == null || use && dataID != 1 && dataID != 2 && !player.@private.items.Exists(each => each.dataID == dataID && each.count > 0 && each.untilAt > now))
            return "You don't have this item.";
        if (use && type == "humanskin")
            player.@private.humanAvatarID = player.@public.humanAvatarID = Int(item, "UNIT_ID", dataID);
        else if (use && type == "oniskin")
            player.@private.oniAvatarID = Int(item, "UNIT_ID", dataID);
        else if (use && type == "arrowskin")
            player.@private.arrowAvatarID = dataID;
        else if (type == "avatar")
        {
            // One slot a kind, in the order of ResourceItem.AccType; the name tag and chat balloon show to others too.
            string accType = Text(item, "ACC_TYPE_SET");
            int slot = Array.IndexOf(new[] { "ACC_WING", "ACC_CHAT_BALLOON", "ACC_AURA", "ACC_NAME_TAG", "ACC_RING" }, accType);
            if (!use && player.@private.avatarIDs[slot] != dataID)
                return "You don't wear this item.";
            player.@private.avatarIDs[slot] = use ? dataID : 0;
            if (accType == "ACC_NAME_TAG")
                player.@public.nameTagAvatarID = player.@private.avatarIDs[slot];
            if (accType == "ACC_CHAT_BALLOON")
                player.@public.chatBalloonAvatarID = player.@private.avatarIDs[slot];
        }
        else if (!use && type == "ride")
            player.@private.rides.ForEach(ride => ride.state = ride.unitID == dataID ? 0 : ride.state);
        else
            return use ? "This item can't be worn." : "This item can't be taken off.";
        return null;
    }

    // A new nickname, for the price of the rename item.
    private void OnRename(Connection c, string name)
    {
        c.Log("<- 123 Rename nameToChange=" + name);
        if (c.account == null)
            return;
        TPlayer player = c.account.player;
        int price;
        bool gas;
        int days;
        Price(Item(RENAME_ITEM), 0, out price, out gas, out days);
        string refusal = string.IsNullOrEmpty(name) ? "The name is empty." : _state.FindByName(name) != null ? name + " is already taken."
            : (gas ? player.@private.cashMoney : player.@private.gameMoney) < price ? (gas ? "Not enough gas." : "Not enough minerals.") : null;
        if (refusal == null)
        {
            player.@public.name = name;
            if (gas)
                player.@private.cashMoney -= price;
            else
                player.@private.gameMoney -= price;
        }
        var result = new RenameResult { result = refusal == null ? 0 : -1, message = refusal ?? string.Empty, tplayer = player };
        c.Send(RENAME_RESULT, result, "result=" + result.result + " " + refusal + " name=" + player.@public.name + " gas=" + player.@private.cashMoney, false);
        SendShopPlayerUpdated(c);
    }

    // Saves the outfit worn into a closet (1), names (2), empties (3) or wears (4) one.
    private void OnCloset(Connection c, ClosetRequest request)
    {
        c.Log("<- 282 Closet type=" + request.type + " closetID=" + request.closetID + " name=" + request.name);
        if (c.account == null)
            return;
        TPlayer player = c.account.player;
        TPlayerPrivate me = player.@private;
        TCloset closet = me.closets.Find(each => each.closetID == request.closetID);
        string refusal = closet == null ? "No such closet." : null;
        if (closet == null)
        {
        }
        else if (request.type == 1)
        {
            XmlElement skin = null;
            foreach (TItem owned in me.items)
                if (Item(owned.dataID) != null && Text(Item(owned.dataID), "ITEM_TYPE") == "humanskin" && Int(Item(owned.dataID), "UNIT_ID", 0) == me.humanAvatarID)
                    skin = Item(owned.dataID);
            closet.name = request.name;
            closet.skinID = skin == null ? 1 : int.Parse(skin.GetAttribute("ID"));
            closet.wingID = me.avatarIDs[0] > 0 ? me.avatarIDs[0] : -1;
            closet.auraID = me.avatarIDs[2] > 0 ? me.avatarIDs[2] : -1;
            closet.nameTagID = player.@public.nameTagAvatarID > 0 ? player.@public.nameTagAvatarID : -1;
            closet.chatBalloonID = player.@public.chatBalloonAvatarID > 0 ? player.@public.chatBalloonAvatarID : -1;
        }
        else if (request.type == 2)
            closet.name = request.name;
        else if (request.type == 3)
        {
            closet.name = string.Empty;
            closet.skinID = closet.wingID = closet.auraID = closet.nameTagID = closet.chatBalloonID = -1;
        }
        else if (request.type == 4)
        {
            // Wears what of it the player still has.
            foreach (int id in new[] { closet.skinID, closet.wingID, closet.auraID, closet.nameTagID, closet.chatBalloonID })
                if (id == 1)
                    me.humanAvatarID = player.@public.humanAvatarID = 1;
                else if (id > 0)
                    Wear(player, id, true);
        }
        else
            refusal = "Unknown closet request.";
        var result = new ClosetResult { status = refusal == null ? 0 : -1, message = refusal ?? "The closet was saved.", tplayer = player, packettype = request.type };
        c.Send(Packet.Type.CLOSET_RESULT, result, "status=" + result.status + " " + refusal
            + (closet == null ? string.Empty : " closet " + closet.closetID + " '" + closet.name + "' skin=" + closet.skinID + " wing=" + closet.wingID) + " human=" + me.humanAvatarID, false);
        SendShopPlayerUpdated(c);
        if (refusal == null && request.type == 4)
            UnitChanged(c.account);
    }

    // Summons a pet (1, by its unit) or sends every pet back (3).
    private void OnPetRequest(Connection c, PetRequest request)
    {
        c.Log("<- 279 PetRequest type=" + request.type + " param1=" + request.param1);
        if (c.account == null)
            return;
        List<TPet> pets = c.account.player.@private.pets;
        string refusal = null;
        TPet summoned = pets.Find(pet => pet.state == 1);
        if (request.type == 1 && pets.Exists(pet => pet.unitID == request.param1))
            pets.ForEach(pet => pet.state = pet.unitID == request.param1 ? 1 : 0);
        else if (request.type == 3)
            pets.ForEach(pet => pet.state = 0);
        else if ((request.type == 2 || request.type == 4) && summoned == null)
            refusal = "No pet is out.";
        else if (request.type == 2)
            summoned.closenessLevel++;
        else if (request.type == 4)
        {
            // An emotion shows on the pet for the others in the room; it is no request with an answer.
            PetChanged(c.account, summoned, request.param1);
            return;
        }
        else
            refusal = request.type == 1 ? "You don't have this pet." : "Unknown pet request.";
        var result = new PetResult { status = refusal == null ? 0 : -1, message = refusal ?? string.Empty, type = request.type, player = c.account.player };
        c.Send(Packet.Type.PET_RESULT, result, "status=" + result.status + " " + refusal + " summoned=" + string.Join(",", pets.FindAll(pet => pet.state == 1).ConvertAll(pet => pet.name))
            + (request.type == 2 && summoned != null ? " closeness=" + summoned.closenessLevel : ""), false);
        SendShopPlayerUpdated(c);
        if (refusal == null && request.type == 2)
            PetChanged(c.account, summoned, -1);
        else if (refusal == null)
            UnitChanged(c.account);
    }

    // Gets on a ride the player owns (1), or off it (2).
    private void OnRideRequest(Connection c, RideRequest request)
    {
        c.Log("<- 304 RideRequest type=" + request.type + " itemID=" + request.itemID);
        if (c.account == null)
            return;
        List<TRide> rides = c.account.player.@private.rides;
        string refusal = null;
        // Getting off names the ride, or (off the ride one is on) its code.
        TRide named = rides.Find(ride => ride.unitID == request.itemID || request.rideCode != 0 && ride.rideCode == request.rideCode);
        if (named == null)
            refusal = "You don't have this ride.";
        else if (request.type == 1)
            rides.ForEach(ride => ride.state = ride == named ? 1 : 0);
        else if (request.type == 2)
            named.state = 0;
        else
            refusal = "Unknown ride request.";
        var result = new RideResult { result = refusal == null ? 0 : -1, message = refusal ?? string.Empty, player = c.account.player };
        c.Send(Packet.Type.RIDE_RESULT, result, "result=" + result.result + " " + refusal + " riding=" + string.Join(",", rides.FindAll(ride => ride.state == 1).ConvertAll(ride => ride.unitID)), false);
        if (refusal == null)
            UnitChanged(c.account);
    }
}
