/*
 * Fills one player row in a best-friend picker list and sends the choice to the server. Init sets
 * the name, level and medal, links the row to the list's scroll view and sets whether its button
 * is enabled. OnSelectTarget asks for confirmation, and only a result of 1 leads to PostSelect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lesiam;
public class SelectBestFriendTargetCell : MonoBehaviour
{
    public UILabel name;
    public UILabel level;
    public UISprite medal;

    private Panel_SelectBestFriendTarget panel;

    private TPlayer player;

    public UIButton button;

    /// <summary>
    /// Static, so every cell of this type shares the same markers, keyed by player id.
    /// </summary>
    private static Dictionary<long, double> TimeMarkers = new Dictionary<long, double>();
    public void Init(UIScrollView scrollView, Panel_SelectBestFriendTarget panel, TPlayer tplayer)
    {
        var info = GameManager.Get().myPlayer;
        this.panel = panel;
        this.player = tplayer;
        this.name.text = tplayer.@public.name;
        this.level.text = String.Format(Module1.pq<string>(509693828u), tplayer.@public.level);

        this.medal.atlas = DataManager.get().medalAtlas;
        // Clamps the level to 1..100 for the sprite name: level 0 gives "1", 42 gives "42", 150
        // gives "100".
        this.medal.spriteName = Math.Min(100, Math.Max(1, tplayer.@public.level)).ToString();

        this.medal.MarkAsChanged();

        this.GetComponent<UIDragScrollView>().scrollView = scrollView;

        // Enabled when the id has no marker, or when at least 60 has passed on Utility.getTime
        // since its marker.
        this.button.isEnabled = (!TimeMarkers.ContainsKey(tplayer.id)
            || Utility.getTime() - TimeMarkers[tplayer.id] >= 60d);
    }

    public void OnSelectTarget()
    {
        GameManager.Get().showCustomAlert(Module1.ps<string>(1195536627u), String.Format(LocalizerUtility.Localized(Module1.ps<string>(651753105u)), this.player.@public.name), (alert, result) =>
        {
            if (result == 1)
                this.PostSelect();
        }, Panel_Alert.ButtonType.YES_NO, null, null);
    }

    public void PostSelect()
    {
        var pkt = new Packet();
        // Shows the scene's loading alert before the packet is sent.
        this.panel.scene.showLoadingAlert();
        pkt.type = Packet.Type.SELECT_BEST_FRIEND;
        var sendPacket = new SendSelectBestFriend();
        sendPacket.playerID = this.player.id;
        Utility.AppendValue(pkt, sendPacket);
        ClientManager.SendPacket(pkt, true);
    }
}
