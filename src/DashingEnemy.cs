/*
 * Pushes the body toward the player with a force every dashFreq frames while the level is not
 * paused. Update counts frames. When the count is reached and the animator is in Stunned, it
 * zeroes the velocity and does not reset the counter. Otherwise it resets the counter and calls
 * LaunchAttack, and the Attack override applies the dash.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class DashingEnemy : AttackingEnemy
{
    public int dashPower;
    public int dashFreq;
    protected Transform playerPos;

    [SerializeField]
    protected int timeSinceDash;

    protected Rigidbody2D rigidbody;
    public EnemyInformation enemyInformation;

    void Awake()
    {
        // automatically find the player
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerPos = player.transform;
        Assert.IsNotNull(playerPos, "DashingEnemy could not find the player");

        rigidbody = GetComponent<Rigidbody2D>();
        Assert.IsNotNull(rigidbody, "DashingEnemy must have a Rigidbody");
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.levelManager.IsPaused())
        {
            timeSinceDash += 1;
            // Because the counter keeps its value while stunned, a dash follows on the first frame
            // after the Stunned state ends.
            if (timeSinceDash < dashFreq) return;
            if (animator != null)
            {
                // if we are stunned, freeze in place
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Stunned"))
                {
                    GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    return;
                }
            }

            // dash at the player as often as possible
            timeSinceDash = 0;
            LaunchAttack();
        }
    }

    public override void Attack()
    {

            // dash at the player
            Vector3 move = playerPos.position - transform.position;
            move = Vector3.Normalize(move);

            // The force is always dashPower in size, because move is a unit vector.
            rigidbody.AddForce(dashPower * move);

    }
}
