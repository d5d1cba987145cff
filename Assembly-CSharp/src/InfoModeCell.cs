/*
 * Cell in the lobby's info mode list; a click passes its modeID to Scene_Lobby.OnClickInfoCell, so
 * scene and modeID must be set when the cell is built.
 */
using UnityEngine;

public class InfoModeCell : MonoBehaviour
{
    public UILabel label;
    public UITexture background;
    public UIDragScrollView dragScrollView;
    public UIEventTrigger eventTrigger;
    public UIButton button;
    public UITexture modeImage;
    public UITexture modeNameImage;
    public UIImageButton infoButton;
    public Scene_Lobby scene;
    public int cellIdx;
    public int modeID;

    public void OnClickCell()
    {
        scene.OnClickInfoCell(modeID);
    }
}
