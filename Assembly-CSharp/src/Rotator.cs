/*
 * Spins the object about all three axes each frame at speed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	
	[Range(1, 100)]
	public float speed = 5;

	void Update () {
		transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
