/*
 * Moves this object toward the player each frame and fires a projectile every freq frames,
 * triggering the attack animation 10 frames before each shot. Awake stores the player's transform
 * and a velocity value. Update builds a chase direction from these two values and passes the same
 * direction to FireShot to place and aim the shot. When the object touches the player it deals
 * collisionDamage, and it reports the hit to the stats manager only if hp actually dropped.
 */
using UnityEngine;

public class ChasingShootingScript : MonoBehaviour
{
    public Transform playerPos;
    public Vector3 playerVel;
    public int maxVelocity;
    public int collisionDamage;

    public GameObject projectile;

    public float projectile_speed;

    public int freq;
    public int distance;
    [SerializeField]
    private int time_since_shot;

    protected Animator animator;
    public EnemyInformation enemyInformation;

    void Awake()
    {
        // automatically find the player
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerPos = player.transform;
        // Vector3 is a struct, so this stores the player's velocity as it was during Awake, and
        // Update keeps adding that stored value.
        playerVel = player.GetComponent<Rigidbody2D>().velocity;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // follow the player
        Vector3 move = playerPos.position - transform.position + playerVel;

        // The normalized direction sets the chase speed to maxVelocity and also aims the shot.
        Vector3 direction = Vector3.Normalize(move.NoZ());

        Vector3 velocity = maxVelocity * direction;
        GetComponent<Rigidbody2D>().velocity = velocity;
        // slow down close to the player
        if ((move).magnitude < distance)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector3();
        }

        // Counts frames, not seconds: with freq 60 the attack trigger fires on frame 50 and the
        // shot on frame 60. If freq is 10 or less, the trigger never matches.
        time_since_shot++;
        if (time_since_shot == freq - 10)
        {
            if (animator != null)
            {
                animator.SetTrigger("attack");
            }
        }
        if (time_since_shot < freq) return;
        FireShot(direction);
        time_since_shot = 0;
    }

    protected void OnCollisionEnter2D(Collision2D other)
    {
        // Contains matches any tag that includes the text Player.
        if (other.gameObject.tag.Contains("Player"))
        {
            Player player = other.gameObject.GetComponent<Player>();
            int oldhp = player.hp;
            player.LoseHP(collisionDamage);
            if (player.hp < oldhp)
            {
                GameManager.Instance.statsManager.UpdatePlayerHit(player.hp, enemyInformation);
            }
            player.CheckGameover();
        }
    }

    private void FireShot(Vector3 direction)
    {
        // spawn the projectile in this direction
        Vector3 spawnPoint = transform.position + direction;
        GameObject bullet = Instantiate(projectile, spawnPoint, Quaternion.identity);
        Vector3 velocity = GetVelocity(spawnPoint);
        bullet.GetComponent<Rigidbody2D>().velocity = velocity;
        bullet.GetComponent<EnemyProjectile>().enemyInformation = enemyInformation;
    }

    private Vector3 GetVelocity(Vector3 vec)
    {
        Vector3 direction = new Vector3(vec.x - transform.position.x, vec.y - transform.position.y, 0);
        // The offset to the spawn point has length 1, so 100 * direction has length 100. Clamping
        // then gives a speed of exactly projectile_speed, for example 5, whenever that value is at
        // most 100.
        return Vector3.ClampMagnitude(100 * direction, projectile_speed);
    }
}
