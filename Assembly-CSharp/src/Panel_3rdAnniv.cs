/*
 * Event popup where the player spends tickets of item TICKET_ID on one of the SetType sets.
 * OnEnable shows the local ticket count, resets every cell to zeros and sends an empty event
 * query; Refresh then fills the ticket count and cells from a list of numbers. A cell opens the
 * entry popup through OpenEntryPopup, which records the chosen set. OnEntry parses the typed
 * amount, checks it against the tickets held and sends it with the set index through EntryTo.
 * OnBack closes the entry popup before the panel itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_3rdAnniv : PopupPanel
{
    public enum SetType
    {
        NAMDONGJIN = 0,
        LEEYURI,
        KIMJUNHO,
        JUNGYESEUL,
        KONARAE,
        JEONGDONGSEOK,
        KWAKJUNHYUNG
    }

    private const int TICKET_ID = 5016;
    
    [SerializeField] private UILabel _myTicketCount;
    [SerializeField] private Cell_3rdAnniv[] _cells;
    [SerializeField] private GameObject _entryPopup;
    [SerializeField] private UISprite _setImage;
    [SerializeField] private UILabel _popupTotalCount;
    [SerializeField] private UILabel _popupMyCount;
    [SerializeField] private UILabel _entryLabel;
    [SerializeField] private UIInput _input;
    
    /// <summary>
    /// Set by OpenEntryPopup and sent by OnEntry, so OnEntry relies on the popup having been opened
    /// first.
    /// </summary>
    private SetType _curEntryType;
    /// <summary>
    /// Amount parsed by CheckInputValid; it is 0 when the text is empty or not a number.
    /// </summary>
    private int _curCount;

    private void OnEnable()
    {
        base.OnEnable();

        // A missing item counts as zero tickets.
        var myTicketCount = GameManager.Get().myPlayer.getItem(TICKET_ID) == null ?
            0 : GameManager.Get().myPlayer.getItem(TICKET_ID).count;
        _myTicketCount.text = string.Format(LocalizerUtility.Localized("Ticket_remain_n"), myTicketCount);

        for (int i = 0; i < _cells.Length; i++)
        {
            // Cells show 0 and 0 until Refresh supplies real values.
            _cells[i].Init(this, 0, 0);
        }

        RequestEventCount();
    }

    public void Refresh(List<int> param)
    {
        // param[0] is the ticket count, and the list needs at least _cells.Length + 8 entries.
        _myTicketCount.text = string.Format(LocalizerUtility.Localized("TEXT_EVENT_TICKET_COUNT"), param[0]);

        for (int i = 0; i < _cells.Length; i++)
        {
            // Each cell takes the entries at i+1 and i+8. With seven cells, cell 0 reads param[1]
            // and param[8], and cell 6 reads param[7] and param[14].
            _cells[i].Init(this, param[i + 1], param[i + 8]);
        }
    }

    public void OpenEntryPopup(SetType type, string totalCount, string myCount)
    {
        _entryPopup.SetActive(true);

        _curEntryType = type;
        // Sprite names follow the enum index, so the fourth value gives "set3".
        _setImage.spriteName = "set" + (int) type;

        _popupTotalCount.text = totalCount;
        _popupMyCount.text = myCount;

        _input.value = _entryLabel.text = string.Empty;
        _curCount = 0;
    }

    public void CheckInputValid()
    {
        int input;
        _curCount = 0;
        // Reads the label rather than the input. Text such as "12" gives 12, while "abc" or a
        // number beyond int range gives 0.
        bool parse = Int32.TryParse(_entryLabel.text, out input);
        if (parse)
            _curCount = input;

        // The field is cleared after every check, so a rejected amount has to be typed again.
        _input.value = _entryLabel.text = string.Empty;
    }
    
    public void OnEntry()
    {
        CheckInputValid();

        // Zero and negative amounts such as "-3" are rejected here.
        if (_curCount <= 0)
        {
            Singleton<PopupManager>.Get().ShowOneBtnAlert(LocalizerUtility.Localized("TICKET_INVALID_INPUT"));
            return;
        }

        var ticket = GameManager.Get().myPlayer.getItem(TICKET_ID);
        int ticketCount = ticket == null ? 0 : ticket.count;

        // Example: holding 5 tickets and entering 8 shows the not-enough alert with 5.
        if (_curCount > ticketCount)
        {
            Singleton<PopupManager>.Get().ShowOneBtnAlert(string.Format(LocalizerUtility.Localized("TICKET_NOT_ENOUGH"),
                ticketCount));
            return;
        }

        EntryTo((int)_curEntryType, _curCount);
        OnCloseEntryPopup();
    }

    /// <summary>
    /// Sends the same event query as RequestEventCount, but with params [setType, count].
    /// </summary>
    private void EntryTo(int setType, int count)
	{
		var packet = new lesiam.Packet();
        packet.type = lesiam.Packet.Type.MyQueryEvent;
		var arg = new lesiam.CustomLobbyEvent();
        arg.type = 2;
		arg.@params.Add(setType);
        arg.@params.Add(count);
        Utility.AppendValue(packet, arg);
        ClientManager.SendPacket(packet, true);
    }
    
    /// <summary>
    /// Event query of type 2 with no params.
    /// </summary>
    private void RequestEventCount()
    {
        var packet = new lesiam.Packet();
        packet.type = lesiam.Packet.Type.MyQueryEvent;
        var arg = new lesiam.CustomLobbyEvent();
        arg.type = 2;
        Utility.AppendValue(packet, arg);
        ClientManager.SendPacket(packet, true);
    }

    public void OnCloseEntryPopup()
    {
        _entryPopup.SetActive(false);
    }
    
    public void OnClose()
    {
        Utility.SetActive(this, false);
    }
    
    public override bool OnBack()
    {
        // An open entry popup is closed first, and the panel stays open.
        if (Utility.IsActive(_entryPopup))
        {
            OnCloseEntryPopup();
            return true;
        }
        
        if (isOpen == false) return false;
        OnClose();
        return true;
    }
}
