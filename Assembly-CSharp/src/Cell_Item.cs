/*
 * Holds the sprite, label and buff ID for one item cell.
 */
using UnityEngine;

public class Cell_Item : MonoBehaviour {

    public UISprite sprite;
    public UILabel label;

    public int buffID = -1;

}
