/*
 * Fills one player row in a couple-target picker list and sends a confession for the chosen
 * player. Init sets the name, clamped level medal, scroll link and button state. OnSelectTarget
 * hides the panel and asks for confirmation, and only a result of 1 reaches PostSelect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lesiam;
public class SelectCoupleTargetCell : MonoBehaviour
{
    public UILabel name;
    public UILabel level;
    public UISprite medal;

    private Panel_SelectCoupleTarget panel;

    private TPlayer player;

    public UIButton button;

    /// <summary>
    /// Static, so every cell of this type shares these markers, keyed by player id.
    /// </summary>
    private static Dictionary<long, double> TimeMarkers = new Dictionary<long, double>();
    public void Init(UIScrollView scrollView, Panel_SelectCoupleTarget panel, TPlayer tplayer)
    {
        this.panel = panel;
        this.player = tplayer;
        this.name.text = tplayer.@public.name;
        this.level.text = String.Format(Module1.pp<string>(2523636380u), tplayer.@public.level);

        this.medal.atlas = DataManager.get().medalAtlas;
        // Level 0 gives sprite "1", 42 gives "42", 150 gives "100".
        this.medal.spriteName = Math.Min(100, Math.Max(1, tplayer.@public.level)).ToString();

        this.medal.MarkAsChanged();

        this.GetComponent<UIDragScrollView>().scrollView = scrollView;

        this.button.isEnabled = (!TimeMarkers.ContainsKey(tplayer.id) 
            || Utility.getTime() - TimeMarkers[tplayer.id] >= 60d);
    }

    public void OnSelectTarget()
    {
        // The panel is hidden before the alert appears, and declining does not show it again here.
        this.panel.hide();
        GameManager.Get().showCustomAlert(Module1.ps<string>(2944594623u), String.Format(LocalizerUtility.Localized(Module1.pp<string>(432266680u)), this.player.@public.name), (alert, result) =>
        {
            if (result == 1)
                this.PostSelect();
        }, Panel_Alert.ButtonType.YES_NO, null, null);
    }

    public void PostSelect()
    {
        var pkt = new Packet();
        // Unlike the best-friend cell, this sends without showing a loading alert.
        pkt.type = Packet.Type.CONFESSION;
        var sendPacket = new SendConfession();
        sendPacket.playerID = this.player.id;
        Utility.AppendValue(pkt, sendPacket);
        ClientManager.SendPacket(pkt, true);
    }
}
