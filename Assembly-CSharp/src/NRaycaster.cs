using UnityEngine;

// Names the camera through which touches on the player's world objects are cast.
public class NRaycaster : MonoBehaviour
{
	public Camera cam;
}
