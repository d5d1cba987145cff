/*
 * Holds the player data and UI widgets for one result row, including kills, experience, gold and
 * action buttons.
 */
using UnityEngine;
using lesiam;

public class Cell_Result : MonoBehaviour {

    public TPlayer tplayer;

    public UILabel name;
    public UISprite medal;
    public UILabel kills;
    public UILabel exp;
    public UILabel gold;
    public UIImageButton addToFriendButton;
    public UIImageButton reportButton;
    public GameObject redBar;
    

}
