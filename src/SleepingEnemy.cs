using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Reaching 0 hp puts this enemy to sleep instead of killing it. Health comes back on waking.
/// </summary>
public class SleepingEnemy : BaseEnemy
{
    public int timeToSleep;
    [SerializeField]
    private int currentHp;
    [SerializeField]
    public int sleepTime = -1;
    bool sleeping = false;

    protected override void Start()
    {
        base.Start();
        currentHp = hp;
    }

    // Update is called once per frame
    void Update()
    {
        // The sleep trigger is re-requested each frame until the animator is in a sleep state.
        if(sleepTime > 0)
        {
            sleepTime--;
            Sleep();
        }
        else if (sleeping && sleepTime == 0)
        {
            sleeping = false;
            sleepTime = -1;
            animator.SetTrigger("wake");
            currentHp = hp;
        }
    }

    public override bool LoseHP(int loss) {
        // hp must be greater than 0 in order to lose more hp
        if (currentHp <= 0)
        {
            return true;
        }
        currentHp -= loss;
        
        // go to sleep if enemy dies
        // https://docs.unity3d.com/ScriptReference/Assertions.Assert.IsTrue.html
        if (currentHp <= 0)
        {
            bool died = Die();
            Assert.IsTrue(died);
        }
        return true;
    }

    private void Sleep()
    {
        // go to sleep
        AnimatorStateInfo animatorState = animator.GetCurrentAnimatorStateInfo(0);
        // if we are in the process of falling asleep we have a queue
        // if we are not we have to start going to sleep
        // for lack of a better way break them into only triggers and not bools
        if (!(animatorState.IsName("Begin Sleep") || animatorState.IsName("Sleeping")))
        {
            // Pending triggers are cleared so they do not play after the sleep.
            animator.ResetTrigger("attack");
            animator.ResetTrigger("attackFrontSwing");
            animator.ResetTrigger("takeDamage");
            animator.ResetTrigger("die");
            animator.SetTrigger("sleep");
        }
    }
    /// <summary>
    /// Never destroys the object. It only starts the sleep countdown.
    /// </summary>
    public override bool Die()
    {
        currentHp = 0;

        // clear all triggers and go to deep sleep once out of combat
        animator.ResetTrigger("attack");
        animator.ResetTrigger("attackFrontSwing");
        animator.ResetTrigger("takeDamage");
        animator.ResetTrigger("die");

        sleeping = true;
        sleepTime = timeToSleep;
        return true;
    }
}
