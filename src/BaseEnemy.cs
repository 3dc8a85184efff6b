using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions; 

/// <summary>
/// Enemy with hit points. At zero it scores 100, then either plays a death animation or is
/// destroyed at once.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
    protected Animator animator; // Enemy's animator
    public int hp = 1;
    [Tooltip("Does this have a death animation?")]
    public bool deathAnimation = false;
    public SoundEnum DeathSoundEffect = SoundEnum.none;
/* ---------------------------------------------------------------------- */
    // virtual function calls are slower, so only override virtual functions
    // if you also call base.FunctionName(); That's why these functions are virtual.
    // Source: https://forum.unity3d.com/threads/override-methods-and-calling-base-methods.102161/
    
    protected virtual void Awake() {
        //We are assuming all enemies have and animator when we are destroying them,
        //So we throw an assert failure if we don't.
        //If this is wrong we need the code to handle Animatorless enemies.
        animator = GetComponent<Animator>();
        // Only enemies with a death animation must have an animator. Others may lack one and then
        // skip the takeDamage trigger.
        if (deathAnimation) {
            Assert.IsNotNull(animator, "BaseEnemy must have an animator");
        }
    }

    protected virtual void Start() {
        if (deathAnimation) {
            //Find and link the gameObject to the behaviour
            DeathAnimatorBehaviour deathBehaviour = animator.GetBehaviour<DeathAnimatorBehaviour>();
            // A controller without a DeathAnimatorBehaviour is tolerated; when one is present it
            // is linked to this gameObject.
            if (deathBehaviour) {
                deathBehaviour.gameObject = this.gameObject;
            }
        }
    }


    // Need it because animator rebound DontDestroyOnLoad thing during scene transition
    // So, animatorBehaviour(stateInfo) will be null during transition
    // So, rebind after load again
    protected virtual void OnEnable()
    {
        // Awake has already run, so the animator is set even on the first enable.
        if (deathAnimation)
        {

            DeathAnimatorBehaviour deathBehaviour = animator.GetBehaviour<DeathAnimatorBehaviour>();
            if (deathBehaviour)
            {
                deathBehaviour.gameObject = this.gameObject;
            }
        }
    }
/* ---------------------------------------------------------------------- */
    /**
     * Deals negative effects (such as damage) to the enemy.
     */
    public virtual bool LoseHP(int loss) {

        // play soundeffect
        if (loss > 0)
        {
            // A zero or negative loss still changes hp, but without the hit sound.
            GameManager.Instance.soundManager.AttachSound(this.gameObject, SoundEnum.EnemyHit);
        }


        // Note: we are assuming that all enemies have an animator.
        // If there is an enemy that doesn't have one, add a null check.
        hp -= loss;
        // Die runs once, on the hit that takes hp from above zero to zero or below. It is called
        // outside the assertion, which builds without assertions compile out with its argument.
        if (hp <= 0 && hp + loss > 0) {
            bool died = Die();
            Assert.IsTrue(died);
        }
        // Also set on the killing blow. Destroy takes effect at the end of the frame, so the
        // animator is still usable here.
        if (animator != null) {
            animator.SetTrigger("takeDamage");
        }
        return true;
    }
    /**
     * Upon death, either play a death animation, or destroy this object.
     */
    public virtual bool Die() {
        GameManager.Instance.ScoreManager.AddScore(100);

        if(DeathSoundEffect != SoundEnum.none)
        {
            GameManager.Instance.soundManager.AttachSound(this.gameObject, DeathSoundEffect);
        }

        if (deathAnimation) {
            // Play death animation
            animator.SetTrigger("die");
        } else {
            // Destroy this object on death
            GameObject.Destroy(this.gameObject);
        }
        return true;
    }
}
