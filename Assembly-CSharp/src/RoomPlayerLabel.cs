/*
 * Holds the widgets of one player row in a room; on Start it caches the Animation found on the
 * child named KickButton.
 */
using UnityEngine;

public class RoomPlayerLabel : MonoBehaviour
{
	public UILabel label;
	public UISprite medal;
	public UISprite role;
	public UISprite kickButtonSprite;
	public UISprite ping;
	public UISprite observeIcon;
	public GameObject kickButton
	{
		get
		{
			return kickButtonSprite.gameObject;
		}
	}

	public Animation anim;
	
	public void Start ()
	{
		anim = kickButton.Search("KickButton").GetComponent<Animation>();
	}
}
