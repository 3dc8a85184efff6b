/*
 * Fires a three-bullet spread: one bullet aimed at where the player is heading, plus two copies
 * turned 20 and 40 degrees counterclockwise from it.
 */
using UnityEngine;

public class PredictiveShotgunEnemy : ShootingEnemy
{
    public override void Attack()
    {
        GameManager.Instance.soundManager.AttachSound(gameObject, SoundEnum.EnemyShoot, false, 1);
        // shoot it at the player
        GameObject middle = AttackMovingPlayer(1);

        ShiftedBullet(middle, 20);
        ShiftedBullet(middle, 40);
    }

    private void ShiftedBullet(GameObject bullet, float angleOffset)
    {
        float Cos = Mathf.Cos(angleOffset * Mathf.PI / 180);
        float Sin = Mathf.Sin(angleOffset * Mathf.PI / 180);

        Vector3 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
        Vector3 direction = Vector3.Normalize(velocity.NoZ());

        // A standard 2D rotation: direction (1,0) turned by 20 degrees gives about (0.940, 0.342).
        float xPrime = (direction.x * Cos - direction.y * Sin);
        float yPrime = (direction.y * Cos + direction.x * Sin);

        Vector3 PrimedDirection = new Vector3(xPrime, yPrime, 0);
        PrimedDirection = Vector3.Normalize(PrimedDirection);

        Vector3 spawnPoint = transform.position;
        GameObject newBullet = Instantiate(projectile, spawnPoint, Quaternion.identity);
        // The shifted bullets spawn at the enemy's centre and move at projectile_speed, like the
        // middle bullet.
        newBullet.GetComponent<Rigidbody2D>().velocity = PrimedDirection * projectile_speed;
        newBullet.GetComponent<EnemyProjectile>().enemyInformation = enemyInformation;
    }
}
