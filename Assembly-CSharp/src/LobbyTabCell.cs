/*
 * Lobby tab that reports its index to Scene_Lobby.OnClickTab when clicked.
 */
using UnityEngine;

public class LobbyTabCell : MonoBehaviour
{
    public UISprite background;
    public int index;
    public Scene_Lobby scene;

    public void onClick()
    {
        scene.OnClickTab(index);
    }
}
