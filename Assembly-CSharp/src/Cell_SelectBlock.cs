/*
 * Shows one resource tile as a selectable list cell: initialize sets its icon, clears selection
 * and links dragging to the given scroll view, and a click passes the cell and its tile back to
 * the parent panel.
 */
using UnityEngine;

public class Cell_SelectBlock : MonoBehaviour 
{
    public Panel_SelectBlock_Alert parent;
    public UI2DSprite iconSprite;
    public UISprite selectedSprite;
    
    public ResourceItemTile itemTile;

    public bool selected { get { return selectedSprite.IsActive(); } set { selectedSprite.SetActiveNGUI(value); } }

    public void initialize(Panel_SelectBlock_Alert parent, UIScrollView scrollView, ResourceItemTile itemTile)
    {
        this.parent = parent;
        this.itemTile = itemTile;
        iconSprite.sprite2D = itemTile.icon;
        iconSprite.MakePixelPerfect();
        selected = false;
        
        GetComponent<UIDragScrollView>().scrollView = scrollView;
    }

    public void onClick()
    {
        parent.onClickCell(this, itemTile);
    }
}
