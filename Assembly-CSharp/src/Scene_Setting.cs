/*
 * Runs the settings screen: when startup has not run it loads Scene_Init instead, otherwise
 * refresh copies the current GameManager values into the sliders and on/off buttons. Each toggle
 * handler writes one GameManager value and echoes it to its button, and the invite and
 * friend-request toggles also send the new flag to the server. Chat macro slots are browsed
 * through lastMacroSlot, saving the slot being left before loading the next one. The high-end
 * choice is compared with the value captured in Awake, both when it is switched on (restart
 * prompts) and when the screen is left through OnBack (asset unloading).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using lesiam;

public class Scene_Setting : Scene_Base, EventListener {
	/// <summary>
	/// Set at the end of Awake and cleared in OnDestroy, so Get returns null while startup
	/// redirects to Scene_Init or after this screen is gone.
	/// </summary>
	static Scene_Setting _singleton;

	static public Scene_Setting Get() { return _singleton; }

	[SerializeField]
	private UISlider _bgmSlider;
	[SerializeField]
	private UISprite _bgmMuteBtn;

	[SerializeField]
	private UISlider _fxSlider;
	[SerializeField]
	private UISprite _fxMuteBtn;
	
    public UIOnOffButton invitePushButton;
    public UIOnOffButton friendRequestButton;
    public UIOnOffButton highEndButton;
    public UIOnOffButton backgroundEffectButton;
    public UIOnOffButton hitEffectButton;
    public UIOnOffButton keyboardChatButton;
	public UnityEngine.Camera camera;
	
    public UIInput[] chatMacros;
    public UIPanel chatMacroPanel;
    public UIInput chatMacroSlotName;
    public UIImageButton beforeSlotButton;
    public UIImageButton nextSlotButton;

    public UIPanel inGameUISettingPanel;
    public UIOnOffButton hidePlayerListButton;
    public UIOnOffButton hidePlayerListAnimationButton;
    public UIOnOffButton plazaEmblemShowButton;
    public UIOnOffButton plazaJoinMessageButton;
    public UIOnOffButton controllerCenterCircleButton;
    public UIOnOffButton chatWindowHistoryButton;
    public UIOnOffButton hideShadowButton;
    public GameObject couponButton;
    public GameObject storyModePanel;

    public Panel_TopBar topBar;

    public UIImageButton FAQBtn;

    public GameObject selectLanguage;

    public GameObject controllerSettingBtn;

    public Panel_ControllerSetting panel_controllerSetting;

	/// <summary>
	/// The early return skips base.Awake, refresh and the singleton assignment, so nothing below
	/// runs until Scene_Init has loaded. Setting _singleton last means Get stays null if any
	/// earlier step throws.
	/// </summary>
	public override void Awake() {
        if (GameManager.Get().isSceneInitLoaded == false) {
            SceneManager.LoadScene("Scene_Init");
            return;
        }

        base.Awake();

        refresh();

        AndroidManager.ShowBannerAd(false);

        if (GameManager.Get().showSnow)
        {
            ShowBackgroundParticle();
        }

        Utility.SetActive(backgroundEffectButton, GameData.Get().showParticleEffect);

        Utility.SetActive(FAQBtn, Global.GlobalManager.Get().nation == Global.Nations.KOREA);

        selectLanguage.SetActive(Global.GlobalManager.Get().GetUsableLanguage(Global.GlobalManager.Get().nation).Count > 1);

        Utility.SetActive(plazaEmblemShowButton, GameManager.Get().PlazaEnabled);
        Utility.SetActive(plazaJoinMessageButton, GameManager.Get().PlazaEnabled);

        // Snapshot of the high-end flag on entry; SetHighEndOption and HandleHighEndOnBack compare
        // against it, not against the live value.
        _initHighEnd = GameManager.Get().HighEnd;

        _singleton = this;
	}

	public override void OnDestroy() {
		_singleton = null;
		base.OnDestroy();
	}

	/// <summary>
	/// High-end cleanup runs before navigation so assets are released while this scene is still
	/// active; the lobby is loaded only when OnBackBase reports it did not handle the back press.
	/// </summary>
	public override void OnBack() {
        HandleHighEndOnBack();

		if (OnBackBase() == false)
			AwesomeSceneManager.Get().LoadLobby(false);
	}

    bool _initHighEnd;
    /// <summary>
    /// Two separate rules. If high-end is off now, any pending restart request from
    /// SetHighEndOption is dropped. If it was on at entry and is off now, the assets listed by
    /// GetNeedToUnloadNecAssets are unloaded and loadedAll is cleared so they count as not loaded.
    /// Turning it off then on again before leaving leaves both flags untouched.
    /// </summary>
    void HandleHighEndOnBack()
    {
        if (!GameManager.Get().HighEnd) {
            AwesomeSceneManager.Get().needToRestart = false;
        }

        if (_initHighEnd) {
            if (!GameManager.Get().HighEnd) {
                AssetBundleManager.get().UnloadAssets(AssetBundleManager.get().GetNeedToUnloadNecAssets(), true);
                AssetBundleManager.get().loadedAll = false;
            }
        }
    }

	/// <summary>
	/// A nonzero value re-enables music, so dragging from mute to 0.4 gives enabled true and volume
	/// 0.4. A value of 0 leaves the enabled flag as it was and just stores volume 0.
	/// </summary>
	public void ReleaseBgmSlider() {
		var value = _bgmSlider.value;
		if(value != 0f)
			GameManager.Get().bgmEnabled = true;
		GameManager.Get().bgmVolume = value;
		refreshMusicUi();
	}

	/// <summary>
	/// Only the enabled flag flips; bgmVolume is kept, so unmuting restores the slider to the old
	/// level because refreshMusicUi shows 0 only while disabled.
	/// </summary>
	public void OnBgmMute() {
        GameManager.Get().bgmEnabled = !GameManager.Get().bgmEnabled;
		refreshMusicUi();
	}

	public void ReleaseFxSlider() {
		var value = _fxSlider.value;
		if(value != 0f)
			GameManager.Get().fxEnabled = true;
		GameManager.Get().fxVolume = value;
		refreshMusicUi();
	}

	public void OnFxMute() {
        GameManager.Get().fxEnabled = !GameManager.Get().fxEnabled;
		refreshMusicUi();
	}
	
	public void OnInvitePushOn() {
        SetInvitePushOption(true);
    }

    public void OnInvitePushOff() {
        SetInvitePushOption(false);
    }

    /// <summary>
    /// The local flag and button are updated before the send, and the packet reads the flag back
    /// from GameManager, so client and request carry the same value.
    /// </summary>
    private void SetInvitePushOption(bool value)
    {
        Packet packet = new Packet();
        ToggleInviteRoomOption data = new ToggleInviteRoomOption();

        GameManager.Get().inviteRoomEnabled = value;
        invitePushButton.SetValue(value);

        packet.type = Packet.Type.TOGGLE_INVITE_ROOM;
        data.enabled = GameManager.Get().inviteRoomEnabled;
        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }

    public void OnFriendRequestAllowOn()
    {
        SetFriendRequestAllowOption(true);
    }

    public void OnFriendRequestAllowOff()
    {
        SetFriendRequestAllowOption(false);
    }

    /// <summary>
    /// Same order as SetInvitePushOption: local state and button first, then a TOGGLE_ADD_FRIEND
    /// packet with the stored flag.
    /// </summary>
    private void SetFriendRequestAllowOption(bool value)
    {
        GameManager.Get().friendRequestEnabled = value;
        friendRequestButton.SetValue(value);

        Packet packet = new Packet();
        packet.type = Packet.Type.TOGGLE_ADD_FRIEND;
        ToggleAddFriendOption data = new ToggleAddFriendOption();
        data.enabled = GameManager.Get().friendRequestEnabled;
        Utility.AppendValue(packet, data);
        ClientManager.SendPacket(packet, true);
    }

    /// <summary>
    /// Inputs are filled from the current slot before the panel appears, so it opens showing saved
    /// text rather than earlier edits.
    /// </summary>
    public void OnClickMacroSetting() {
        GetCurrSlotMacro();
        Utility.SetActive(chatMacroPanel, true);
    }

    public void OnClickIngameUISetting()
    {
        Utility.SetActive(inGameUISettingPanel, true);
    }

    public void OnClickFAQ()
    {

        if (Global.GlobalManager.Get().nation == Global.Nations.KOREA)
        {
            Application.OpenURL(LocalizerUtility.Localized("ui_language_faq_url"));
        }
        else
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("ui_understand"), Panel_Alert.ButtonType.OKAY, null);
        }
    }

    public void OnClickCloseStoryMode()
    {
        storyModePanel.SetActive(false);
    }

    public void OnClickKakaoStory()
    {
        GameManager.Get().showAlert(LocalizerUtility.Localized("ui_kakaostory_message"), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result)
        {
            if (result == 1)
            {                
                Application.OpenURL("https://story.kakao.com/ch/awesome_piano/");
                GoogleAnalytics.instance.LogEvent("Lounge", "kakao");;                
            }
        }
        );

        
    }

 	public void OnClickCafe() {

        Application.OpenURL(LocalizerUtility.Localized("ui_lounge_naver_cafe_url"));
	}

    private string escapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
	/// <summary>
	/// With FAQLinkEnabled a localized link opens instead of mail. Otherwise the localized body
	/// template receives seven values in order: player name, stored email, bundle version, patchset
	/// version, device model, operating system and memory size.
	/// </summary>
	public void OnClickEmail() {
        if (GameManager.Get().FAQLinkEnabled)
        {
            Application.OpenURL(LocalizerUtility.Localized("ui_mail_failure"));
        }
        else
        {

            TPlayer tplayer = GameManager.Get().myPlayer.tplayer;

            string subject = LocalizerUtility.Localized("ui_email_subject");
            string body = string.Format(LocalizerUtility.Localized("ui_email_body"),
                                                        tplayer.@public.name,
                                                        PlayerPrefs.GetString(Constants.KEY_EMAIL),
                                                        CurrentBundleVersion.version,
                                                        GameManager.Get().patchsetVersion,
                                                        SystemInfo.deviceModel, SystemInfo.operatingSystem, SystemInfo.systemMemorySize);

            Application.OpenURL(
                string.Concat(
                    "mailto:", LocalizerUtility.Localized("ui_support_email"),
                    "?subject=", escapeURL(subject),
                    "&body=", escapeURL(body)
                )
            );
        }


    }

	public void OnClickToLogin() {
        // When hidePopup returns true the click only dismisses that popup; the logout confirmation
        // appears on a later click.
        if( GameManager.Get().hidePopup() )
		    return;
        
		GameManager.Get().showCustomAlert("multi_again_alert_pcsao", "", delegate(Panel_Alert alert, int result)
        {
            if (result == 1)
            {
                // Result 1 is the confirm choice: game state is cleared before the connection is
                // closed.
                GameManager.Get().clear();
                ClientManager.Close();
            }
        }, Panel_Alert.ButtonType.NONE, null, null, false);
	}

    /// <summary>
    /// Slot count is the macro upgrade level plus one, so level 0 gives 1 slot and level 2 gives 3;
    /// without loaded private player data it is 0.
    /// </summary>
    public int numOfSlots
    {
        get
        {
            MyPlayer myPlayer = GameManager.Get().myPlayer;

            int numOfSlots = 0;

            if (myPlayer != null && myPlayer.tplayer != null && myPlayer.tplayer.@private != null)
            {
                numOfSlots = myPlayer.tplayer.@private.chatMacroSlotLevel + 1;
            }

            return numOfSlots;
        }        
    }

    /// <summary>
    /// The panel closes whether or not SaveMacro stored the slot.
    /// </summary>
    public void OnClickSaveMacro() {

        SaveMacro();
        Utility.SetActive(chatMacroPanel, false);
    }

    /// <summary>
    /// Closing without saving discards edits: refresh sets lastMacroSlot back to 0 and resets the
    /// slot buttons, and the inputs are reloaded from MacroManager next time the panel opens.
    /// </summary>
    public void OnCloseChatMacro() {
        refresh();
        Utility.SetActive(chatMacroPanel, false);
    }

    /// <summary>
    /// Exactly three inputs are checked and saved, so chatMacros needs at least three entries. The
    /// first filtered entry shows an alert and returns before MacroManager is called, so none of
    /// the slot's lines are stored.
    /// </summary>
    public void SaveMacro()
    {
        string slotName = chatMacroSlotName.value;

        List<string> macros = new List<string>();

        for (int i = 0; i < 3; ++i)
        {
            if (BadWordFilter.isFilterString(chatMacros[i].text))
            {
                GameManager.Get().showAlert(LocalizerUtility.Localized("ui_cannot_fill"), Panel_Alert.ButtonType.OKAY, null);
                return;
            }

            macros.Add(chatMacros[i].value);
        }
        
        MacroManager.get().SaveMacro(lastMacroSlot, slotName, macros);
    }

    /// <summary>
    /// Reads three entries by index, so the list MacroManager returns for the slot must hold at
    /// least three strings.
    /// </summary>
    public void GetCurrSlotMacro()
    {
        chatMacroSlotName.value = MacroManager.get().GetMacroName(lastMacroSlot);

        List<string> macros = MacroManager.get().GetMacroStrings(lastMacroSlot);

        for (int i = 0; i < 3; ++i)
        {
            chatMacros[i].value = macros[i];
        }
    }
	
    /// <summary>
    /// Zero-based index of the slot shown in the macro panel; refresh resets it to 0.
    /// </summary>
    private int lastMacroSlot = 0;

    /// <summary>
    /// The slot being left is saved before the index moves. The before button is disabled at slot
    /// 0, and refresh starts it disabled, which keeps the index from going negative.
    /// </summary>
    public void OnClickBeforeMacroSlot()
    {
        SaveMacro();

        lastMacroSlot--;

        nextSlotButton.isEnabled = true;
        if (lastMacroSlot == 0)
        {
            beforeSlotButton.isEnabled = false;
        }
        else
        {
            beforeSlotButton.isEnabled = true;
        }

        GetCurrSlotMacro();
    }

    public void OnClickNextMacroSlot()
    {
        // Blocks moving past the last owned slot: with level 1 there are 2 slots, so at index 1
        // the alert shows and nothing is saved.
        if (lastMacroSlot == (numOfSlots - 1))
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("ui_change_macro_limit"), Panel_Alert.ButtonType.OKAY, null);
            return;                
        }
        
        SaveMacro();
        
        lastMacroSlot++;

        // Max upgrade level L allows slots 0 to L, so reaching index L disables the next button;
        // for L = 4 that happens on slot 4.
        if (lastMacroSlot == ResourceManager.Get().upgradeInfoes.GetMaxLevel(ResourceUpgradeInfo.UpgradeType.ChatMacro))
        {
            nextSlotButton.isEnabled = false;
        }
        else
        {
            beforeSlotButton.isEnabled = true;
            nextSlotButton.isEnabled = true;
        }

        GetCurrSlotMacro();
    }

    public void OnClickInGamePanelClose()
    {
        Utility.SetActive(inGameUISettingPanel, false);
    }

    public void OnHidePlayerListOn()
    {
        SetHidePlayerListOption(true);
    }

    public void OnHidePlayerListOff()
    {
        SetHidePlayerListOption(false);
    }

    /// <summary>
    /// Each option setter below follows the same pattern: store the value on GameManager, then set
    /// the button so it shows what was stored.
    /// </summary>
    private void SetHidePlayerListOption(bool value)
    {
        GameManager.Get().HidePlayerListEnabled = value;
        hidePlayerListButton.SetValue(value);
    }

    public void OnHidePlayerAnimOn()
    {
        SetHidePlayerAnimOption(true);
    }

    public void OnHidePlayerAnimOff()
    {
        SetHidePlayerAnimOption(false);
    }

    private void SetHidePlayerAnimOption(bool value)
    {
        GameManager.Get().HidePlayerListAnimationEnabled = value;
        hidePlayerListAnimationButton.SetValue(value);
    }

    public void OnPlazaEmblemShowOn()
    {
        SetPlazaEmblemShowOption(true);
    }

    public void OnPlazaEmblemShowOff()
    {
        SetPlazaEmblemShowOption(false);
    }

    private void SetPlazaEmblemShowOption(bool value)
    {
        GameManager.Get().PlazaEmblemShowEnabled = value;
        plazaEmblemShowButton.SetValue(value);
    }

    public void OnPlazaJoinMessageOn()
    {
        SetPlazaJoinMessageOption(true);
    }

    public void OnPlazaJoinMessageOff()
    {
        SetPlazaJoinMessageOption(false);
    }

    private void SetPlazaJoinMessageOption(bool value)
    {
        GameManager.Get().PlazaJoinMessageEnabled = value;
        plazaJoinMessageButton.SetValue(value);
    }

    public void OnControllerCenterCircleOn()
    {
        SetControllerCircleOption(true);
    }

    public void OnControllerCenterCircleOff()
    {
        SetControllerCircleOption(false);
    }

    private void SetControllerCircleOption(bool value)
    {
        GameManager.Get().ControllerCenterCircleEnabled = value;
        controllerCenterCircleButton.SetValue(value);
    }

    public void OnChatHistoryMinumumOn()
    {
        SetChatHistoryMinumumOption(true);
    }

    public void OnChatHistoryMinumumOff()
    {
        SetChatHistoryMinumumOption(false);
    }

    public void OnHideShadowOn()
    {
        SetHideShadowOption(true);
    }

    public void OnHideShadowOff()
    {
        SetHideShadowOption(false);
    }

    private void SetHideShadowOption(bool value)
    {
        GameManager.Get().HideShadow = value;
        hideShadowButton.SetValue(value);
    }

    private void SetChatHistoryMinumumOption(bool value)
    {
        GameManager.Get().ChatWindowHistoryMinimum = value;
        chatWindowHistoryButton.SetValue(value);
    }

    /// <summary>
    /// A result of 1 or more casts the alert to Panel_Input_Alert to read the typed code, so the
    /// dialog created for "ui_insert_ticket" has to be an input alert. The title is set after
    /// creation, on the returned instance.
    /// </summary>
    public void OnClickCoupon()
    {
        Panel_Alert couponAlert;
        couponAlert = GameManager.Get().showCustomAlert("ui_insert_ticket", LocalizerUtility.Localized("ui_send"), delegate(Panel_Alert alert, int result)
        {
            if ( result >= 1 )
            {
                PostClickCoupon(((Panel_Input_Alert)alert).text);
            }
        }, Panel_Alert.ButtonType.YES_NO, null, null, false);
        couponAlert.title = LocalizerUtility.Localized("ui_input_ticket_number");
        
    }

    /// <summary>
    /// Whitespace-only input is dropped without a request. The loading alert shown here is hidden
    /// by handleEvent when INPUT_COUPON_RESULT arrives.
    /// </summary>
    private void PostClickCoupon(string couponText)
    {
        string trimedText = couponText.Trim();
        if (string.IsNullOrEmpty(trimedText))
            return;

        Packet packet = new Packet();
        packet.type = Packet.Type.INPUT_COUPON;
        InputCoupon data = new InputCoupon();
        data.couponID = trimedText;
        Utility.AppendValue(packet, data);

        showLoadingAlert(LocalizerUtility.Localized("alert_wait_coupon"));
        ClientManager.SendPacket(packet, true);  
    }

    public void OnClickStory1()
    {
        AndroidManager.openApp(LocalizerUtility.Localized("ui_story1_naver"));
    }

    public void OnClickStory2()
    {
        AndroidManager.openApp(LocalizerUtility.Localized("ui_story2_kakaostory"));
    }

    public void OnClickStory3()
    {
    }

    public void OnSnowEffectOn()
    {
        SetSnowEffectOption(true);
    }

    public void OnSnowEffectOff()
    {
        SetSnowEffectOption(false);
    }

    /// <summary>
    /// Turning the effect off deactivates snowParticle only if one was created; refresh also resets
    /// the macro slot index and buttons.
    /// </summary>
    private void SetSnowEffectOption(bool value)
    {
        GameManager.Get().showSnow = value;
        if (GameManager.Get().showSnow)
            ShowBackgroundParticle();
        else if (snowParticle != null)
            snowParticle.SetActive(false);
        refresh();
    }

    public void OnHighEndOn()
    {
        SetHighEndOption(true);
    }

    public void OnHighEndOff()
    {
        SetHighEndOption(false);
    }

    /// <summary>
    /// Turning on when high-end was already on at entry just sets it. Otherwise a confirmation
    /// comes first, and only its result 1 sets the flag, marks a restart as needed and opens
    /// SetRestart. The trailing refresh runs before any answer, so the button shows the unchanged
    /// value until the callback refreshes again; if the popup is declined it stays off.
    /// </summary>
    private void SetHighEndOption(bool value)
    {
        if (value) {
            if (_initHighEnd)
            {
                GameManager.Get().HighEnd = true;
            }
            else
            {
                Singleton<PopupManager>.Get().ShowTwoBtnAlert(LocalizerUtility.Localized("popup_info_000086"), delegate(global::Panel_Alert alert, int result)
                {
                    if (result == 1)
                    {
                        GameManager.Get().HighEnd = true;

                        AwesomeSceneManager.Get().needToRestart = true;
                        SetRestart();
                        refresh();
                    }
                });
            }
        }
        else {
            // Turning off needs no prompt; HandleHighEndOnBack unloads the assets when the screen
            // is left.
            GameManager.Get().HighEnd = false;
        }

        refresh();
    }

    public void OnHitEffectOn()
    {
        SetHitEffectOption(true);
    }

    public void OnHitEffectOff()
    {
        SetHitEffectOption(false);
    }

    private void SetHitEffectOption(bool value)
    {
        GameManager.Get().UseHitEffect = value;
        hitEffectButton.SetValue(value);
    }

    public void OnKeyboardChatOn()
    {
        SetKeyboardChatOption(true);
    }

    public void OnKeyboardChatOff()
    {
        SetKeyboardChatOption(false);
    }

    private void SetKeyboardChatOption(bool value)
    {
        GameManager.Get().KeyboardChat = value;
        keyboardChatButton.SetValue(value);
    }

    /// <summary>
    /// Result 1 resets asset loading, clears needToRestart and loads Scene_Restart. On decline
    /// needToRestart stays true; HandleHighEndOnBack clears it only if high-end is off when
    /// leaving.
    /// </summary>
    private void SetRestart()
    {
        Singleton<PopupManager>.Get().ShowTwoBtnCustomAlert("popup_info_000086", LocalizerUtility.Localized("popup_info_000088"), LocalizerUtility.Localized("ui_confirm"), LocalizerUtility.Localized("ui_cancle"), delegate(global::Panel_Alert alert, int result)
        {
            if (result == 1)
            {

                AssetBundleManager.get().ResetLoad(true);

                AwesomeSceneManager.Get().needToRestart = false;
                SceneManager.LoadScene("Scene_Restart");
            }
        }, null);
    }


    public void OnClickPurchaseRestoreButton()
    {        
        // Constants.ONESTORE_RESTORE picks between the store-specific restore call and reloading
        // the gift stack followed by the IAP restore.
        if (Constants.ONESTORE_RESTORE)
        {
            AndroidManager.RestoreOnestorePurchase();
        } else
        {            
            GameManager.Get().LoadPurchaseGiftStack();
            AndroidIAPManager.Get().Restore(true);
        }
    }

    /// <summary>
    /// Copies every option from GameManager into the UI and resets the macro slot navigation. It is
    /// called from Awake, the snow and high-end setters and the macro close handler.
    /// </summary>
    private void refresh()
    {
        refreshMusicUi();

        invitePushButton.SetValue(GameManager.Get().inviteRoomEnabled);

        friendRequestButton.SetValue(GameManager.Get().friendRequestEnabled);
        highEndButton.SetValue(GameManager.Get().HighEnd);
        backgroundEffectButton.SetValue(GameManager.Get().showSnow);
        hitEffectButton.SetValue(GameManager.Get().UseHitEffect);
        keyboardChatButton.SetValue(GameManager.Get().KeyboardChat);

        // reset chat macros
        lastMacroSlot = 0;
        beforeSlotButton.isEnabled = false;
        nextSlotButton.isEnabled = true;

        // reset In-Game Setting
        hidePlayerListButton.SetValue(GameManager.Get().HidePlayerListEnabled);
        hidePlayerListAnimationButton.SetValue(GameManager.Get().HidePlayerListAnimationEnabled);
        plazaEmblemShowButton.SetValue(GameManager.Get().PlazaEmblemShowEnabled);
        plazaJoinMessageButton.SetValue(GameManager.Get().PlazaJoinMessageEnabled);
        controllerCenterCircleButton.SetValue(GameManager.Get().ControllerCenterCircleEnabled);
        chatWindowHistoryButton.SetValue(GameManager.Get().ChatWindowHistoryMinimum);
        hideShadowButton.SetValue(GameManager.Get().HideShadow);
    }

	/// <summary>
	/// While a channel is disabled its slider shows 0 but the stored volume is kept, so re-enabling
	/// shows the saved level again.
	/// </summary>
	void refreshMusicUi() {
		_bgmMuteBtn.spriteName = GameManager.Get().bgmEnabled ? "setting_mute_off" : "setting_mute_on";
		_bgmSlider.value = GameManager.Get().bgmEnabled ? GameManager.Get().bgmVolume : 0;

		_fxMuteBtn.spriteName = GameManager.Get().fxEnabled ? "setting_fx_on" : "setting_mute_on";
		_fxSlider.value = GameManager.Get().fxEnabled ? GameManager.Get().fxVolume : 0;
	}
	
	/// <summary>
	/// args[0] is read as the packet for every SOCKET_GOT_PACKET event. Player info updates refresh
	/// the top bar, and a coupon result hides the loading alert from PostClickCoupon and shows the
	/// server's message.
	/// </summary>
	public override void handleEvent(GameEvent e) {
		base.handleEvent(e);

        if (e.type == GameEventType.SOCKET_GOT_PACKET)
        {
            Packet packet = e.args[0] as Packet;
            if (packet.type == Packet.Type.UPDATE_PLAYER_INFO)
            {
                RefreshTopbar();
            }

            if (packet.type == Packet.Type.INPUT_COUPON_RESULT)
            {
                InputCouponResult data = packet.GetExtensible<InputCouponResult>();

                hideLoadingAlert();
                GameManager.Get().showAlert(data.message, Panel_Alert.ButtonType.OKAY, null);
            }
        }
	}

    /// <summary>
    /// The panel is activated before Init receives this scene.
    /// </summary>
    public void OnClickControllerSetting()
    {
        Utility.SetActive(panel_controllerSetting, true);
        panel_controllerSetting.Init(this);
    }

}
