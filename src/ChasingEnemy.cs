/*
 * Moves an enemy straight at the player at maxVelocity and damages the player or the president on
 * contact. Update zeroes the Rigidbody2D velocity while paused, in Stunned or Death states, and
 * within distance of the player; it leaves the velocity unchanged while snoozeTime counts down.
 */
using UnityEngine;

public class ChasingEnemy : MonoBehaviour
{
    public Transform playerPos;
    public float maxVelocity;
    
    public int distance = 0;

    public int snoozeTime = 0;
    Animator animator;
    public int collisionDamage;
    public EnemyInformation enemyInformation;

    void Awake()
    {
        GameObject player = GameObject.FindGameObjectWithTag ("Player");
        playerPos = player.transform;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // With no GameManager instance, the game counts as unpaused.
        if ( GameManager.Instance && GameManager.Instance.levelManager.IsPaused() )
        {
            // Stop moverment when paused
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        } else
        {
            // another time stop moving
            if (snoozeTime >= 0) {
                // A snoozeTime of 0 still skips one frame.
                snoozeTime--;
            } else {
                if (animator != null) {
                    AnimatorStateInfo a = animator.GetCurrentAnimatorStateInfo(0);
                    if (a.IsName("Stunned") || a.IsName("Death")) {
                        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        return;
                    }
                }

                // move it
                Vector3 toPlayer = playerPos.position - transform.position;
                if (toPlayer.magnitude < distance) {
                    GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                } else {
                    // Normalizing keeps the speed at maxVelocity whatever the distance; with
                    // distance 0, the range check never stops the enemy.
                    Vector3 direction = Vector3.Normalize(toPlayer.NoZ());
                    Vector3 velocity = maxVelocity * direction;
                    GetComponent<Rigidbody2D>().velocity = velocity;
                }
            }
        }

    }

    protected void OnCollisionStay2D(Collision2D other){
        // Runs on every physics step of contact, so damage repeats while the two are touching; the
        // tag check is a substring match. Hit stats are recorded only when the player's hp
        // actually fell.
        if (other.gameObject.tag.Contains("Player")) {
            if (collisionDamage <= 0) {
                return;
            }
            Player player = other.gameObject.GetComponent<Player>();
            int oldHP = player.hp;
            player.LoseHP(collisionDamage);
            if (player.hp < oldHP) {
                GameManager.Instance.statsManager.UpdatePlayerHit(player.hp, enemyInformation);
            }

            player.CheckGameover();


        } else if (other.gameObject.tag.Contains("President")) {
            if (collisionDamage <= 0) {
                return;
            }
            President president = other.gameObject.GetComponent<President>();
            president.LoseHP(collisionDamage);
            president.CheckGameover();

        }
    }
}
