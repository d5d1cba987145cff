/*
 * Coupon entry panel. Init restores the placeholder and clears the field, and OnClickConfigure
 * sends the typed code to the server as an InputCoupon packet. OnClickInfo opens an external
 * support page.
 */
using UnityEngine;

public class Panel_AnniversaryPassword : MonoBehaviour
{
    public UIInput password;

    public void Init()
    {
        password.label.text = LocalizerUtility.Localized("TEXT_INPUT_COUPON_PLACEHOLD");
        password.value = string.Empty;
    }

    public void OnClickConfigure()
    {
        var packet = new lesiam.Packet();
        packet.type = lesiam.Packet.Type.InputCoupon;
        var coupon = new lesiam.InputCoupon();
        coupon.couponID = password.value;
        Utility.AppendValue(packet, coupon);
        ClientManager.SendPacket(packet, true);
    }

    public void OnClickInfo()
    {
        Application.OpenURL("http://m.support.example/qna/list/server");
    }

    public void OnClose()
    {
        Utility.SetActive(this, false);
    }
}
