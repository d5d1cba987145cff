/*
 * Declares an empty lobby chat component with no fields or behavior.
 */
using UnityEngine;


public class Panel_LobbyChat : MonoBehaviour
{

}
