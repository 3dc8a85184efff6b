/*
 * Holds one planned shot, so a caller can fire it later with Shoot and then wait the time Shoot
 * returns. SetValues copies the transform's position and up direction at call time, so moving that
 * transform afterward does not change the shot.
 */
using UnityEngine;

public class Shot : ScriptableObject
{
    private Vector3 position;
    private Vector3 direction;
    private float waitTime;
    private float speed;
    private GameObject projectile;
    private EnemyInformation enemyInformation;

    public void SetValues(Transform transform, float angle, float speed, float waitTime, 
        GameObject projectile, EnemyInformation enemyInformation)
    {
        this.position = transform.position;
        this.direction = GetDirection(transform, angle);
        this.waitTime = waitTime;
        this.speed = speed;
        this.projectile = projectile;
        this.enemyInformation = enemyInformation;
    }

    private Vector3 GetDirection(Transform transform, float angle)
    {
        // Turns transform.up counterclockwise by angle degrees in the XY plane. For example, up
        // (0,1) at 90 degrees gives (-1,0).
        float Cos = Mathf.Cos(angle * Mathf.PI / 180);
        float Sin = Mathf.Sin(angle * Mathf.PI / 180);

        float x = (transform.up.x * Cos - transform.up.y * Sin);
        float y = (transform.up.y * Cos + transform.up.x * Sin);

        var rotatedDirection = new Vector3 (x, y, 0);
        rotatedDirection = Vector3.Normalize(rotatedDirection);
        return rotatedDirection;
    }

    public float Shoot()
    {
        Vector3 velocity;
        GameObject bullet = Instantiate(projectile, this.position, Quaternion.identity);
        // The direction is a unit vector, so the bullet's speed equals speed.
        velocity = this.direction * this.speed;
        bullet.GetComponent<Rigidbody2D>().velocity = velocity;
        bullet.GetComponent<EnemyProjectile>().enemyInformation = this.enemyInformation;
        GameManager.Instance.soundManager.AttachSound(bullet, SoundEnum.EnemyShoot, false, 1);
        // Returns the stored delay so the caller can wait that long before the next shot.
        return waitTime;
    }

    public void SetWaitTime(float waitTime)
    {
        this.waitTime = waitTime;
    }
}
