/*
 * Purchase handlers for the shop scene: each takes a ResourceItem, sometimes with a price and
 * price type, checks the item's type, id, player level or owned items, and then shows a confirm,
 * input or three-button popup with localized text. On confirmation, or at once for free items,
 * every path ends in SendBuyItemRequest, directly or through BuyItemDefault. The handlers read
 * shared state from myPlayer for levels and owned items, and from ResourceManager for upgrade caps
 * and item names. When Popup_Loading.Show runs varies: some paths call it before sending, some
 * after, and some never.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene_Shop : Scene_Base
{
    /// <summary>
    /// Option 0 is sent at once with no confirmation, and its last two arguments are 0, 0 rather
    /// than the -1, 0 used by most other paths.
    /// </summary>
    public void BuyGacha11Option0(ResourceItem item)
    {
        Popup_Loading.Show();
        SendBuyItemRequest(item.id, 0,
            null, null, null, 0, 0);
    }

    public void BuyGacha11Option1(ResourceItem item)
    {
        // The shown price is the option-0 unit price times ten, with the discount flag passed
        // through; a unit price of 30 shows 300.
        int price = GetItemPrice(item, 0, IsItemDiscounted(item)) * 10;
        string msg = string.Format(
            LocalizerUtility.Localized("420"),
            item.name, price);
        Singleton<PopupManager>.Get().ShowTwoBtnAlert(msg, (Panel_Alert.Callback)((alert, result) =>
        {
            SendBuyItemRequest(
                item.id,
                1,
                null, null, null, -1, 0);
            // The shop is redrawn at once, without waiting for the server reply.
            RefreshOnHandlePacket();
        }));
    }

    /// <summary>
    /// Null is ignored without a message. No loading popup is shown here, so callers that want one
    /// show it before calling, as the pack handlers do.
    /// </summary>
    public void BuyItemDefault(ResourceItem resItem)
    {
        if (resItem == null)
            return;

        SendBuyItemRequest(
            resItem.id, 0,
            null, null, null,
            -1, 0);
    }

    /// <summary>
    /// True only when the item is flagged isNewRecommendWithOption and at least one recommend
    /// option has type PET; the loop returns at the first PET. A null item or an empty option list
    /// gives false.
    /// </summary>
    private bool IsMultiRecommendItemWithPet(ResourceItem resItem)
    {
        if (resItem == null)
            return false;

        if (resItem.isNewRecommendWithOption == false)
            return false;

        for (int i = 0; i < resItem.recommendOptionList.Count; ++i)
        {
            var opt = resItem.recommendOptionList[i];

            if (opt.optionType != ResourceItem.RecommendOption.OptionType.PET)
                continue;

            return true;
        }

        return false;
    }

    public void BuyMultiRecommendItems(ResourceItem resItem)
    {
        // PETOption이 하나라도 있을 경우 이름 입력 하도록 할것.
        if (resItem == null)
            return;

        // With a PET option, the typed name goes out as the third argument, and the loading popup
        // appears after sending; the else branch shows it before sending.
        if (IsMultiRecommendItemWithPet(resItem))
        {
            Popup_Input.Show(
                LocalizerUtility.Localized("378"),
                enteredName =>
                {
                    SendBuyItemRequest(
                        resItem.id, 0, enteredName, null,
                        null,
                        -1, 0);

                    Popup_Loading.Show();
                });
        }
        else
        {
            Popup_Loading.Show();
            SendBuyItemRequest(
                resItem.id, 0, null, null,
                null, -1, 0);
        }
    }

    void BuyOlympicAwesomePack(ResourceItem resItem)
    {
        // Only item 1035 proceeds; any other id returns with no popup.
        if (resItem.id != 1035)
            return;

        Popup_Loading.Show();
        BuyItemDefault(resItem);
    }

    void BuyChildrenAwesomePack(ResourceItem resItem)
    {
        // Only item 1028 proceeds; any other id returns silently.
        if (resItem.id != 1028)
            return;

        Popup_Loading.Show();
        BuyItemDefault(resItem);
    }

    /// <summary>
    /// The price parameter only shapes the message: 30 days at price and 120 days at price * 3, so
    /// price 100 reads 100 for 30 days and 300 for 120.
    /// </summary>
    void BuyAccessory(ResourceItem resItem, int price)
    {
        int day0 = 30;
        int day1 = 120;
        string msg;
        var price1 = LocalizerUtility.Localized("361");
        var price3 = LocalizerUtility.Localized("362");
        var template = price1;
        // The lambda reads resItem only when invoked, so building it before the null check below
        // is harmless; other SendBuyItemRequest parameters take their defaults.
        System.Action Callback = () =>
        {
            Popup_Loading.Show();
            SendBuyItemRequest(resItem.id, eventBuy: 7);
        };

        if (resItem == null)
            return;

        if (resItem.type != ResourceItem.Type.ACCESSORY)
            return;

        // Free items skip the popup and send option 7 with explicit arguments.
        if (IsFreeItem(resItem))
        {
            Popup_Loading.Show();
            SendBuyItemRequest(resItem.id, 7, null, null,
                null, -1, 0);
            return;
        }

        msg = LocalizerUtility.Localized("921");

        // This tests the item's own price field, not the price parameter, to choose key 922 over
        // 921.
        if (resItem.price > 0)
        {
            msg = LocalizerUtility.Localized("922");
        }

        string msg1 = string.Format(msg, day0, price, day1, price * 3);

        // Callback is passed as the first action and a logging-only lambda as the second; the last
        // two arguments carry the strings from keys 361 and 362.
        Popup_ThreeBtn.Show(msg1, Callback, () =>
        {
            Debug.Log("구매");
        },null,null, template, price3);
    }

    void BuyUpgradeExp(ResourceItem resItem)
    {
        // Each upgrade handler compares the current level with the cap for its UpgradeType; at or
        // above the cap a one-button notice is shown and nothing is sent.
        int level = myPlayer.tplayer.GetDevelopInfo_exp_level();

        if (level >= ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Exp))
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("37"));
            return;
        }
        Popup_TwoBtn.Show(
            LocalizerUtility.Localized("96"),
            () =>
            {
                BuyItemDefault(resItem);
            }
        );
    }

    void BuyUpgradeMineral(ResourceItem resItem)
    {
        int level = myPlayer.tplayer.GetDevelopInfo_gold_level();
        // Same cap check as the exp upgrade, using the Gold type and notice key 107.
        if (level >= ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Gold))
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("107"));
            return;                // 최대 레벨입니다
        }
        Popup_TwoBtn.Show(LocalizerUtility.Localized("89"),
            () =>
            {
                BuyItemDefault(resItem);
            });
    }

    void BuyUpgradeCritical(ResourceItem resItem)
    {
        int level = myPlayer.tplayer.GetDevelopInfo_critical_level();
        // The lambda form is the same confirm-then-BuyItemDefault step as the other upgrades.
        if (level >= ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Critical))
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("119"));
            return;
        }
        Popup_TwoBtn.Show(
           LocalizerUtility.Localized("67"),
           () => BuyItemDefault(resItem));
    }

    void BuyUpgradeChattingMacroSlot(ResourceItem resItem, int price)
    {
        int level = myPlayer.tplayer.GetDevelopInfo_chat_level();
        if (level >= ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.ChatMacro))
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("112"));
            return;
        }
        // Here the price only fills the confirm text; the request itself carries no price.
        string msg = string.Format(LocalizerUtility.Localized("77"), price);
        Popup_TwoBtn.Show(msg, () => BuyItemDefault(resItem));
    }

    void BuyUpgradeClosetSlot(ResourceItem resItem, int price)
    {
        int level = myPlayer.tplayer.GetDevelopInfo_closet_level();
        // This notice reuses key 107, the same one as the mineral cap.
        if (level >= ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.Closet))
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("107"));
            return;
        }
        string msg = string.Format(LocalizerUtility.Localized("76"), price);
        Popup_TwoBtn.Show(msg, () => BuyItemDefault(resItem));
    }

    void BuyResetLadderID(ResourceItem resItem)
    {
        // Ticket 1011 must be owned: a missing item shows notice 39, and an owned item with count
        // 0 shows notice 604.
        var item = myPlayer.getItem(1011); //레더점수 초기화 티켓
        if (item == null)
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("39"));
            return;
        }

        int itemCount = myPlayer.getItem(1011) != null ? myPlayer.getItem(1011).count : 0;
        if (itemCount == 0)
        {
            Popup_OneBtn.Show(LocalizerUtility.Localized("604"));
            return;
        }

        Popup_TwoBtn.Show(LocalizerUtility.Localized("605"), () =>
         {
             // Only the id is passed, so the remaining parameters take their defaults; the loading
             // popup follows the send.
             SendBuyItemRequest(resItem.id);
             Popup_Loading.Show();
         });
    }

    void BuyRecoverLadder(ResourceItem resItem)
    {
        Popup_TwoBtn.Show(LocalizerUtility.Localized("475"), () =>
         {
             SendBuyItemRequest(resItem.id);
             Popup_Loading.Show();
         });
    }

    /// <summary>
    /// Confirm first, then ask for a nickname. The result goes to CheckNickname, not to a buy
    /// request.
    /// </summary>
    void Rename()
    {
        Popup_TwoBtn.Show(LocalizerUtility.Localized("432"), () =>
        {
            Popup_Input.Show(LocalizerUtility.Localized("326"), (string nickname) =>
            {
                // Newlines are stripped, so "ab\ncd" becomes "abcd"; input that was only newlines
                // ends up empty and is dropped.
                nickname = nickname.Replace("\n", string.Empty);
                if (nickname.Length < 1)
                    return;

                CheckNickname(nickname);
            }, null, LocalizerUtility.Localized("433"), null);
        });
    }

    /// <summary>
    /// All three guards must pass: non-null, type PET_ETC and id 5200; otherwise it returns
    /// silently.
    /// </summary>
    private void BuyPetFood(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        if (resItem == null)
        {
            return;
        }

        if (resItem.type != ResourceItem.Type.PET_ETC)
        {
            return;
        }

        if (resItem.id != 5200)
        {
            return;
        }

        // The price type's enum name is itself used as the localization key for the currency
        // label.
        string msg = string.Format(LocalizerUtility.Localized("530"), price, LocalizerUtility.Localized(priceType.ToString()));
        Popup_TwoBtn.Show(msg, () => BuyItemDefault(resItem));
    }

    void BuyAction(ResourceItem resItem, int price)
    {
        if (resItem == null)
            return;

        //해당 상점이 행동 상점일 때
        if (resItem.type != ResourceItem.Type.ACTION)
            return;

        string tempMessage;
        //개인보기(5019)를 소유하지 않은 유저
        if (!GameManager.Get().myPlayer.hasValidItem(5019))
        {
            //단순 결제 창
            tempMessage = Utility.ToUguiFormat(string.Format(LocalizerUtility.Localized("25"), price));
        }
        else
        {
            //개인보기 스킬 제거 후 다시 결제해달라는 팝업창.
            tempMessage = Utility.ToUguiFormat(string.Format(LocalizerUtility.Localized("63"), ResourceManager.Get().getItemByID(5019).name));
        }
        Popup_TwoBtn.Show(tempMessage, () => BuyItemDefault(resItem));
    }

    void BuyFashionShow(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        if (resItem == null)
            return;

        if (resItem.type != ResourceItem.Type.FASHION_SHOW)
            return;

        // Arguments are the item's setItemDay, the price, and the currency label, key 918 for Gas
        // and 917 otherwise; ToUguiFormat runs after formatting.
        string tempMessage = string.Format(LocalizerUtility.Localized("1029"), resItem.setItemDay, price, priceType == ResourceItem.PriceType.Gas ? LocalizerUtility.Localized("918") : LocalizerUtility.Localized("917"));
        tempMessage = Utility.ToUguiFormat(tempMessage);
        Popup_TwoBtn.Show(tempMessage, () =>
                                       {
                                           BuyItemDefault(resItem);
                                       });
    }

    void BuyRide(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        if (resItem == null)
            return;

        if (resItem.type != ResourceItem.Type.RIDE)
            return;

        // Currency label key 902 for Gas and 901 otherwise.
        string msg = Utility.ToUguiFormat(string.Format(LocalizerUtility.Localized("479"), price, LocalizerUtility.Localized((priceType == ResourceItem.PriceType.Gas ? "902" : "901"))));
        Popup_TwoBtn.Show(msg, () => BuyItemDefault(resItem));
    }

    void BuyZombiePotion(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        // There is no null or type guard; resItem is used only inside BuyItemDefault, which
        // returns on null.
        string msg = string.Format(LocalizerUtility.Localized("473"), price, LocalizerUtility.Localized(priceType.ToString()));
        Popup_TwoBtn.Show(msg, () =>
        {
            BuyItemDefault(resItem);
        });
    }

    void BuyExpBoost(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        // Same confirm pattern as the zombie potion, with message key 481.
        string msg = string.Format(LocalizerUtility.Localized("481"), price, LocalizerUtility.Localized(priceType.ToString()));
        Popup_TwoBtn.Show(msg, () =>
            {
                BuyItemDefault(resItem);
            });
    }

    void BuyMineralBoost(ResourceItem resItem, int price, ResourceItem.PriceType priceType)
    {
        // Same pattern again, with message key 708.
        string msg = string.Format(LocalizerUtility.Localized("708"), price, LocalizerUtility.Localized(priceType.ToString()));
        Popup_TwoBtn.Show(msg, () =>
        {
            BuyItemDefault(resItem);
        });
    }

    void BuyItemETC(ResourceItem resItem, int price)
    {
        int day0 = 30;
        int day1 = 120;
        // Same 30-day and 120-day pricing as accessories, so price 50 reads 50 and 150. There is
        // no type check, and neither path shows a loading popup.
        string msg = string.Format(LocalizerUtility.Localized("503"), day0, price, day1, price * 3);
        var title = LocalizerUtility.Localized("504");
        var btnText = LocalizerUtility.Localized("509");
        System.Action callback = () =>
        {
            SendBuyItemRequest(resItem.id, eventBuy: 7);
        };

        if (resItem == null)
            return;

        // Free items send option 7 at once and skip the three-button popup.
        if(IsFreeItem(resItem))
        {
            SendBuyItemRequest(resItem.id, 7, null, null,
                null, -1, 0);
            return;
        }

        Popup_ThreeBtn.Show(msg, callback,
            () =>
            {
                Debug.Log("구매");
            }, null, null, title, btnText);
    }

    void BuyPet(ResourceItem resItem)
    {
        // The name is always requested. Unlike the multi-recommend path, the last argument is 7,
        // and the loading popup appears after sending.
        Popup_Input.Show(LocalizerUtility.Localized("378"), (enteredName) =>
        {
            SendBuyItemRequest(resItem.id, 0, enteredName, null, null, -1, 7);
            Popup_Loading.Show();
        });
    }
}
