/*
 * Carries an integer value; Finish destroys the whole owning game object.
 */
using UnityEngine;

public class DamageUnit : MonoBehaviour 
{
	public int value;

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Finish()
	{
		Destroy (gameObject);
	}
}
