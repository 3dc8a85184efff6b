using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires its shots in list order. stillShooting is true from the start of each launch until the last
/// shot has been launched.
/// </summary>
public class Attack : ScriptableObject {

    private List<Shot> shots;
    private Animator animator;
    private string trigger;
    public bool stillShooting = true;

    public void SetValues(List<Shot> shots, Animator anim, string trig) {
        this.shots = shots;
        animator = anim;
        trigger = trig;
    }

    public IEnumerator LaunchAttack() {
        stillShooting = true;
        foreach(Shot shot in shots) {
            float waitTime = shot.Shoot();
            // A shot with a wait sets the trigger halfway through it, so a 1 s wait gives 0.5 s,
            // trigger, 0.5 s. Zero-wait shots all fire in the same frame.
            if (waitTime > 0) {
                yield return new WaitForSeconds(waitTime/2);
                animator.SetTrigger(trigger);
                yield return new WaitForSeconds(waitTime/2);
            }
        }
        stillShooting = false;
    }
}
