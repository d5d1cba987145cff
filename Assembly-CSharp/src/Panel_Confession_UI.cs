/*
 * Holds the accept and reject buttons and the text that Panel_Confession takes over in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Confession_UI : MonoBehaviour
{
    public Button acceptBtn;
    public Button rejectBtn;

    public Text content;
}
