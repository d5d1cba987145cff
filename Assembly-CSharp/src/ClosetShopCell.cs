/*
 * Drives one cell in the closet shop list in one of two modes. In the first, it is an upgrade slot
 * whose button is handled by a PurchasableBehaviour. In the second, it shows a saved closet's item
 * set through a SkinSetView, backed by a UsableBehaviour. Initialize or InitializeUpgradeCloset
 * must run before OnClickButton, because the flags they set decide whether a click is delegated,
 * asks for a name, or sends a CLOSET packet. SetPopup must be called before SeeDetailButton, which
 * opens that popup for this cell's closet.
 */
using DG.Tweening;
using lesiam;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClosetShopCell : ShopCellBase
{
    [SerializeField] private SkinSetView _skinSetView;
    [SerializeField] private GameObject _plusSprite;
    [SerializeField] private GameObject _seeDetailBtn;

    /// <summary>
    /// POS_ONE_BTN places the main button when it is the only one shown (upgrade or empty closet);
    /// POS_TWO_BTN shifts it left to leave room for the detail button.
    /// </summary>
    private static readonly Vector3 POS_ONE_BTN = new Vector3(107, -320, 0);
    private static readonly Vector3 POS_TWO_BTN = new Vector3(79, -320, 0);

    ShopBehaviour _behaviour;
    Popup_ShopCloset _popup;

    TCloset _closetInfo;
    /// <summary>
    /// These flags are set by the two initializers and checked by OnClickButton in the order
    /// upgrade, empty, expired.
    /// </summary>
    bool _isUpgrade = false;
    bool _isEmptyCloset = false;
    /// <summary>
    /// Reset at each initialization, then set by AddInfo as soon as any listed item fails the
    /// player's validity check.
    /// </summary>
    bool _haveExpiredItem = false;

    public void SetPopup(Popup_ShopCloset popup)
    {
        _popup = popup;
    }

    public void InitializeUpgradeCloset()
    {
        this._isUpgrade = true;
        _haveExpiredItem = false;

        Utility.SetActive(_skinSetView, false);
        _plusSprite.SetActive(true);
        _seeDetailBtn.SetActive(false);

        // A new behaviour is created on every call, replacing any earlier one.
        _behaviour = new PurchasableBehaviour();
        _behaviour.Initialize(this);
        _behaviour.Refresh();
        btnText.text = LocalizerUtility.Localized("예");

        btn.GetComponent<RectTransform>().localPosition = POS_ONE_BTN;
    }

    public void Initialize(TCloset closetInfo)
    {
        // A null closet returns before anything changes, so the previous closet, behaviour and
        // flags stay in place.
        if (closetInfo == null)
            return;

        _closetInfo = closetInfo;
        _isUpgrade = false;
        _haveExpiredItem = false;
        _plusSprite.SetActive(false);
        Utility.SetActive(_skinSetView, true);

        _behaviour = new UsableBehaviour();
        _behaviour.Initialize(this);
        _behaviour.Refresh();

        background.sprite = greenBg;

        // The five slots are added in a fixed order: skin, wing, aura, name tag, chat balloon.
        // AddInfo skips ids of -1, so a closet with only skin and aura set yields two entries.
        List<SkinSetView.ViewInfo> infos = new List<SkinSetView.ViewInfo>();
        AddInfo(infos, closetInfo.skinID);
        AddInfo(infos, closetInfo.wingID);
        AddInfo(infos, closetInfo.auraID);
        AddInfo(infos, closetInfo.nameTagID);
        AddInfo(infos, closetInfo.chatBalloonID);

        // No slot holds an item, so the cell is treated as an empty closet.
        if (infos.Count == 0)
        {
            _isEmptyCloset = true;
            title.text = LocalizerUtility.Localized("empty");
            _seeDetailBtn.SetActive(false);
            btnText.text = LocalizerUtility.Localized("closet.emptyButton");

            btn.GetComponent<RectTransform>().localPosition = POS_ONE_BTN;

            // Fills the empty list with the player's currently equipped avatar ids, all flagged
            // true, so the empty cell previews the current look.
            SetCurrentSet(infos);
        }
        else
        {
            _isEmptyCloset = false;
            title.text = closetInfo.name;
            _seeDetailBtn.SetActive(true);
            btnText.text = LocalizerUtility.Localized("적용");

            btn.GetComponent<RectTransform>().localPosition = POS_TWO_BTN;
        }

        // Both branches reach here, so the view always receives the built list, whether it holds
        // closet items or the current set.
        _skinSetView.Init(infos, false, false);
    }

    void AddInfo(List<SkinSetView.ViewInfo> infos, int itemID)
    {
        // -1 marks an unused slot; it adds no entry and cannot set the expired flag.
        if (itemID == -1)
            return;
        // An item the player no longer validly holds is added with the flag true and marks the
        // whole closet as having an expired item.
        bool isExpired = (!GameManager.Get().myPlayer.hasValidItem(itemID));
        if (isExpired)
        {
            infos.Add(new SkinSetView.ViewInfo(itemID, true));
            _haveExpiredItem = true;
        }
        else
        {
            infos.Add(new SkinSetView.ViewInfo(itemID, false));
        }
    }

    void SetCurrentSet(List<SkinSetView.ViewInfo> infos)
    {
        // Uses avatarIDs[0] and [2] for the wing and aura positions, matching the order AddInfo
        // fills for saved closets.
        infos.Add(new SkinSetView.ViewInfo(myPlayer.tplayer.@private.humanAvatarID, true));
        infos.Add(new SkinSetView.ViewInfo(myPlayer.tplayer.@private.avatarIDs[0], true));
        infos.Add(new SkinSetView.ViewInfo(myPlayer.tplayer.@private.avatarIDs[2], true));
        infos.Add(new SkinSetView.ViewInfo(myPlayer.tplayer.@public.nameTagAvatarID, true));
        infos.Add(new SkinSetView.ViewInfo(myPlayer.tplayer.@public.chatBalloonAvatarID, true));
    }

    public void OnClickButton()
    {
        // Before either initializer has run there is no behaviour, so a click does nothing.
        if (_behaviour == null)
            return;
        if (_isUpgrade)
        {
            _behaviour.OnClickButton();
            return;
        }
        if (_isEmptyCloset)
        {
            // Asks for a name first. A name longer than 8 characters, such as one with 9, only
            // shows a tip popup and sends nothing. A valid name shows the loading popup and sends
            // a type 1 request with this closet's id and the name.
            Popup_Input.Show(LocalizerUtility.Localized("clostSetting"), (closetName) =>
            {
                if (closetName.Length > 8)
                {
                    Popup_OneBtn.Show(LocalizerUtility.Localized("prologue.nickname.tip2"));
                    return;
                }
                Popup_Loading.Show();
                ClosetRequest packet = new ClosetRequest();
                packet.type = 1;
                packet.closetID = _closetInfo.closetID;
                packet.name = closetName;
                ClientManager.SendPacket(lesiam.Packet.Type.CLOSET, packet);
            });
            return;
        }
        // With an expired item, the same type 4 request as the default path below is sent, but
        // only after the player confirms.
        if (_haveExpiredItem)
        {
            Popup_TwoBtn.Show(LocalizerUtility.Localized("closet.expiredItem.Q"), () =>
            {
                Popup_Loading.Show();
                ClosetRequest packet = new ClosetRequest();
                packet.type = 4;
                packet.closetID = _closetInfo.closetID;
                ClientManager.SendPacket(lesiam.Packet.Type.CLOSET, packet);
            });
            return;
        }

        // The loading popup is shown before sending; nothing in this method hides it.
        Popup_Loading.Show();
        ClosetRequest request = new ClosetRequest();
        request.type = 4;
        request.closetID = _closetInfo.closetID;
        ClientManager.SendPacket(lesiam.Packet.Type.CLOSET, request);
    }

    public void SeeDetailButton()
    {
        // The popup is opened first, then filled with this cell's closet data.
        _popup.Open(true);
        _popup.Initialize(_closetInfo);
    }
}
