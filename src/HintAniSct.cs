/*
 * Deactivates the animated object when the animator state exits.
 */
using UnityEngine;

public class HintAniSct : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
