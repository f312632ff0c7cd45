/*
 * Starts the layout-restoring coroutine on the animated object's OrientaionScaleChanges whenever
 * this animator state is entered.
 */
using UnityEngine;

public class PopupTransitionState : StateMachineBehaviour
{
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (animator.transform.GetComponent<OrientaionScaleChanges>()) {
            animator.transform.GetComponent<OrientaionScaleChanges>().StartCoroutine("OnHelpAnimationCompletes");
        }
    }
}
