using UnityEngine;

// A bullet: it hurts the enemy it strikes and is removed on any contact.
public class Projectile : MonoBehaviour
{
    public int damage = 1;
    protected GameObject enemy; // what is being struck, for HitEnemy
    private bool spent = false;  // one strike, though two colliders may be met in one step

    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        Strike(coll.gameObject);
    }

    // Simple_Enemy's collider is a trigger; other triggers (pickups, narrative areas) are flown through.
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Simple_Enemy>() != null) Strike(other.gameObject);
    }

    private void Strike(GameObject target)
    {
        if (spent) return;
        spent = true;
        enemy = target;
        HitEnemy(damage);
        Destroy(gameObject);
    }

    // Deals the damage to an enemy, or counts a betrayal against a ghost; anything else is left alone.
    protected virtual void HitEnemy(int damage)
    {
        if (enemy.CompareTag("Ghost")) {
            GameManager.Instance.statsManager.betrayals++;
            return;
        }
        BaseEnemy baseEnemy = enemy.GetComponent<BaseEnemy>();
        Simple_Enemy simpleEnemy = enemy.GetComponent<Simple_Enemy>();
        bool killed;
        if (baseEnemy != null) {
            killed = baseEnemy.hp > 0;
            baseEnemy.LoseHP(damage);
            killed = killed && baseEnemy.hp <= 0;
        } else if (simpleEnemy != null) {
            killed = simpleEnemy.health > 0;
            simpleEnemy.LoseHealth(damage);
            killed = killed && simpleEnemy.health <= 0;
        } else {
            return;
        }
        GameManager.Instance.statsManager.shotsHit++;
        if (killed) GameManager.Instance.statsManager.enemiesKilled++;
    }
}
