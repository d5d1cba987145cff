/*
 * Builds the single-player load and menu panel. Refresh spawns one InventoryItemPrefab per revive
 * item from the mode manager, records whether every item is held, and sets the alert, retry label
 * and gas readout to match. The button handlers then send GIVE_ASK or START_GAME packets, or close
 * the panel through the Panel_SingleGamePanel stored by OnShow, so OnShow must run before any
 * handler that uses _panel. The cancel button's action depends on cancelButtonType, which only
 * Refresh sets, and the chat toggle writes a flag shared on GameManager.
 */
using System.Collections.Generic;
using lesiam;
using ProtoBuf;
using UnityEngine;

public class SinglePanelObject : MonoBehaviour
{
    private const string CANCEL = "Cancel";
    private const string QUIT = "StoryMode_Quit";
    private const string ITEM_ENOUGH = "StoryMode_Item_Enough";
    private const string ITEM_NOT_ENOUGH = "StoryMode_Item_Not_Enough";
    private const string RETRY_WITH_GAS = "StoryMode_Retry_With_Gas";
    private const string RETRY = "StoryMode_Retry";
    private const string PLAYER_GAS = "StoryMode_PlayerGas";
    private const string ASK_QUIT = "StoryMode_Quit_Game";
    private const string LOAD = "StoryMode_Load";

    /// <summary>
    /// Rows spawned by the last load-type Refresh; the next one destroys and clears them so rows do
    /// not pile up.
    /// </summary>
    private List<InventoryItemPrefab> _reviveitems = new List<InventoryItemPrefab>();

    public enum CancelButtonType
    {
        CANCEL,
        QUIT,
    }

    public enum RetryButtonType
    {
        NO_GAS,
        WITH_GAS,
    }

    //Revive Item List
    [SerializeField] private GameObject reviveItems;
    [SerializeField] private UILabel reviveItemAlert;
    [SerializeField] private UILabel retryButtonText;
    [SerializeField] private UILabel cancelButtonText;
    [SerializeField] private InventoryItemPrefab InventoryItemPrefab;
    [SerializeField] private UISprite bonus;
    [SerializeField] private UILabel playerGas;


    /// <summary>
    /// Set by Refresh to CANCEL in the lobby and QUIT otherwise; read by
    /// OnClickMultiFunctionCancel.
    /// </summary>
    private CancelButtonType cancelButtonType;
    [SerializeField] private UIImageButton retryButton;

    [SerializeField]
    private UIOnOffButton _chatOnOffButton;
    private Panel_SingleGamePanel _panel;

    /// <summary>
    /// True only when every listed revive item is held, and also true when the list is null or
    /// empty; decides whether retry needs gas.
    /// </summary>
    private bool _canReviveWithItem;

    /// <summary>
    /// Acts only while the object is inactive, so a repeated call while shown neither refreshes nor
    /// replaces the stored panel.
    /// </summary>
    public void OnShow(bool isLobby, Panel_SingleGamePanel panel, int type)
    {
        if(!Utility.IsActive(this))
        {
            this._panel = panel;
            Refresh(isLobby, panel, type);
            Utility.SetActive(this, true);
        }
    }

    private List<ResourceItem> _reviveItemList;

