/*
 * Shows progress for an event in a popup panel. Show copies the success count and mineral total
 * from GameManager, draws the slider and marks, then sends a query packet before making the panel
 * active. Refresh can be called again later to redraw from the current GameManager values.
 */
using System;
using UnityEngine;
using lesiam;

public class Panel_ValentineEvent : PopupPanel
{
    private int eventSuccessNumber;
    private int valentineMineral;

    [SerializeField] private UISlider _slider;
    [SerializeField] private GameObject checkMarkPrefab;

    public GameObject[] marks;

    public void Show()
    {
        Refresh();
        getRewards();
        Utility.SetActive(this, true);
    }

    public void Refresh()
    {
        eventSuccessNumber = GameManager.Get().valentineEventSuccessNumber;
        // A negative total is clamped to 0, so the slider is never given a negative fraction.
        valentineMineral = GameManager.Get().valentineMineral < 0 ? 0 : GameManager.Get().valentineMineral;
        updateSlider();
        updateMark();
    }

    public void OnClose()
    {
        Utility.SetActive(this, false);
    }

    public override bool OnBack()
    {
        if (false == isOpen)
        {
            return false;
        }

        OnClose();
        return true;
    }

    // UI 갱신
    private void updateSlider()
    {
        // The total is scaled against 3000; for example, 1500 sets the slider to 0.5.
        _slider.value = valentineMineral / 3000.0f;
    }

    private void updateMark()
    {
        for (var index = 0; index < marks.Length; index++)
        {
            // Marks whose index is below the success count are shown and the rest are hidden. A
            // count of 2 shows marks 0 and 1, and any count at or above marks.Length shows them
            // all.
            marks[index].SetActive(index < eventSuccessNumber);
        }
    }

    private void getRewards()
    {
        // Sends a MyQueryEvent packet carrying a CustomLobbyEvent whose type is 1.
        var packet = new Packet();
        packet.type = Packet.Type.MyQueryEvent;

        var customLobbyEvent = new CustomLobbyEvent();
        customLobbyEvent.type = 1;
        Utility.AppendValue(packet, customLobbyEvent);
        ClientManager.SendPacket(packet, true);
    }
}
