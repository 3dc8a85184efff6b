using UnityEngine;

/// <summary>
/// The owner must assign gameObject, because the behaviour has no object of its own.
/// </summary>
public class DeathAnimatorBehaviour : StateMachineBehaviour
{
    [HideInInspector]
    public GameObject gameObject;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // temporarily disable collisions so we can't interact with the exploding object
        Collider2D collider = gameObject.GetComponent<Collider2D>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        // stop velocity
        Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();
        if (rigidbody != null)
        {
            // Static bodies cannot take a velocity, so they are skipped.
            if (rigidbody.bodyType != RigidbodyType2D.Static)
            {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Leaving the death state removes the whole object.
        Destroy(gameObject);
    }
}