    /// <summary>
    /// Only the COST_NEED_LOAD and MENU types change anything; any other type leaves the panel as
    /// it was.
    /// </summary>
    public void Refresh(bool isLobby, Panel_SingleGamePanel panel, int type)
    {
        string alertMsg;
        if (type == Panel_SingleGamePanel.PanelType.COST_NEED_LOAD)
        {
            alertMsg = LocalizerUtility.Localized(RETRY);
            if (isLobby)
            {
                cancelButtonType = CancelButtonType.CANCEL;
                cancelButtonText.text = LocalizerUtility.Localized(CANCEL);
            }
            else
            {
                // Outside the lobby the cancel button becomes quit and the alert text switches to
                // the quit question.
                cancelButtonType = CancelButtonType.QUIT;
                cancelButtonText.text = LocalizerUtility.Localized(QUIT);
                alertMsg = LocalizerUtility.Localized(ASK_QUIT);
            }

            int i = 0;
            while (i < _reviveitems.Count)
            {
                // Old rows are removed at once, before new ones are parented under the same
                // container.
                DestroyImmediate(_reviveitems[i].gameObject);
                i++;
            }
            _reviveitems.Clear();
            _reviveItemList = panel.modeManager.reviveItemList;

            Utility.SetActive(playerGas, false);
            Utility.SetActive(bonus, false);

            // Starts true and is ANDed with each item's check, so one missing item makes it false;
            // with no items it stays true.
            _canReviveWithItem = true;

            if (_reviveItemList != null)
            {
                int j = 0;
                while (j < _reviveItemList.Count)
                {
                    ResourceItem resourceItem = _reviveItemList[j];
                    InventoryItemPrefab inventoryItemPrefab = Instantiate(this.InventoryItemPrefab);
                    inventoryItemPrefab.transform.SetParent(this.reviveItems.transform);
                    inventoryItemPrefab.transform.localScale = Vector3.one;
                    inventoryItemPrefab.transform.localPosition = Vector3.zero;
                    Utility.SetActive(inventoryItemPrefab, true);
                    InventoryItemPrefab inventoryItemPrefab2 = inventoryItemPrefab.GetComponent<InventoryItemPrefab>();
                    bool hasReviveItem = panel.modeManager.HasEnoughReviveItem(resourceItem, 1);
                    inventoryItemPrefab2.Init(resourceItem, global::InventoryItemPrefab.PrefabType.ON_LOAD_PANEL, hasReviveItem);
                    if (j == 0)
                    {
                        // Only the first row is shifted left, by 35 per extra item: with three
                        // items it sits at x = -70, while later rows keep the zero position set
                        // above.
                        inventoryItemPrefab.transform.localPosition = new Vector3(-35 * (_reviveItemList.Count - 1),
                            inventoryItemPrefab.transform.localPosition.y, inventoryItemPrefab.transform.localPosition.z);
                    }
                    _canReviveWithItem &= hasReviveItem;
                    _reviveitems.Add(inventoryItemPrefab2);
                    j ++;
                }
            }

            // Default retry label at size 24; replaced below by the gas-cost text at size 22 when
            // items are lacking and the mode's needGasAmount is positive.
            retryButtonText.text = LocalizerUtility.Localized(LOAD);
            retryButtonText.fontSize = 24;

            // When all items are held the alert is grey, and the gas readout and bonus sprite stay
            // hidden from the reset above.
            if (_canReviveWithItem)
            {
                reviveItemAlert.text = string.Format(LocalizerUtility.Localized(ITEM_NOT_ENOUGH), alertMsg);
                reviveItemAlert.color = new Color32(0x73, 0x73, 0x73, 0xFF);
            }
            else
            {
                // Otherwise the alert turns red and the player's current cashMoney is shown, plus
                // the bonus sprite if the mode info sets reviveItemBonus.
                reviveItemAlert.text = string.Format(LocalizerUtility.Localized(ITEM_ENOUGH), alertMsg);
                reviveItemAlert.color = new Color32(0xFF, 0x2D, 0x2D, 0xFF);
                Utility.SetActive(playerGas, true);
                int gas = GameManager.Get().myPlayer.tplayer.@private.cashMoney;
                playerGas.text = string.Format(LocalizerUtility.Localized(PLAYER_GAS), gas);
                Utility.SetActive(bonus, panel.modeManager.GetModeInfo().reviveItemBonus);
                if (panel.modeManager.GetModeInfo().needGasAmount > 0)
                {
                    retryButtonText.text =
                        string.Format(LocalizerUtility.Localized(RETRY_WITH_GAS), panel.modeManager.GetModeInfo().needGasAmount, alertMsg);
                    retryButtonText.fontSize = 22;
                }
            }
        }
        else if (type == Panel_SingleGamePanel.PanelType.MENU)
        {
            // MENU only syncs the chat toggle with the GameManager flag.
            _chatOnOffButton.SetValue(GameManager.Get().SingleModeChatOn);
        }
    }

