/*
 * Drives the shop through its own button handlers against the server object reachable as
 * Lobby.Server, and checks the player's copy and the server's copy of the account after each job.
 * OpenShop logs in, lets a test edit the server-side player, logs in again so the client picks up
 * the edit, and then opens the shop. The helpers Cells, Cell and Popup find the shown cells and
 * the newest open popup of a kind. Each step is a tap followed by a wait until the client's state
 * changes. Server-side reads of a player are made inside a lock on Lobby.Server.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using lesiam;
using Xunit;
using static Lobby;

public class ShopTests
{
    // Logs in (again, after setup changed the server's player) and opens the shop from the lobby, as its button does.
    static Scene_Shop OpenShop(string id, Action<TPlayer> setup = null)
    {
        Enter(id);
        if (setup != null)
        {
            // The edit is made under the server's lock, so the client sees it only after the
            // second Enter.
            lock (Lobby.Server) setup(Account(id).player);
            Enter(id);
        }
        AwesomeSceneManager.Get().LoadShop(-1, -1);
        // The shop counts as open only once its singleton is set, its object is in the scene and a
        // banner cell carries an item, so the wait covers the cell data arriving and not just the
        // scene loading.
        Assert.True(RunUntil(() => Scene_Shop.Get() != null && Find<Scene_Shop>() != null && Cells<BannerShopCell>().Length > 0, 30));
        return Scene_Shop.Get();
    }

    // The cells showing items (the templates they are made from show none).
    static T[] Cells<T>() where T : ShopCellBase
    {
        // The result follows FindObjectsOfType's order, so callers sort ids before comparing, as
        // BrowseTheShop does.
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.resItem != null).ToArray();
    }

    // The club menu's tap: its first refresh stops at the carport's rides, whose sprite name is hidden (README, "Start").
    static void ClubTap(Action handler)
    {
        // Assert.Throws both runs the handler and checks that it stops with a
        // NullReferenceException, so a refresh that no longer stops fails here. The Step
        // afterwards lets the menu change settle before the next tap.
        Assert.Throws<NullReferenceException>(handler);
        UnityEngine.Engine.Step();
    }

    // The newest open popup of exactly this kind (a text-entry popup is a two-button one too).
    static T Popup<T>() where T : PopupBase
    {
        // LastOrDefault takes the last match in FindObjectsOfType's order as the newest. It
        // returns null when no such popup is open, which tests such as ATakenNicknameIsRefused
        // assert on.
        return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(p => p.GetType() == typeof(T) && p.isOpen);
    }

    static TItem Owned(int id, int days = 30)
    {
        // 86400 is the number of seconds in a day, so the default 30 days ends 2,592,000 seconds
        // after the current Unix time.
        return new TItem { dataID = id, count = 1, untilAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + days * 86400L };
    }

    static T Cell<T>(int itemID) where T : ShopCellBase
    {
        // First throws when no shown cell carries itemID, so a missing item fails the test at the
        // lookup.
        return Cells<T>().First(c => c.resItem.id == itemID);
    }

    [Fact]
    public void BrowseTheShop()
    {
        Scene_Shop shop = OpenShop("shopann", player => player.@private.items.Add(Owned(101)));
        Assert.Contains(Cells<BannerShopCell>(), c => c.resItem.id == 2001);

        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.SKIN));
        // Sorting makes the check ignore the order in which the cells are found.
        Assert.Equal(new[] { 1, 101, 301, 302 }, Cells<BasicShopCell>().Select(c => c.resItem.id).OrderBy(i => i));
        Tap(() => shop.OnClickTab((int)Scene_Shop.SkinTab.ZOMBIE));
        Assert.Equal(new[] { 2, 102 }, Cells<BasicShopCell>().Select(c => c.resItem.id).OrderBy(i => i));
        Tap(() => shop.OnClickTab((int)Scene_Shop.SkinTab.ACTION));
        // Single fails if the action tab shows more than one cell; that cell's button opens the
        // list of action cells checked next.
        Tap(() => Cells<ActionShopCell>().Single().OnShowActions());
        Assert.Equal(new[] { 7000, 7001 }, Cells<ActionCell>().Select(c => c.resItem.id).OrderBy(i => i));

        ClubTap(() => shop.OnClickMenu((int)Scene_Shop.Menu.CLUB));
        Tap(() => shop.OnClickTab((int)Scene_Shop.ClubTab.PET));
        Assert.Equal(501, Cells<BasicShopCell>().Single().resItem.id);

        // Back closes the action popup first, then goes back to the lobby.
        Tap(() => shop.OnBack());
        Tap(() => shop.OnBack());
        // Waits for the lobby to be found and the shop to be gone at the same time, so a
        // half-finished scene switch doesn't pass.
        Assert.True(RunUntil(() => Find<Scene_Lobby>() != null && Find<Scene_Shop>() == null));
    }


    [Fact]
    public void BuyAnItemWithGasAndAnEventItemWithMinerals()
    {
        Scene_Shop shop = OpenShop("shopbob");
        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.SKIN));
        Tap(() => Cell<BasicShopCell>(101).OnClickButton());
        // A gas purchase is confirmed through the left button of a three-button popup.
        Tap(() => Find<Popup_ThreeBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.hasValidItem(101)));
        // The price is checked on both sides: 30 gas leaves the client's cashMoney and, under the
        // lock, the server's.
        Assert.Equal(State.StartGas - 30, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        lock (Lobby.Server) Assert.Equal(State.StartGas - 30, Account("shopbob").player.@private.cashMoney);

        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.EVENT));
        Tap(() => Cell<EventShopCell>(801).OnClickButton());
        // The event item is confirmed in a two-button popup and paid from gameMoney, 100 minerals.
        Tap(() => Find<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.hasValidItem(801)));
        Assert.Equal(State.StartMinerals - 100, GameManager.Get().myPlayer.tplayer.@private.gameMoney);
        // Single fails unless the server holds exactly one event item, and its useCount must be 1.
        lock (Lobby.Server) Assert.Equal(1, Account("shopbob").player.@private.eventItems.Single().useCount);
    }

    [Fact]
    public void EquipASkinAndTakeOffAWing()
    {
        // The player starts owning 101 and 1301, with 1301 worn in the first avatar slot.
        Scene_Shop shop = OpenShop("shopcid", player =>
        {
            player.@private.items.Add(Owned(101));
            player.@private.items.Add(Owned(1301));
            player.@private.avatarIDs[0] = 1301;
        });
        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.SKIN));
        // Unlike in the purchase test, no popup is confirmed for the owned 101: the click alone
        // has to set humanAvatarID to 3.
        Tap(() => Cell<BasicShopCell>(101).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.humanAvatarID == 3));

        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.DECORATE));
        // Clicking the worn wing takes it off, so slot 0 returns to 0.
        Tap(() => Cell<BasicShopCell>(1301).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.avatarIDs[0] == 0));
        lock (Lobby.Server) Assert.Equal(new[] { 3, 0 }, new[] { Account("shopcid").player.@private.humanAvatarID, Account("shopcid").player.@private.avatarIDs[0] });
    }

    [Fact]
    public void UpgradeTheAccountAndUseTheLadderServices()
    {
        // The extra 1011 gets the same expiry Owned would give; one of the services uses it up, so
        // its count is expected to reach 0.
        Scene_Shop shop = OpenShop("shopdee", player => player.@private.items.Add(new TItem { dataID = 1011, count = 1, untilAt = Owned(1011).untilAt }));
        // For each banner: open it, confirm it, wait for the one-button result and close it.
        // Closing it before the next id means the next wait wants that id's own result and not a
        // popup left open.
        foreach (int id in new[] { 2001, 2005, 1011, 1002 })
        {
            Tap(() => Cell<BannerShopCell>(id).OnClickButton());
            Tap(() => Find<Popup_TwoBtn>().OnClickLeftButton());
            Assert.True(RunUntil(() => Find<Popup_OneBtn>() != null));
            Tap(() => Find<Popup_OneBtn>().OnClickButton());
        }
        TPlayerPrivate mine = GameManager.Get().myPlayer.tplayer.@private;
        // After the four services: exp bonus level 1, closet slot level 1, two closets and no 1011
        // left.
        Assert.Equal(new[] { 1, 1, 2, 0 }, new[] { mine.expBonusLevel, mine.closetSlotLevel, mine.closets.Count, mine.items.Single(i => i.dataID == 1011).count });
        // Across the four purchases gas drops by 10 and 30 and minerals by 100; the price of each
        // service is not checked on its own.
        Assert.Equal(new[] { State.StartGas - 10 - 30, State.StartMinerals - 100 }, new[] { mine.cashMoney, mine.gameMoney });
    }

    // The rename item's popups, up to the server's name check.
    static void AskForName(string name)
    {
        Tap(() => Cell<BannerShopCell>(1017).OnClickButton());
        // Popup is used rather than Find so that a text-entry popup isn't taken for the
        // confirmation.
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Type("_inputField", name);
        // AskForName ends with the submit tap, leaving the server's answer for the caller to
        // check.
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
    }

    [Fact]
    public void ChangeTheNickname()
    {
        OpenShop("shopeve");
        AskForName("Evelyn");
        // A two-button popup after the check means the name was accepted; its left button confirms
        // the paid rename.
        Assert.True(RunUntil(() => Popup<Popup_TwoBtn>() != null));
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@public.name == "Evelyn"));
        // The rename costs 50 gas.
        Assert.Equal(State.StartGas - 50, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        lock (Lobby.Server) Assert.Equal("Evelyn", Account("shopeve").player.@public.name);
    }

    // Picks the player's pet in the pet picker.
    static void SelectPet()
    {
        Assert.True(RunUntil(() => Popup<Popup_SelectPet>() != null));
        // Single fails unless the picker shows exactly one item cell, so the player must have one
        // pet.
        Tap(() => Popup<Popup_SelectPet>().GetComponentsInChildren<BasicShopCell>().Single(c => c.resItem != null).OnClickButton());
    }

    [Fact]
    public void BuyRenameAndColourAPet()
    {
        Scene_Shop shop = OpenShop("shopfay");
        ClubTap(() => shop.OnClickMenu((int)Scene_Shop.Menu.CLUB));
        Tap(() => shop.OnClickTab((int)Scene_Shop.ClubTab.PET));
        // With no pet yet, clicking the pet cell asks for a name, which is typed and submitted
        // before any wait.
        Tap(() => Cell<BasicShopCell>(501).OnClickButton());
        Type("_inputField", "Rex");
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
        // A pet count of 1 shows that the purchase and its naming went through.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.pets.Count == 1));
        // The name popup stays open after its callback: the player closes it.
        Tap(() => Popup<Popup_Input>().OnClickRightButton());

        // Each banner below acts on the single pet chosen in the picker.
        Tap(() => Cell<BannerShopCell>(5201).OnClickButton());
        SelectPet();
        Type("_inputField", "Max");
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.pets[0].name == "Max"));
        Tap(() => Popup<Popup_Input>().OnClickRightButton());
        // The picker stays open after the rename and is closed, so the next banner's picker is the
        // one Popup finds.
        Tap(() => Popup<Popup_SelectPet>().Close());

        Tap(() => Cell<BannerShopCell>(5202).OnClickButton());
        SelectPet();
        // The colour change is confirmed in a two-button popup, and a colour balloon appears once
        // it is applied.
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => Popup<Popup_ColorBalloon>() != null));
        TPet pet = GameManager.Get().myPlayer.tplayer.@private.pets.Single();
        // The test doesn't fix which colour is set, only that one was; the client's colorCode is
        // then compared with the server's.
        Assert.True(pet.nameColor > 0);
        // Three charges in the order the steps ran: 50, 10 and 10 gas.
        Assert.Equal(State.StartGas - 50 - 10 - 10, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        lock (Lobby.Server) Assert.Equal(pet.colorCode, Account("shopfay").player.@private.pets.Single().colorCode);
    }

    [Fact]
    public void SummonAPetAndSendItBack()
    {
        // AddPet runs on the server inside OpenShop's lock, so the player starts with one pet
        // named Rex.
        Scene_Shop shop = OpenShop("shopgus", player => Lobby.Server.AddPet(player, 501, "Rex"));
        ClubTap(() => shop.OnClickMenu((int)Scene_Shop.Menu.CLUB));
        Tap(() => shop.OnClickTab((int)Scene_Shop.ClubTab.PET));
        // Clicking an owned pet's cell toggles its state: 1 after the first click, 0 after the
        // second.
        Tap(() => Cell<BasicShopCell>(501).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.pets[0].state == 1));
        Tap(() => Cell<BasicShopCell>(501).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.pets[0].state == 0));
        lock (Lobby.Server) Assert.Equal(0, Account("shopgus").player.@private.pets[0].state);
    }

    [Fact]
    public void GetOnARideAndOff()
    {
        Scene_Shop shop = OpenShop("shophal", player =>
        {
            player.@private.items.Add(Owned(601, State.InfiniteDays));
            player.@private.rides.Add(new TRide { unitID = 601 });
        });
        // A menu with tabs opened first leaves the tabs' list shown, as the carport's refresh stops before it shows it.
        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.SKIN));
        ClubTap(() => shop.OnClickMenu((int)Scene_Shop.Menu.CLUB));
        Tap(() => shop.OnClickTab((int)Scene_Shop.ClubTab.CARPORT));
        // The ride toggles the same way as the pet: its state goes to 1 and back to 0.
        Tap(() => Cell<RideShopCell>(601).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.rides[0].state == 1));
        Tap(() => Cell<RideShopCell>(601).OnClickButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.rides[0].state == 0));
        lock (Lobby.Server) Assert.Equal(0, Account("shophal").player.@private.rides[0].state);
    }

    [Fact]
    public void SaveNameEmptyAndWearAClosetWhoseNamesStayShort()
    {
        Scene_Shop shop = OpenShop("shopivy", player =>
        {
            player.@private.items.Add(Owned(1301));
            player.@private.avatarIDs[0] = 1301;
        });
        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.LOCKER));
        // Clicking the first closet cell asks for a name and saves the worn wing, so wingID
        // becomes 1301.
        Tap(() => Cells<ClosetShopCell>().First().OnClickButton());
        Type("_inputField", "Sunday");
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.closets[0].wingID == 1301));
        // The input popup stays open after the save and is closed by hand.
        Tap(() => Popup<Popup_Input>().OnClickRightButton());

        Tap(() => Cells<ClosetShopCell>().First().SeeDetailButton());
        Tap(() => Find<Popup_ShopCloset>().OnNameChange());
        Type("_inputField", "Too long a name");
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
        // The over-long name is refused at once with a one-button popup, so no wait is needed; the
        // input popup stays open for the retry.
        Assert.NotNull(Popup<Popup_OneBtn>());
        Type("_inputField", "Monday");
        Tap(() => Popup<Popup_Input>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.closets[0].name == "Monday"));
        Tap(() => Popup<Popup_Input>().OnClickRightButton());

        // The server's slot is cleared first, so wearing the closet has something to change.
        lock (Lobby.Server) Account("shopivy").player.@private.avatarIDs[0] = 0;
        Tap(() => Find<Popup_ShopCloset>().OnUse());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.avatarIDs[0] == 1301));
        Tap(() => Find<Popup_ShopCloset>().OnClean());
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        // Cleaning empties the closet: wingID goes to -1 on the client and its name to an empty
        // string on the server.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.closets[0].wingID == -1));
        lock (Lobby.Server) Assert.Equal(string.Empty, Account("shopivy").player.@private.closets[0].name);
    }

    [Fact]
    public void DrawFromPacksAndOpenBoxes()
    {
        // The player is given 1000 gas so the pack's price can be checked against a known total.
        Scene_Shop shop = OpenShop("shopjay", player => player.@private.cashMoney = 1000);
        Tap(() => Cell<BannerShopCell>(1005).OnClickButton());
        Assert.Equal(2, Cells<GachaListCell>().Length);
        // The first of the pack's buy buttons is picked by its object name.
        Tap(() => UnityEngine.Object.FindObjectsOfType<BuyButton>().Single(b => b.name == "_buyBtn1").OnClick());
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => Popup<Popup_Gacha>() != null));
        // From 1000 gas down to 700: the pack costs 300.
        Assert.Equal(1000 - 300, GameManager.Get().myPlayer.tplayer.@private.cashMoney);
        // The draw popup is expected to be gone after eleven taps.
        for (int i = 0; i < 11; i++)
            Tap(() => Popup<Popup_Gacha>().OnClickButton());
        Assert.Null(Popup<Popup_Gacha>());
        Tap(() => shop.OnBack());

        Tap(() => Cell<BannerShopCell>(1065).OnClickButton());
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => Popup<Popup_AwesomeBox>() != null));
        Tap(() => Popup<Popup_AwesomeBox>().OnClickSetMoreButton());
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        // Minerals drop by 100 and then by 900, 1000 in all, which the server check states as
        // StartMinerals - 1000.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.gameMoney == State.StartMinerals - 100 - 900));
        lock (Lobby.Server) Assert.Equal(State.StartMinerals - 1000, Account("shopjay").player.@private.gameMoney);
    }

    static GasCell GasCell(int index)
    {
        // Steps the engine once so the gas popup's cells exist before they are looked up by index.
        UnityEngine.Engine.Step();
        return Popup<Popup_Gas>().GetComponentsInChildren<GasCell>()[index];
    }

    static int ServerGas(string id)
    {
        lock (Lobby.Server) return Account(id).player.@private.cashMoney;
    }

    // The store's answer to a paid purchase: its receipt, signed with the store's private key (StoreKey.txt).
    static void Paid(string sku, string order)
    {
        // The receipt is built by string concatenation, so sku and order must not contain quotes
        // or the JSON breaks.
        string receipt = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
        using (RSA key = RSA.Create())
        {
            // The key is read from the file's second line as a base64 PKCS#8 private key.
            key.ImportPkcs8PrivateKey(Convert.FromBase64String(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StoreKey.txt"))[1]), out _);
            // Signs the UTF-8 receipt bytes with SHA-1 and PKCS#1 v1.5 padding; the base64
            // signature is handed to TestSetPaid with the receipt.
            string signature = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(receipt), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            AndroidInAppPurchaseManager.Client.TestSetPaid(sku, receipt, signature);
        }
    }

    [Fact]
    public void BuyGasWithMoneyOnceItIsPaid()
    {
        OpenShop("shopkim");
        Tap(() => Find<Topbar>().OnClickCashCharge());
        // The store's answer is set before the buy tap, so the purchase finds it already paid.
        Paid("IAP_01", "shopkim-1");
        Tap(() => GasCell(0).OnClickBuy());
        // One IAP_01 purchase adds 100 gas.
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.cashMoney == State.StartGas + 100));
        // Gives the server time to record the purchase before its copy is read.
        Run(0.5);
        Assert.Equal(State.StartGas + 100, ServerGas("shopkim"));
    }

    [Fact]
    public void GiftGasToAPlayerFoundByNickname()
    {
        // Creates the receiving account first so the nickname lookup can find it.
        Account("shoplee");
        OpenShop("shopmay");
        Tap(() => Find<Topbar>().OnClickCashCharge());
        Tap(() => GasCell(0).OnClickGift());
        Tap(() => Popup<Popup_ChooseUser>().OnClickNickname());
        // The nickname is the capitalised id, as ATakenNicknameIsRefused also shows with Shoprob.
        Type("_nicknameField", "Shoplee");
        Tap(() => Popup<Popup_ChooseUser>().OnClickCheckNickname());
        Run(0.5);
        Tap(() => Popup<Popup_ChooseUser>().OnClickOK());
        Paid("IAP_01", "shopmay-1");
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        // The gift lands on the receiver, whose gas rises by 100, while the buyer's stays at the
        // start value.
        Assert.True(RunUntil(() => ServerGas("shoplee") == State.StartGas + 100));
        Assert.Equal(State.StartGas, ServerGas("shopmay"));
    }

    [Fact]
    public void BuyMineralsWithGas()
    {
        OpenShop("shopned");
        Tap(() => Find<Topbar>().OnClickMineralCharge());
        UnityEngine.Engine.Step();
        // The first mineral pack trades 10 gas for 1000 minerals.
        Tap(() => Popup<Popup_Mineral>().GetComponentsInChildren<MineralCell>()[0].OnClickBuy());
        Tap(() => Popup<Popup_TwoBtn>().OnClickLeftButton());
        Assert.True(RunUntil(() => GameManager.Get().myPlayer.tplayer.@private.gameMoney == State.StartMinerals + 1000));
        Assert.Equal(State.StartGas - 10, ServerGas("shopned"));
    }

    [Fact]
    public void FreeGasOffersNothingAndThereIsNothingToRestore()
    {
        OpenShop("shopoli");
        Tap(() => Find<Topbar>().OnClickFreeGas());
        // Each offer answers with a one-button popup, which is closed before the next offer.
        foreach (Action<Popup_OfferWall> offer in new Action<Popup_OfferWall>[] { p => p.OnClickFreeGas1(), p => p.OnClickFreeGas4() })
        {
            Tap(() => offer(Popup<Popup_OfferWall>()));
            Tap(() => Popup<Popup_OneBtn>().OnClickButton());
        }
        Tap(() => Find<Topbar>().OnClickSetting());
        Assert.True(RunUntil(() => Find<Scene_Setting>() != null));
        Tap(() => Find<Scene_Setting>().OnClickPurchaseRestoreButton());
        Run(0.5);
        // Nothing was bought, so the restore leaves the server's gas at the start value.
        Assert.Equal(State.StartGas, ServerGas("shopoli"));
    }

    // The rules the jobs rest on.

    [Fact]
    public void TooLittleGasIsRefusedByTheShop()
    {
        // With 20 gas the 30-gas item can't be bought, so a one-button popup appears instead of
        // the three-button confirmation.
        Scene_Shop shop = OpenShop("shoppam", player => player.@private.cashMoney = 20);
        Tap(() => shop.OnClickMenu((int)Scene_Shop.Menu.SKIN));
        Tap(() => Cell<BasicShopCell>(101).OnClickButton());
        Assert.NotNull(Popup<Popup_OneBtn>());
        Assert.Null(Popup<Popup_ThreeBtn>());
    }

    [Fact]
    public void ATakenNicknameIsRefused()
    {
        Account("shopquin");
        OpenShop("shoprob");
        AskForName("Shopquin");
        Assert.True(RunUntil(() => Popup<Popup_OneBtn>() != null));
        // A refusal shows only the one-button popup: no confirmation is offered, and the name
        // stays as it was on both sides.
        Assert.Null(Popup<Popup_TwoBtn>());
        Assert.Equal("Shoprob", GameManager.Get().myPlayer.tplayer.@public.name);
        lock (Lobby.Server) Assert.Equal("Shoprob", Account("shoprob").player.@public.name);
    }
}
