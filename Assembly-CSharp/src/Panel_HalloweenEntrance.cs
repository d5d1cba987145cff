/*
 * Shows the entrance popup with the player's count of the TICKET_ID item. OnShow activates the
 * panel and refreshes it, OnClose stops the ticket animation and hides the panel, and OnBack
 * closes the panel if it is open.
 */
using UnityEngine;

public class Panel_HalloweenEntrance : PopupPanel
{
    public const int TICKET_ID = 6010;
	private const string HALLOWEEN_ENTRANCE_ANIM = "HalloweenEntranceAnim";

    [SerializeField]
    private UILabel ticketCount = null;
    
    [SerializeField]
    private UISpriteController shopSpriteAnim = null;

    public GameObject hasTicket;
    [SerializeField]
    private GameObject noTicket = null;

    public void OnShow()
    {
        Utility.SetActive(this, true);
        Refresh();
    }

    private void Refresh()
    {
        // These defaults stay when there is no player or no ticket item: the count reads 1 and the
        // no-ticket view is shown.
        ticketCount.text = "1";
        noTicket.SetActive(true);
        hasTicket.SetActive(false);

        MyPlayer myPlayer = GameManager.Get().myPlayer;
        if(myPlayer == null)
            return;

        lesiam.TItem item = myPlayer.getItem(TICKET_ID);
        if(item == null)
            return;

        ticketCount.text = item.count.ToString();

        // With a count of zero or less, the label shows that count while the no-ticket view stays
        // active.
        if(item.count > 0)
        {
            hasTicket.SetActive(true) ;
            shopSpriteAnim.Play("ticket_ani");
            noTicket.SetActive(false);
        }
    }

    public void OnClose()
    {
        shopSpriteAnim.Stop();
        Utility.SetActive(this, false);
    }

    public override bool OnBack()
    {
        if(isOpen)
        {
            OnClose(); 
            return false;
        }

        return true;
    }
}
