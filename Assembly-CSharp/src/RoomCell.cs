/*
 * Holds the data for one room-list row and its widgets, with all fields filled in from outside. A
 * click passes the room's details to the scene's report panel, and also to the custom-room entry
 * panel for custom rooms, then notifies the scene.
 */
using UnityEngine;

public class RoomCell : MonoBehaviour
{
    public UILabel nameLabel;
    public UISprite background;
    public UILocalizedSprite localizedBackground;
    public UIDragScrollView dragScrollView;
    public UISprite locked;
    public UISprite vip;
    public UITexture modeImage;
    public UILabel voteLabel;
    public UISprite recommend;
    public GameObject eventSprite;
    public UISpriteController eventSpriteAnim;

    public Scene_Lobby scene;

    public long roomID;
    public int voteCount;
    public string roomName;
    public string masterName;
    public string customRoomMasterName;
    public int nowPlayers;
    public int maxPlayers;

    public bool isCustom;

    /// <summary>
    /// Shows the event marker and plays its "highlight" animation, or hides it and stops the
    /// animation.
    /// </summary>
    public void SetEvent(bool value)
    {
        eventSprite.SetActive(value);

        if(value == true)
        {
            eventSpriteAnim.Play("highlight");
        }
        else
        {
            eventSpriteAnim.Stop();
        }
    }

    public void onClickCell()
    {
        // Custom rooms report customRoomMasterName, and all other rooms report masterName.
        scene.reportPanel.SetRoomInfo(roomID, roomName, (isCustom == true) ? customRoomMasterName : masterName);

        if(isCustom == true)
        {
            // The entry panel is filled before scene.onClickRoomCell runs, so it already holds
            // this room's data when the scene acts on the click.
            scene.customRoomEnterPanel.SetRoomInfo(roomName, customRoomMasterName, nowPlayers, maxPlayers, voteCount);
        }

        scene.onClickRoomCell(roomID, isCustom);
    }
}
