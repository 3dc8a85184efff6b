/*
 * An enemy's type and name, which are sent to the stats manager with player hits.
 */
using UnityEngine;

[System.Serializable]
public class EnemyInformation
{
    public EnemyType enemyType;
    public string enemyName;

    public enum EnemyType
    {
        Slime,
        Flame,
        Bat,
        Ghost
    }
}
