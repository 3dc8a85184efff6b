/*
 * Fires eight bullets outward in a star: four along the axes and four on the diagonals, each
 * spawned around the enemy and moving directly away from it. Attack plays the sound and builds the
 * spawn points, then hands them to ShootPattern. ShootPattern derives each velocity from where the
 * spawn point sits relative to the enemy. Subclasses reuse ShootPattern with their own points and
 * speeds.
 */
using UnityEngine;

public class StarShootingEnemy : ShootingEnemy
{

    /// <summary>
    /// Axis points sit 0.25 from the centre and diagonal points about 0.354 from it, since the
    /// diagonals use offset on both axes.
    /// </summary>
    protected float offset = 0.25f;
    public override void Attack()
    {
        GameManager.Instance.soundManager.AttachSound(gameObject, SoundEnum.EnemyShoot, false, 1);
        // find spawn locations of projectiles
        Vector3[] vectors = StarProjectileLocations();
        ShootPattern(vectors, projectile_speed);
    }

    protected void ShootPattern(Vector3[] positions, float speed)
    {
        foreach (Vector3 pos in positions)
        {
            // spawn the projectile in this direction
            GameObject bullet = Instantiate(projectile, pos, Quaternion.identity);
            // Each bullet's direction comes from its spawn position, so the order of positions
            // does not matter.
            Vector3 velocity= GetVelocity(pos, speed);
            bullet.GetComponent<Rigidbody2D>().velocity = velocity;
            bullet.GetComponent<EnemyProjectile>().enemyInformation = enemyInformation;
        }
    }

    protected Vector3 GetVelocity(Vector3 vec, float speed)
    {
        // finds a normalized vector from transform.position to passed argument
        Vector3 direction = new Vector3(vec.x - transform.position.x, vec.y - transform.position.y, 0);
        // Normalizing makes every bullet move at exactly speed, whatever the spawn distance. A
        // point at the enemy's centre gives zero velocity.
        return Vector3.Normalize(direction) * speed;
    }

    private Vector3[] StarProjectileLocations()
    {
        // creates a star of points all equidistant from the transforms position
        Vector3[] vectors = new Vector3[8];
        // First axis aligned to match the nexus
        vectors[0] = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
        // Each opposite pair of points fires back-to-back along one line.
        vectors[1] = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
        vectors[2] = new Vector3(transform.position.x, transform.position.y + offset, transform.position.z);
        vectors[3] = new Vector3(transform.position.x, transform.position.y - offset, transform.position.z);
        // Second diagonal axis
        vectors[4] = new Vector3(transform.position.x + offset, transform.position.y + offset, transform.position.z);
        // The diagonal points are listed so that each entry is followed by its opposite.
        vectors[5] = new Vector3(transform.position.x - offset, transform.position.y - offset, transform.position.z);
        vectors[6] = new Vector3(transform.position.x + offset, transform.position.y - offset, transform.position.z);
        vectors[7] = new Vector3(transform.position.x - offset, transform.position.y + offset, transform.position.z);
        return vectors;
    }
}
