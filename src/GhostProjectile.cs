/*
 * Projectile fired by a ghost: it damages the player and reports the hit under the ghost's
 * enemyInformation.
 */
using UnityEngine;

public class GhostProjectile : Projectile
{
    public EnemyInformation enemyInformation;
    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        // The base collision handling runs first, then player damage, then this object is
        // destroyed.
        base.OnCollisionEnter2D(coll);
        
        // Deal with HP loss of player and
        // telling the ghost that they hit
        if(coll.gameObject.tag == "Player")
        {
            Player player = coll.gameObject.GetComponent<Player>();
            int oldhp = player.hp;
            player.LoseHP(this.damage);
            if(player.hp < oldhp)
            {
                GameManager.Instance.statsManager.UpdatePlayerHit(player.hp, enemyInformation);
            }
            player.CheckGameover();
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Left empty, so this projectile does nothing to enemies it hits.
    /// </summary>
    protected override void HitEnemy(int hp)
    {
    }
}
