using UnityEngine;

public class MoveAnimatorBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// Clears moving on every exit, so the animation must be re-requested to keep moving.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // this way if the conditions are not satistied the animation goes back to idle
        animator.SetBool("moving", false);
    }
}
