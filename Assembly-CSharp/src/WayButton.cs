/*
 * Holds a public index; its constructor and press and release handlers do nothing.
 */
using UnityEngine;

public class WayButton : MonoBehaviour
{
	public int index;

	public WayButton()
	{
	}

	public void OnPress(bool pressed)
	{
	}

	public void OnRelease()
	{
	}
}
