/*
 * On entering its animator state, sets or resets the configured trigger, depending on the set
 * flag.
 */
using UnityEngine;

public class StateBehaviour : StateMachineBehaviour {
	[SerializeField] private string _trigger;
	[SerializeField] private bool _set;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (_set)
			animator.SetTrigger(_trigger);
		else
			animator.ResetTrigger(_trigger);
	}
}
