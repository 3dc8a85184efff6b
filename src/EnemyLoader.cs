using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Loader for Enemies
/// This loader is lightweight, once it "loads" an enemy it becomes an Enemy and removes itself from the game
/// Derive from this class if trying to make special Enemy loaders
/// This loader currently just spawns the enemies at the Loaders location, should probably spawn at a random location upon loading instead
/// </summary>
public class EnemyLoader : MonoBehaviour
{
    /// <summary>
    /// Prefab for enemy that will be loaded
    /// </summary>
    public GameObject enemy;

    /// <summary>
    /// Awake tags the object, and HiddenRoomLoader finds loaders by that tag.
    /// </summary>
    private void Awake()
    {
        // this is pretty jank this needs to be done bc enemy spawners infinitely spawn enemies otherwise
        gameObject.tag = "EnemyLoader";
        // no need to render an enemy spawner, it just spawns the enemy
        GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Loads an enemy based off of the states of the EnameyLoader derived class
    /// Derived classes should probably passthrough to this first, or give it alternative behavior (such as state "Activating" => enemy initializing)
    /// </summary>
    public virtual GameObject LoadEnemy()
    {
        // Positioned after instantiation, so the prefab's own position is overwritten.
        GameObject newEnemy = Instantiate(enemy);
        Assert.IsNotNull(newEnemy, "Could not find enemy");
        // keep enemy position loader position
        newEnemy.transform.position = this.transform.position;
        // To make this neat so that all enemies in the scene are within one gameobject,
        // i.e. all enemies within the Scene heirarchy will share the same parent,
        // we let the enemies have the same parent as the loaders. Henceforth specific 
        // loaders such as enemy spawners can make a gameobject that enemies will then
        // parent to whenever said object clones the enemy.
        newEnemy.transform.parent = this.gameObject.transform.parent;

        return newEnemy;
    }
}
