/*
 * Drives the room's observer panel. Reload reads the room's observer list and master ID and
 * redraws the buttons, count and name slots for whether the local player observes or is master.
 * Start calls it once. _isObserver holds the result between calls, and the observe button uses it
 * to choose the mode it requests. The toggle handlers collapse or expand the name list, and OnBack
 * collapses it. The click handlers only send packets and do not change local state, except for the
 * cooldown time.
 */
using System.Collections.Generic;
using lesiam;
using ProtoBuf;
using UnityEngine;

public class Panel_Observation : PopupPanel
{
    private const float         OBSERVER_BTN_COOLTIME = 1.0f;

    private bool                _opExpended;
    private bool                _isObserver;

    [SerializeField]
    private UIImageButton       toggleOPButton;
    [SerializeField]
    private UILabel             waitingObserverCountLabel;
    [SerializeField]
    private UISprite            opBackground;
    [SerializeField]
    private UIImageButton       observeButton;
    [SerializeField]
    private UISprite            observeEyeIcon;
    [SerializeField]
    private UILabel             observeButtonLabel;
    [SerializeField]
    private UIImageButton       masterObserveButton;
    [SerializeField]
    private GameObject          allowObservationButton;
    [SerializeField]
    private UISprite            allowObservationSprite;
    [SerializeField]
    private GameObject[]        observerNameObjects;
    [SerializeField]
    private UILabel[]           observerNameLabels;
    [SerializeField]
    private GameObject[]        observerKickButtons;

    private float               _observerBtnClickAt = 0f;

    // Init
    public void                 Start()
    {
        Reload();
    }

    // Public Basic
    public void                 Reload()
    {
        List<TPlayer> observers = GameManager.Get().room.troom.observers;
        _isObserver = false;
        // Sets _isObserver when the local player's ID appears in the observer list.
        for (int i = 0; i < observers.Count; ++i)
        {
            if (observers[i].id == GameManager.Get().myPlayer.id)
            {
                _isObserver = true;
                break;
            }

            _isObserver = false;
        }

        observeButtonLabel.text = (_isObserver ? LocalizerUtility.Localized(TextKey.CANCEL) : LocalizerUtility.Localized(TextKey.OBSERVE));
        // Color takes 0–1 channels, so each byte value is divided by 255.
        observeButtonLabel.color = (_isObserver ? new Color(251/255f, 50/255f, 50/255f) : Color.white);
        observeEyeIcon.spriteName = (_isObserver ? "icon-eye-on" : "icon-eye-off");

        // The master sees the master observe button and the allow toggle, and everyone else sees
        // the plain observe button.
        bool isMaster = (GameManager.Get().room.troom.masterPlayerID == GameManager.Get().myPlayer.id);
        Utility.SetActive(observeButton,        !isMaster);
        Utility.SetActive(masterObserveButton,  isMaster);
        allowObservationButton.SetActive(isMaster);
        waitingObserverCountLabel.text = string.Format(Utility.Get(Multilingual.TYPE.LOBBYROOM_PEOPLE_WAITING), observers.Count, LocalizerUtility.Localized(TextKey.PEOPLE));
        Utility.SetActive(allowObservationSprite, GameManager.Get().room.troom.allowObservation);

        // Every slot is cleared first, so slots beyond the current observer count end up empty.
        for (int i = 0; i < observerNameObjects.Length; ++i)
        {
            observerNameLabels[i].text = string.Empty;
            observerKickButtons[i].SetActive(false);
        }

        for (int i = 0; i < observers.Count; ++i)
        {
            // Observers beyond the number of slots are not listed.
            if (observerNameObjects.Length <= i) break;

            observerNameLabels[i].text = string.Format(Utility.Get(Multilingual.TYPE.PLAYER_NICKNAME), observers[i].@public.level, Utility.NickColor(Utility.escapeNGUISymbols(observers[i].@public.name), observers[i].@public.nameColor));

            // Kick buttons appear only for the master.
            observerKickButtons[i].SetActive(isMaster);
        }
    }

    public void                 OnClickToggleObservationPanel()
    {
        _opExpended = !_opExpended;

        if (_opExpended)
        {
            for (int i = 0; i < observerNameObjects.Length; ++i)
            {
                observerNameObjects[i].SetActive(true);
            }

            // The background is 230×265 when expanded and 230×55 when collapsed.
            opBackground.SetDimensions(230, 265);
        }
        else
        {
            for (int i = 0; i < observerNameObjects.Length; ++i)
            {
                observerNameObjects[i].SetActive(false);
            }

            opBackground.SetDimensions(230, 55);
        }
    }

    public void                 OnClickToObserve()
    {
        // 쿨타임 체크
        if (Time.time - _observerBtnClickAt < OBSERVER_BTN_COOLTIME)
        {
            // A click made within a second of the last accepted one posts a system chat message
            // and sends nothing. For example, after a send at 10.0, a click at 10.4 gives 0.4 < 1
            // and is rejected, while one at 11.0 is sent. Rejected clicks do not move the timer.
            ChattingManager.Get().AddChat(LocalizerUtility.Localized(TextKey.ON_COOLDOWN), ChattingManager.GetChatColor(ChattingManager.Type.System, false), ChattingManager.Type.System);
            return;
        }

        // function code 변경 모드 체크
        Packet.Type     code = (Packet.Type)252;
        ChangePlayerMode packet = new ChangePlayerMode();
        // The mode sent is 1 while the cached _isObserver is true and 2 otherwise, so it depends
        // on the last Reload.
        packet.mode = (_isObserver ? 1 : 2);
        ClientManager.SendPacket(code, packet);

        // 쿨타임 설정
        _observerBtnClickAt = Time.time;
    }

    public void                 OnClickToggleAllowObservation()
    {
        // function code 변경 모드 체크
        Packet.Type code = (Packet.Type)263;
        ChangeAllowObservation packet = new ChangeAllowObservation();
        // The request asks for the opposite of the room's current flag. The sprite updates only on
        // a later Reload.
        packet.allow = (GameManager.Get().room.troom.allowObservation == false);
        ClientManager.SendPacket(code, packet);
    }

    public override bool        OnBack()
    {
        // Returns true only when it collapsed an expanded list.
        if (false == _opExpended)
        {
            return false;
        }

        OnClickToggleObservationPanel();
        return true;
    }
}
