/*
 * Raises the "badge" animator flag on click and clears it when the animation ends.
 */
using UnityEngine;

public class BikeScript : MonoBehaviour {
	[SerializeField]
	private Animator _animator;
	public void OnClickBadge() {
		_animator.SetBool("badge", true);
	}
	public void EndAnim() {
		_animator.SetBool("badge", false);
	}
}
