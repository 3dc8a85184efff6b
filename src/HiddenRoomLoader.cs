using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Loader for hidden rooms
/// The rooms need to exist in the scene for the loading script to work
/// </summary>
public class HiddenRoomLoader : MonoBehaviour
{
    /// <summary>
    /// Enemies spawn when the room wakes, so the room must already be in the scene.
    /// </summary>
    private void Awake()
    {
        // Load Room as bonus room after level loads.
        SpawnEnemies();
    }

    protected void SpawnEnemies()
    {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            // Relies on the tag that EnemyLoader sets in its Awake.
            if(child.gameObject.CompareTag("EnemyLoader"))
            {
                EnemyLoader loader = child.GetComponent<EnemyLoader>();
                Assert.IsNotNull(loader,"EnemyLoader doesn't have script");
                loader.LoadEnemy();
            }
        }
    }
}
