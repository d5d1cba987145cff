/*
 * Runs a report popup with two modes, chat report and room report, chosen by an int passed to
 * Show. Show records the mode in _type, hides both sub-panels, then fills the matching one from
 * GameManager data and activates it; a refused request (room already reported, chat report limit
 * reached) shows an alert instead. OnClickOk forwards to the mode's handler, which asks for a
 * yes/no confirmation, and only a yes builds the lesiam report and sends it through ClientManager.
 * SetRoomInfo must run before a room report so _roomInfo holds the target.
 */
using lesiam;
using UnityEngine;
using System.Collections.Generic;

public class Panel_Report : PopupPanel {
    /// <summary>
    /// Mode constants compared against _type; ROOM_REPORT has no initializer, so it is 0, and
    /// CHAT_REPORT is 1.
    /// </summary>
    public class ReportType{
        public static int ROOM_REPORT;
        public static int CHAT_REPORT = 1;
    }
    
    
    [SerializeField]
    private UIInput _chatExplainInput;              //  신고사유 임의 설명 인풋필드
    
    [SerializeField]
    private UIInput _roomExplainInput;              //  신고사유 임의 설명 인풋필드

    [SerializeField]
    private UIScrollablePopupList _chatReportUserList;              // 신고 팝업리스트 - 신고받을사람

    [SerializeField]
    private UIScrollablePopupList _chatReportReasonList;            // 신고 팝업리스트 - 신고사유

    [SerializeField]
    private UILabel _roomName;              // 방이름

    [SerializeField]
    private UILabel _masterName;              //  방장 이름

    [SerializeField]
    private UIScrollablePopupList _roomReportReasonList;            // 방 신고 팝업리스트 - 신고사유 

    [SerializeField]
    private GameObject chatReportPanel;     //  채팅 신고창

    [SerializeField]
    private GameObject roomReportPanel;     //  방 신고창
    /// <summary>
    /// Target of a room report, filled by SetRoomInfo and read again when the confirmation callback
    /// builds the packet.
    /// </summary>
    private RoomInfo _roomInfo = new RoomInfo();
    /// <summary>
    /// Chats captured when the chat report opens; both the user list and the sent packet are built
    /// from this list, so the set of entries stays the same even if GameManager's list changes
    /// while the popup is open.
    /// </summary>
    private List<ReportChat> copiedReportChats = new List<ReportChat>();

    /// <summary>
    /// Current mode; -1 until Show runs, which matches neither constant, so ShowPanel and OnClickOk
    /// do nothing mode-specific before then.
    /// </summary>
    private int _type = -1;

    public void Show(int type){
        // A second request while the popup is visible is ignored, so an open form is not reset
        // mid-edit.
        if (Utility.IsActive(this.gameObject))
        {
            return;
        }
        
        _type = type;
        // Both sub-panels are hidden first; ShowPanel later turns on only the one for _type, and a
        // refused request leaves both off.
        ResetPanels();
        if (type == ReportType.CHAT_REPORT)
        {            
            HandleChatReport();
        }
        else if (type == ReportType.ROOM_REPORT)
        {   
            HandleRoomReport();
        }
    }
    public void ShowChatReport()
    {
        Show(ReportType.CHAT_REPORT);
    }
    
    
    public void ShowRoomReport()
    {
        Show(ReportType.ROOM_REPORT);
    }

