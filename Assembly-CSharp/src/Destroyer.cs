/*
 * Destroys its whole GameObject when Bye is called.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour 
{
	public void Bye()
	{
		Destroy(gameObject);
	}
}