    public void OnClickLoadPanelRetry()
    {
        // With all revive items held the gas check is skipped; otherwise a player whose cashMoney
        // is below needGasAmount gets a one-button alert (account type 4) or the gas popup, and no
        // request is sent.
        if(!_canReviveWithItem)
        {
            if (GameManager.Get().myPlayer.tplayer.@private.cashMoney < this._panel.modeManager.GetModeInfo().needGasAmount)
            {
                if (GameManager.Get().accountType == 4)
                {
                    Singleton<PopupManager>.Get().ShowOneBtnAlert(LocalizerUtility.Localized(RETRY_WITH_GAS), null);
                }
                else
                {
                    Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Gas>(PopupManager.Type.Popup_Gas, true, true);
                }
                return;
            }
        }
        // Reached when all items are held or the player has enough cashMoney.
        SendGiveAskPacket(0);
    }

    public void OnClickFirstStart()
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.START_GAME;
        StartGame startGame = new StartGame();
        // The two start handlers differ only in isSingleStart; both hide this object and close the
        // panel after sending.
        startGame.isSingleStart = true;
        Utility.AppendValue(packet, startGame);
        ClientManager.SendPacket(packet, true);
        OnClickLoadPanelCancel();
    }
    
    public void OnClickNormalQuitLoadStart()
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.START_GAME;
        StartGame startGame = new StartGame();
        startGame.isSingleStart = false;
        Utility.AppendValue(packet, startGame);
        ClientManager.SendPacket(packet, true);
        OnClickLoadPanelCancel();
    }

    public void OnClickLoadPanelCancel()
    {
        // Uses the _panel stored by OnShow, which must have run first.
        Utility.SetActive(this, false);
        _panel.OnClose();
    }

    public void OnClickLoadPanelQuit()
    {
        SendGiveAskPacket(1);
    }

    public void OnClickMultiFunctionCancel()
    {
        // Routes by the type chosen in the last Refresh; before any load-type Refresh it holds the
        // enum default, CANCEL.
        if(cancelButtonType == CancelButtonType.CANCEL)
        {
            OnClickLoadPanelCancel();
        }
        else if(cancelButtonType == CancelButtonType.QUIT)
        {
            OnClickLoadPanelQuit();
        }
    }


    private void SendGiveAskPacket(int type)
    {
        Scene_Game.Get().showLoadingAlert(null);

        Packet packet = new Packet();
        packet.type = Packet.Type.GIVE_ASK;

        GiveAsk giveAsk = new GiveAsk();
        // askType is the only payload: 0 comes from retry, 1 from quit.
        giveAsk.askType = type;

        Utility.AppendValue(packet, giveAsk);
        ClientManager.SendPacket(packet, true);
    }

    public void OnSingleModeChatOn()
    {
        SingleModeChatOption(true);
    }

    public void OnSingleModeChatOff()
    {
        SingleModeChatOption(false);
    }

    private void SingleModeChatOption(bool value)
    {
        // The flag is written first because the chat manager's visibility is read back from it;
        // the toggle button is set directly here rather than through Refresh.
        GameManager.Get().SingleModeChatOn = value;
        _chatOnOffButton.SetValue(value);
        Utility.SetActive(_panel.scene.chattingManager, GameManager.Get().SingleModeChatOn);
    }

    public void OnClickGoToWaitingRoom()
    {
        Singleton<PopupManager>.Get().ShowTwoBtnAlert(LocalizerUtility.Localized("Story_Mode_message_event"), (alert, result) =>
        {
            // Only result 1 sends the event with type 65 and closes the panel; any other result
            // leaves the panel open.
            if(result == 1)
            {
                Packet.Type type = Packet.Type.FIRE_CUSTOM_EVENT;
                FireCustomEvent toSend = new FireCustomEvent();
                toSend.type = 65;
                ClientManager.SendPacket(type, toSend);
                _panel.OnClose();
            }
        });
    }
}
