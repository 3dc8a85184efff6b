using UnityEngine;
using UnityEngine.Assertions;

/**
* This is the basic class for Enemies that have an attack caller switch.
* Attacks are triggered by an animator
*/
public abstract class AttackingEnemy : MonoBehaviour
{
    protected Animator animator; // Enemy's animator

    [Tooltip("Does this have an animation prior to throwing? If this animation is played either Attack() or attackFrontSwing() must be called in the script.")]
    public bool frontSwing;
    [Tooltip("Does this have an animation after to throwing to show short-term exhaustion? If this animation is played either Backswing() must be called in the script or the Frontswing functions must call it.")]
    public bool backSwing;

    /// <summary>
    /// The animator controller must contain an AttackAnimatorBehaviour, because the result of
    /// GetBehaviour is used without a null check.
    /// </summary>
    void Start() {
        //We are assuming all attacking enemies have an animator, unlike the BaseEnemy class
        animator = GetComponent<Animator>();
        Assert.IsNotNull(animator, "AttackingEnemy must have an animator");

        // Find animator's function reference
        AttackAnimatorBehaviour animatorBehaviour = animator.GetBehaviour<AttackAnimatorBehaviour>();
        animatorBehaviour.enemyScript = this;
    }

    // Need it because animator rebound DontDestroyOnLoad thing during scene transition
    // So, animatorBehaviour(stateInfo) will be null during transition
    // So, rebind after load again
    bool dont = true;
    protected virtual void OnEnable()
    {
        // On the first time OnEnable() is called, don't do it because the animation controller hasn't been
        // set up, and we can't "get" an animation controller as it gives us null
        if (dont)
        {
            // Awake and OnEnable run before Start, so on the first enable the animator field is
            // not yet assigned.
            dont = false;
        }
        else
        {
            // Runs on every enable after the first, so the behaviour points at this script again
            // before its next attack state.
            AttackAnimatorBehaviour animatorBehaviour = animator.GetBehaviour<AttackAnimatorBehaviour>();
            animatorBehaviour.enemyScript = this;
        }
    }


    /**
    * Calls to a trigger on the animator to begin the attack animation.
    */
    protected void LaunchAttack() {
        // Front-swing enemies enter a wind-up state first. The controller must define whichever
        // trigger is set here.
        if (frontSwing) {
            animator.SetTrigger("attackFrontSwing");
        } else {
            animator.SetTrigger("attack");
        }
    }

    /**
     * Executes certain actions depending on which animation the Enemy is in.
     * At the very minimum the actual attack call will happen in this function.
     */
    abstract public void Attack();
}