    private void HandleRoomReport()
    {
        if (_roomInfo == null)
        {
            return;
        }

        // OnClickRoomAgreement adds each sent room ID to reportedRoom, so a room found there gets
        // the already-sent alert and the form is not shown.
        if (GameManager.Get().reportedRoom.Contains(_roomInfo.roomID))
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("SENDED_ROOM_REPORT"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        _roomReportReasonList.items.Clear();
        // Keys REPORT_ROOM_BECAUSE0 to REPORT_ROOM_BECAUSE3 give four reasons; the first is
        // preselected so the value is never empty.
        for (int i = 0; i < 4; i++)
        {
            _roomReportReasonList.items.Add(LocalizerUtility.Localized("REPORT_ROOM_BECAUSE" + i));
        }
        _roomReportReasonList.value = _roomReportReasonList.items[0];
                    
        _roomName.text = _roomInfo.roomName;
        _masterName.text = _roomInfo.masterName;
        _roomExplainInput.defaultText = LocalizerUtility.Localized("EXPLAIN_REASON");
        
        ShowPanel();
    }

    /// <summary>
    /// Stores the target for the next room report; call it before ShowRoomReport, since
    /// HandleRoomReport and the sent packet read these fields.
    /// </summary>
    public void SetRoomInfo(long roomID, string roomName, string masterName)
    {
        if (_roomInfo == null)
        {
            _roomInfo = new RoomInfo();
        }
        _roomInfo.roomID = roomID;
        _roomInfo.roomName = roomName;
        _roomInfo.masterName = masterName;
    }

    void ResetPanels(){
        chatReportPanel.SetActive(false);
        roomReportPanel.SetActive(false);
    }


    // -----------------------------------------------------------------
    //  Function : ShowPanel
    //  Desc : 창을 보입니다
    //
    //
    // ------------------------------------------------------------------
    void ShowPanel(){

        // Activates the popup root, then only the sub-panel that matches _type.
        this.gameObject.SetActive(true);
        if (_type == ReportType.CHAT_REPORT)
        {
            chatReportPanel.SetActive(true);
        }
        else if (_type == ReportType.ROOM_REPORT)
        {
            roomReportPanel.SetActive(true);
        }
    }

    

    private void HandleChatReport()
    {
        copiedReportChats.Clear();
        
        // The form opens only while ChatReportCount is below 5; from 5 on, an alert explains the
        // limit and the popup stays hidden.
        if(GameManager.Get().ChatReportCount < 5)
        {
            for (int i = 0; i < GameManager.Get().reportChatObjects.Count; i++)
            {
                copiedReportChats.Add(GameManager.Get().reportChatObjects[i]);
            }
        
            _chatReportUserList.items.Clear();
            _chatReportUserList.value = string.Empty;
            // Example: chats from A, the local player, A and B yield the list A, B, with A
            // preselected.
            for (int i = 0; i < copiedReportChats.Count; i++)
            {
                if (!_chatReportUserList.items.Contains(copiedReportChats[i].Name) && copiedReportChats[i].Name != string.Empty && copiedReportChats[i].Name != GameManager.Get().myPlayer.tplayer.@public.name)   // 대화목록에 없고, 빈스트링도 아니고, 자기자신도 아니면 반영
                {
                    _chatReportUserList.items.Add(copiedReportChats[i].Name);
                    // The first name added becomes the default choice. If no name passes, the
                    // value stays empty and the OK check sees it as empty.
                    if (_chatReportUserList.items.Count == 1)
                    {
                        _chatReportUserList.value = _chatReportUserList.items[0];
                    }
                }
            }
            _chatReportReasonList.items.Clear();      
            // Keys CHAT_REPORT_0 to CHAT_REPORT_5 give six reasons; the first is preselected.
            for (int i = 0; i < 6; i++)
            {
                _chatReportReasonList.items.Add(LocalizerUtility.Localized("CHAT_REPORT_" + i.ToString()));
            }
            _chatReportReasonList.value = _chatReportReasonList.items[0];

            
            _chatExplainInput.defaultText = LocalizerUtility.Localized("CHAT_REPORT_EXPLAIN");
            ShowPanel();

        }
        else
        {
            // Every alert opened by this class gets the same black outline with a 2 by 2 offset,
            // set on the returned Panel_Alert.
            Panel_Alert alert = GameManager.Get().showAlert(LocalizerUtility.Localized("CHAT_REPORT_COUNT_OVER"), Panel_Alert.ButtonType.OKAY, null);
            alert.messageLabel.effectStyle = UILabel.Effect.Outline;
            alert.messageLabel.effectColor = Color.black;
            alert.messageLabel.effectDistance = new Vector2(2,2);

        }
        
    }

    /// <summary>
    /// The popup closes right after the handler runs; the confirmation alert and its callback
    /// outlive it, and the callback still reads this component's fields and lists.
    /// </summary>
    public void OnClickOk()
    {
        if (_type == ReportType.CHAT_REPORT)
        {
            OnClickChatReportOK();
        }
        else if (_type == ReportType.ROOM_REPORT)
        {
            OnClickRoomReportOK();            
        }

        this.gameObject.SetActive(false);
    }

    void OnClickRoomReportOK()
    {
        // Result 1 is the yes answer here; any other result sends nothing.
        Panel_Alert alert = GameManager.Get().showAlert(LocalizerUtility.Localized("CHAT_REPORT_YESORNO"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert popup, int result) {
           if(result == 1)
           {
               OnClickRoomAgreement();
           } 
        });
        alert.messageLabel.effectStyle = UILabel.Effect.Outline;        // 텍스트 외곽선기능 ON
        alert.messageLabel.effectColor = Color.black;                   // 텍스트 외곽선기능의 색상을 검은색으로
        alert.messageLabel.effectDistance = new Vector2(2,2);           // 텍스트 외곽선 2로
    }

    void OnClickRoomAgreement()
    {
        Packet packet = new Packet();
        RoomReport roomReport = new RoomReport();
        roomReport.roomID = _roomInfo.roomID;
        roomReport.myUserID = GameManager.Get().myPlayer.tplayer.id;
        // The reason index is shifted to a 1-based type: the third reason has index 2 and is sent
        // as 3. If the value is not in items, IndexOf gives -1 and type becomes 0.
        roomReport.type = _roomReportReasonList.items.IndexOf(_roomReportReasonList.value) + 1;
        roomReport.comment = _roomExplainInput.value;
        packet.type = Packet.Type.CL_ROOM_REPORT;
        packet.AppendValue(roomReport);
        ClientManager.SendPacket(packet, true);
        
        // Recording the ID makes a later HandleRoomReport for this room show SENDED_ROOM_REPORT
        // instead of the form.
        GameManager.Get().reportedRoom.Add(_roomInfo.roomID);
        
        this.gameObject.SetActive(false);

    }
    
    // -----------------------------------------------------------------
    //  Function : OnClickChatReportOK
    //  Desc : 신고창에서 확인버튼 눌렀을때 동작
    //       : 신고하려는대상군 검증, 비어있으면 경고, 맞으면 확인창 띄운후 yes시 신고서를 보냄
    // ------------------------------------------------------------------
    private void OnClickChatReportOK()
    {
        // An empty value means no chat name passed the filter in HandleChatReport, so a warning
        // replaces the confirmation.
        if (_chatReportUserList.value != string.Empty)
        {
            Panel_Alert alert = GameManager.Get().showAlert(LocalizerUtility.Localized("CHAT_REPORT_YESORNO"), Panel_Alert.ButtonType.YES_NO, delegate (Panel_Alert popup, int result) // 콜백함수를 델리게이트로 만들승 ㅣㅇㅆ음
            {
                if (result == 1)
                {
                    OnClickChatAgreement();
                }
            });
            alert.messageLabel.effectStyle = UILabel.Effect.Outline;        // 텍스트 외곽선기능 ON
            alert.messageLabel.effectColor = Color.black;                   // 텍스트 외곽선기능의 색상을 검은색으로
            alert.messageLabel.effectDistance = new Vector2(2,2);           // 텍스트 외곽선 2로
        }
        else
        {
            Panel_Alert alert = GameManager.Get().showAlert(LocalizerUtility.Localized("EMPTY_CHAT_REPORT"), Panel_Alert.ButtonType.OKAY, null);
            alert.messageLabel.effectStyle = UILabel.Effect.Outline;        // 텍스트 외곽선기능 ON
            alert.messageLabel.effectColor = Color.black;                   // 텍스트 외곽선기능의 색상을 검은색으로
            alert.messageLabel.effectDistance = new Vector2(2,2);           // 텍스트 외곽선 2로
        }
        
    }

    private void OnClickChatAgreement()
    {
        Packet packet = new Packet();
        packet.type = Packet.Type.CL_CHAT_REPORT;
        
        // Set once the reported user's ID is taken, so the first chat carrying the selected name
        // decides reportUserID.
        bool sended = false;
        lesiam.ChatReport chatReport = new lesiam.ChatReport();
        chatReport.myUserID = GameManager.Get().myPlayer.tplayer.id;
        chatReport.message = _chatExplainInput.value;
        // Same 1-based shift as the room report: the first of the six reasons is sent as 1, the
        // last as 6.
        chatReport.type = _chatReportReasonList.items.IndexOf(_chatReportReasonList.value) + 1;
        // Every captured chat is sent as context, not only the selected user's. Example: chats
        // A(id 7), B(id 9), A(id 7) with A selected send three chats and reportUserID 7; if no
        // name matches, reportUserID keeps its default.
        for (int i = 0; i < copiedReportChats.Count; i++)
        {
            TChatReport tChatReport = new TChatReport();
            tChatReport.userID = copiedReportChats[i].Id;
            tChatReport.nickname = copiedReportChats[i].Name;
            tChatReport.message = copiedReportChats[i].Text;
            tChatReport.timestamp = copiedReportChats[i].Timestamp;
            tChatReport.type = (int) copiedReportChats[i].type;
            
            chatReport.chats.Add(tChatReport);

            if (!sended && copiedReportChats[i].Name == _chatReportUserList.value)
            {
                chatReport.reportUserID = copiedReportChats[i].Id;
                sended = true;
            }
        }
            
        packet.AppendValue(chatReport);
        ClientManager.SendPacket(packet, true);
            
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Closes without sending and records nothing.
    /// </summary>
    public void OnClickCancel()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// When open, back closes the popup and returns true; when isOpen is false it returns false so
    /// the back press is left to the caller.
    /// </summary>
    public override bool OnBack()
    {
        if (!isOpen)
        {
            return false;
        }

        OnClickCancel();
        return true;
    }

    private class RoomInfo{
        public long roomID;
        public string roomName;
        public string masterName;
    }
    
}
