/*
 * Runs an enemy's attack when its animator enters the state that carries this behaviour, then
 * plays AttackBackSwing if the enemy has backSwing set, or Idle otherwise. AttackingEnemy sets
 * enemyScript in Start and again each time it is re-enabled.
 */
using UnityEngine;

public class AttackAnimatorBehaviour : StateMachineBehaviour
{
    public AttackingEnemy enemyScript;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Without a linked enemy nothing attacks, and the animator falls back to Idle.
        if (enemyScript == null)
        {
            Debug.LogError("enemyScript was null in AttackAnimatorBehaviour!");
            animator.Play("Idle");
            return;
        }
        // if not paused, attacks
        if (ShouldStillAttack(stateInfo) )
        {
            // will launch attack
            enemyScript.Attack();
            // if has delay finishing, play delay, or go to Idle
            if (enemyScript.backSwing)
            {
                animator.Play("AttackBackSwing");
            }
            else
            {
                animator.Play("Idle");
            }
        }
        
    }

    // only stand pause
    protected bool ShouldStillAttack(AnimatorStateInfo animationInfo)
    {
        // Blocks the attack while the level is paused or the reported state is Stunned or one of
        // the three sleep states; in those cases OnStateEnter makes no Play call.
        if (GameManager.Instance.levelManager.IsPaused())
        {
            return false;
        } else
        {
            if (animationInfo.IsName("Stunned"))
            {
                return false;
            } else if (animationInfo.IsName("Begin Sleep"))
            {
                return false;

            } else if (animationInfo.IsName("Sleeping"))
            {
                return false;

            } else if (animationInfo.IsName("End Sleep"))
            {
                return false;

            } else
            {
                return true;

            }
        }
    }
}
