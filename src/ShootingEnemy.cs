/*
 * Shoots at the player every freq frames, leading the shot by the player's current velocity.
 * Update advances the counter only when countTime allows it. Pausing or being stunned freezes the
 * counter, and the three sleep states reset it to 0, so a waking enemy waits a full cycle before
 * firing. Subclasses override Attack and reuse AttackMovingPlayer, countTime and the projectile
 * fields.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class ShootingEnemy : AttackingEnemy
{
    protected Transform playerPos;
    public GameObject projectile;
    public float projectile_speed;
    public int freq;
    [SerializeField]
    protected int time_since_shot;
    public EnemyInformation enemyInformation;

    void Awake()
    {
        // automatically find the player
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerPos = player.transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (countTime())
        {
            time_since_shot += 1;
            // With freq at 1 or less, the enemy attacks on every counted frame.
            if (time_since_shot < freq) return;
            LaunchAttack();
            time_since_shot = 0;
        }
    }

    public override void Attack()
    {
        GameManager.Instance.soundManager.AttachSound(gameObject, SoundEnum.EnemyShoot, false, 1);
        // shoot it at the player
        AttackMovingPlayer(1);
    }
    protected bool countTime()
    {
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (GameManager.Instance.levelManager.IsPaused())
        {
            return false;
        }
        else if (animatorStateInfo.IsName("Stunned"))
        {
            // dont count when stunned
            return false;
        }
        else if (animatorStateInfo.IsName("Begin Sleep"))
        {
            // Resetting the counter in each sleep state stops an attack from firing the moment the
            // enemy wakes.
            time_since_shot = 0;
            return false;
        }
        else if (animatorStateInfo.IsName("Sleeping"))
        {
            time_since_shot = 0;
            return false;
        }
        else if (animatorStateInfo.IsName("End Sleep"))
        {
            time_since_shot = 0;
            return false;
        }
        return true;
    }

    protected GameObject AttackMovingPlayer(float lead)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3 playerVel = player.GetComponent<Rigidbody2D>().velocity * lead;
        Vector3 playerDist = playerPos.position - transform.position;
        // Shrinks the lead when the player is close. For example, velocity (4,0) at distance 6:
        // since 6 < 12, the lead becomes (4/12)*6, which is (2,0).
        if (playerDist.magnitude < playerVel.magnitude + 8) playerVel = (playerVel / (playerVel.magnitude + 8)) * playerDist.magnitude;
        Vector3 move = playerDist + playerVel;

        Vector3 direction = Vector3.Normalize(move.NoZ());

        // The bullet spawns at the enemy's centre and moves at projectile_speed toward the
        // predicted point.
        Vector3 spawnPoint = transform.position;
        GameObject newBullet = Instantiate(projectile, spawnPoint, Quaternion.identity);
        newBullet.GetComponent<Rigidbody2D>().velocity = direction * projectile_speed;
        newBullet.GetComponent<EnemyProjectile>().enemyInformation = enemyInformation;
        return newBullet;
    }

    private Vector3 GetVelocity(Vector3 vec)
    {
        Vector3 direction = new Vector3(vec.x - transform.position.x, vec.y - transform.position.y,0);
        return Vector3.ClampMagnitude(100 * direction, projectile_speed);
    }
}
