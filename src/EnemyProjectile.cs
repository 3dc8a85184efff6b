/*
 * Enemy bullet that damages the player or the President on contact and removes itself.
 */
using UnityEngine;

public class EnemyProjectile : Projectile
{
    public EnemyInformation enemyInformation;
    // Remove the bullet on contact. Does nothing if target is an enemy (do nothing)
    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        // Player hits are reported only when LoseHP actually lowered hp, and CheckGameover runs
        // either way.
        if (coll.gameObject.tag == "Player")
        {
            BasePlayer player = coll.gameObject.GetComponent<BasePlayer>();
            int oldhp = player.hp;
            player.LoseHP(damage);
            if (player.hp < oldhp)
            {
                GameManager.Instance.statsManager.UpdatePlayerHit(player.hp, enemyInformation);
            }
            player.CheckGameover();
        }
        else if (coll.gameObject.tag == "President")
        {
            President President = coll.gameObject.GetComponent<President>();
            President.LoseHP(damage);
            President.CheckGameover();
        }
        // Reached on every collision, so walls and enemies also destroy the bullet.
        Destroy(gameObject);
    }
}
