/*
 * Closet popup that shows one saved closet's items and lets the player rename it, clean it or use
 * it, each through a closet request sent to the server. Each action shows a loading popup just
 * before its request is sent. ShowSetView marks items the player no longer validly holds as
 * expired and records that at least one exists, and OnUse reads that flag to ask for confirmation
 * first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public partial class Popup_ShopCloset : PopupBase
{
    [SerializeField] private Text               _title;
    [SerializeField] private SkinSetView        _skinSetView;
    [SerializeField] private Transform          _elemList;
    [SerializeField] private ClosetPopupElement _elementPrefab;
    [SerializeField] private Scene_Shop         _scene;

    private TCloset _closet;
    private bool    _haveExpiredItem;

    public void Refresh()
    {
        // Re-reads the closet from the player by its stored ID, so Initialize receives the
        // player's current closet data.
        Initialize(GameManager.Get().myPlayer.GetClosetByID(_closet.closetID));
    }

    private void ShowSetView(List<int> items)
    {
        var items_T = new List<SkinSetView.ViewInfo>();

        for (var i = 0; i < items.Count; i++)
        {
            // The second ViewInfo argument is true for items the player no longer validly holds.
            if (GameManager.Get().myPlayer.hasValidItem(items[i]))
                items_T.Add(new SkinSetView.ViewInfo(items[i], false));
            else
            {
                _haveExpiredItem = true;
                items_T.Add(new SkinSetView.ViewInfo(items[i], true));
            }
        }

        _skinSetView.Init(items_T, true, false);
    }

    public void OnNameChange()
    {
        Popup_Input.Show(
            LocalizerUtility.Localized("Closet_Name_Change"),
            delegate (string closetName)
            {
                // Names over 8 characters are refused with an error popup, and no request is sent.
                if (closetName.Length > 8)
                {
                    Popup_OneBtn.Show(
                        LocalizerUtility.Localized("Closet_Name_Change_Length_Error"));
                    return;
                }

                Popup_Loading.Show();

                var request = new ClosetRequest();
                request.type      = (int)ClosetContentType.UpdateName;
                request.closetID  = _closet.closetID;
                request.name      = closetName;

                ClientManager.SendPacket(Packet.Type.CLOSET, request);
            });
    }

    public void OnClean()
    {
        // The Clean request is sent only after the player confirms in the two-button popup.
        Popup_TwoBtn.Show(
            LocalizerUtility.Localized("Closet_Clean_Message"),
            delegate
            {
                Popup_Loading.Show();

                var request = new ClosetRequest();
                request.type     = (int)ClosetContentType.Clean;
                request.closetID = _closet.closetID;

                ClientManager.SendPacket(Packet.Type.CLOSET, request);
            });
    }

    public void OnUse()
    {
        // Using a closet with expired items asks for confirmation first; otherwise the same Use
        // request is sent at once.
        if (_haveExpiredItem)
        {
            Popup_TwoBtn.Show(
                LocalizerUtility.Localized("Closet_Use_HaveExpiredItem"),
                delegate
            {
                Popup_Loading.Show();

                var request = new ClosetRequest();
                request.type     = (int)ClosetContentType.Use;
                request.closetID = _closet.closetID;

                ClientManager.SendPacket(Packet.Type.CLOSET, request);
            });
        }
        else
        {
            Popup_Loading.Show();

            var request = new ClosetRequest();
            request.type = (int)ClosetContentType.Use;
            request.closetID = _closet.closetID;

            ClientManager.SendPacket(Packet.Type.CLOSET, request);
        }
    }
}
