// The run's figures for the death screen. A plain singleton, there before any scene object.
public class StatsManager
{
    public static readonly StatsManager Instance = new StatsManager();

    public string killedBy = "";
    public int enemiesKilled;
    public int shotsFired;
    public int shotsHit;
    public int betrayals;

    public void UpdatePlayerHit(int hp, EnemyInformation enemy)
    {
        if (hp <= 0) killedBy = enemy.enemyName;
    }

    public void PartialReset()
    {
        killedBy = "";
        enemiesKilled = shotsFired = shotsHit = betrayals = 0;
    }
}
