using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Moving and sleeping enemies, the boss, projectiles, game over, the time loop, level objects, levels.
public class BossLoopLevelTests : Play
{
    static Vector3 Pos(string name) => Find(name).transform.position;
    static object Field(object o, string f) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    static int Attacks(BossEnemy b) => Enumerable.Range(0, 80).Select(_ => b.ChooseAttack()).Distinct().Count();
    static StatsManager Stats => StatsManager.Instance;
    static string Dialogue => TextOf("DialogueText");
    void Jump(string key) { Press(key); Keys(1); }


    void Shoot(int times, string dir)
    {
        for (int i = 0; i < times; i++) Press(dir);
    }

    [Fact]
    public void DasherAndChaserCloseInAndHurtOnContact()
    {
        Start();
        Jump("f1");
        float dasher = Vector3.Distance(Pos("Dasher"), Player.transform.position);
        Keys(200);
        Assert.True(Vector3.Distance(Pos("Dasher"), Player.transform.position) < dasher - 0.3f);
        Assert.InRange(Pos("Chaser").x, 5.4f, 5.6f);
        Keys(50, "d");
        Keys(30);
        Assert.True(Player.gameover);
        Assert.Equal("Chaser", Stats.killedBy);
    }

    // Level 2: the hunter closes to its distance and fires, the blob chases and bites, the turret turns; two shots kill the blob.
    [Fact]
    public void HunterBlobAndTurret()
    {
        Start();
        Jump("f2");
        Assert.Equal("look_west", Get<SpriteRenderer>("Turret").sprite.name);
        Keys(185);
        Assert.Contains(Object.FindObjectsOfType<EnemyProjectile>(), p => p.enemyInformation.enemyName == "Hunter");
        Keys(75);
        Assert.InRange(Vector3.Distance(Pos("Hunter"), Player.transform.position), 3.9f, 4.1f);
        Assert.InRange(Pos("Blob").x, -1.2f, -0.5f);
        Assert.True(In("Blob", "Attack"));
        Keys(30, "d");
        Assert.Equal("look_south", Get<SpriteRenderer>("Turret").sprite.name);
        Shoot(2, "left");
        Keys(20);
        Assert.Null(Find("Blob"));
    }

    // Level 3: the assassin walks into the President; his death ends the game.
    [Fact]
    public void AssassinKillsThePresident()
    {
        Start();
        Jump("f3");
        Keys(330);
        Assert.Equal(0, Get<President>("President").hp);
        Assert.True(Player.gameover);
        Assert.Equal("MISSION FAILED! THE PRESIDENT IS DEAD!", TextOf("Title"));
    }

    // Level 3: the Sleeper at 0 hp sleeps its 200 frames, ignoring hits, then wakes with its 3 hp.
    [Fact]
    public void SleeperSleepsForItsTimeThenWakesWithFullHp()
    {
        Start();
        Jump("f3");
        var s = Get<SleepingEnemy>("Sleeper");
        s.LoseHP(3);
        Keys(20);
        Assert.True(In("Sleeper", "Sleeping"));
        s.LoseHP(1);
        Assert.Equal(0, Field(s, "currentHp"));
        Keys(175);
        Assert.True(In("Sleeper", "Sleeping"));
        Keys(10);
        Assert.False(In("Sleeper", "Sleeping"));
        Assert.Equal(3, Field(s, "currentHp"));
        Assert.NotNull(Find("Sleeper"));
    }

    // Level 9 (hp 30, checkpoints 20 and 10): a relaunched attack blocks the next while it fires; sleeps, drops a field, wakes with explosions, adds an attack at each; dies for 1000.
    [Fact]
    public void BossCheckpointsAndDeath()
    {
        Start();
        Jump("f9");
        var boss = Get<BossEnemy>("Boss");
        var bar = new[] { "Green", "Yellow", "Red" }.Select(n => Find(n).GetComponent<UnityEngine.UI.Image>()).ToArray();
        Assert.Equal(2, Attacks(boss));
        var attacks = (List<Attack>)Field(boss, "attacks");
        for (int i = 0; i < 3000 && attacks.Any(a => a.stillShooting); i++) Keys(1);
        var launch = Field(boss, "attackCoroutine");
        for (int i = 0; i < 3000 && Field(boss, "attackCoroutine") == launch; i++) Keys(1);
        Assert.True(((Attack)Field(boss, "currentAttack")).stillShooting);
        boss.LoseHP(10);
        Keys(45);
        Assert.Equal("It's asleep! A force field is down. (space)", Dialogue);
        Assert.False(boss.forceFields[0].activeSelf);
        Assert.True(boss.forceFields[1].activeSelf);
        Press("space");
        Keys(20);
        Assert.True(In("Boss", "Sleeping"));
        Assert.True(In("LeftEye", "Sleeping") && In("RightEye", "Sleeping"));
        boss.LoseHP(5);
        Assert.Equal(20, boss.hp);
        Keys(140);
        Assert.False(boss.invulnerable);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Explosion(Clone)");
        Assert.True(Printed("sound: effect_01_transition_explosion"));
        Assert.Equal(3, Attacks(boss));
        boss.LoseHP(5);
        Assert.Equal(new[] { 0f, 0.5f, 1f }, bar.Select(i => i.fillAmount));
        boss.LoseHP(5);
        Keys(50);
        Assert.Equal("Asleep again! The last force field is down.", Dialogue);
        Assert.False(boss.forceFields[1].activeSelf);
        Keys(150);
        Assert.Equal(4, Attacks(boss));
        boss.LoseHP(5);
        Assert.Equal(0.5f, bar[2].fillAmount);
        int score = int.Parse(TextOf("Score"));
        boss.LoseHP(5);
        Assert.Equal(score + 1000, int.Parse(TextOf("Score")));
        Assert.Null(Find("Green"));
        Keys(60);
        Assert.Null(Find("Boss"));
        Assert.Equal("It's over. Time to clean up.", Dialogue);
        Assert.NotNull(Find("PresidentBox"));
    }

    // A ghost's bullet hurts the player, a shot at a ghost is a betrayal (a ghost's replay of it is not), shots at the crate count hits and a kill, an enemy bullet hurts the President.
    [Fact]
    public void ProjectilesHurtAndCount()
    {
        Start();
        Keys(20, "d");
        Press("up");
        Keys(1, "r");
        Keys(20, "w", "d");
        Keys(3);
        Assert.Equal(4, Player.hp);
        Keys(14);
        Press("down");
        Keys(5);
        Assert.Equal(1, Stats.betrayals);
        Assert.All(Object.FindObjectsOfType<Ghost>(), g => Assert.Equal(5, g.hp));
        Keys(1, "r");
        Keys(45);
        Assert.Equal(1, Stats.betrayals);
        Jump("f5");
        Shoot(2, "up");
        Keys(10);
        Assert.Null(Find("Crate"));
        Assert.Equal((4, 2, 1), (Stats.shotsFired, Stats.shotsHit, Stats.enemiesKilled));
        Jump("f3");
        var b = (GameObject)Object.Instantiate(Resources.Load("EnemyProjectile"), new Vector3(1.5f, 300, 0), Quaternion.identity);
        b.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        Keys(20);
        Assert.Equal(2, Get<President>("President").hp);
    }

    // The level 2 sample session: killed by a Double Star bullet, then r restarts the level.
    [Fact]
    public void DeathScreenAndRestart()
    {
        Start();
        Jump("f2");
        Keys(260);
        Keys(30, "d");
        Shoot(2, "left");
        Keys(338);
        Assert.Equal("YOU DIED! YOU'RE A MESS!", TextOf("Title"));
        Assert.Equal(new[] { "Killed By: Double Star", "Enemies Killed: 1", "Shots Fired: 2", "Accuracy: 100% [You cleaned up]", "Betrayals: 0" },
            new[] { "KilledBy", "EnemiesKilled", "ShotsFired", "Accuracy", "Betrayals" }.Select(TextOf));
        Keys(1, "r");
        Assert.False(Player.gameover);
        Assert.Equal(5, Player.hp);
        Assert.Equal(new Vector3(0, 200, 0), Player.transform.position);
        Assert.Null(Find("Title"));
        Assert.Equal(new Vector3(-6, 200, 0), Pos("Blob"));
        Assert.Equal("100000", TextOf("Score"));
    }

    [Theory]
    [InlineData(0, 0, "0% [Poor]")]
    [InlineData(100, 9, "9% [Poor]")]
    [InlineData(10, 1, "10% [Just terrible]")]
    [InlineData(5, 1, "20% [Aim much?]")]
    [InlineData(10, 3, "30% [Weak sauce]")]
    [InlineData(5, 2, "40% [Where's the barn?]")]
    [InlineData(2, 1, "50% [F-]")]
    [InlineData(3, 2, "66% [Getting there]")]
    [InlineData(10, 7, "70% [C's get degrees!]")]
    [InlineData(5, 4, "80% [Decent]")]
    [InlineData(100, 99, "99% [Mildly Impressive]")]
    [InlineData(4, 4, "100% [You cleaned up]")]
    [InlineData(1, 3, "300% [#ShotgunSkillz]")]
    public void AccuracyMessageBands(int fired, int hit, string shown)
    {
        Start();
        Stats.shotsFired = fired;
        Stats.shotsHit = hit;
        Game.GameOver();
        Assert.Equal("Accuracy: " + shown, TextOf("Accuracy"));
    }

    // The run (20 d, up, rest) is replayed by a ghost every 22 frames from where it began.
    [Fact]
    public void TimeLoopReplaysTheLastRun()
    {
        Start();
        Jump("f2");
        Keys(20, "d");
        Press("up");
        float hand = Hand;
        Keys(1, "r");
        Assert.Equal(new Vector3(0, 200, 0), Player.transform.position);
        var ghost = Object.FindObjectOfType<Ghost>();
        Assert.Equal(Player.transform.position, ghost.transform.position);
        Keys(10);
        float x = ghost.transform.position.x;
        Assert.True(x > 0.5f);
        Keys(22);
        Assert.Equal(x, ghost.transform.position.x, 3);
        Assert.True(Printed("sound: PlayerShoot (volume 0.5)"));
        Assert.True(Hand < hand);
    }


    class Source : IPlayerInputSource
    {
        public Queue<PlayerInput> Q;
        public PlayerInput GetInput() => Q.Dequeue();
    }

    // Equal frames merge into runs (the last one pushed on eject), replay gives each run repeats + 1 frames, then the finish action.
    [Fact]
    public void InputRunLengthAndReplay()
    {
        PlayerInput I(float x) => new PlayerInput(new Vector2(x, 0), new bool[8], false);
        var frames = new[] { I(1), I(1), I(1), I(0), I(-1), I(-1), I(0) };
        var rec = new InputRecorder(new Source { Q = new Queue<PlayerInput>(frames) }, new Vector3(2, 3, 0), Gun.Weapon.Uzi, 7);
        foreach (var _ in frames) rec.Record();
        var play = rec.Eject();
        Assert.Equal((new Vector3(2, 3, 0), Gun.Weapon.Uzi, 7), (play.StartingPosition, play.StartingWeapon, play.StartingAmmo));
        Assert.Equal(new[] { 2, 0, 1, 0 }, ((IList<InputEvents>)Field(play, "events")).Select(e => e.repeats));
        Assert.Equal(new[] { 1f, 1, 1, 0, -1, -1, 0 }, frames.Select(_ => play.GetInput().move.x));
        int finished = 0;
        play.OnFinish(() => { finished++; play.Rewind(); });
        Assert.Equal(1f, play.GetInput().move.x);
        Assert.Equal(1, finished);
    }

    // Room 6: the wall cracks and opens its hidden room of slimes; the elevator's destruction takes the player to level 1.
    [Fact]
    public void Room6WallHiddenRoomAndElevator()
    {
        Start();
        IntoEastDoor();
        Keys(15);
        var wall = Get<SpriteRenderer>("CrackedWall");
        Press("right");
        Keys(45);
        Assert.Equal("crack2", wall.sprite.name);
        Press("right");
        Keys(45);
        Assert.Equal("crack3", wall.sprite.name);
        Press("right");
        Keys(45);
        Assert.Null(Find("CrackedWall"));
        Assert.Equal(new[] { new Vector3(22, 12, 0), new Vector3(22, 8, 0) },
            Engine.Objects().Where(g => g.name == "Slime(Clone)").Select(g => g.transform.position));
        Keys(69, "d");
        Shoot(3, "up");
        Keys(20);
        Assert.Null(Find("Elevator"));
        Assert.True(Printed("sound: effect_01_transition_explosion"));
        Keys(20);
        Assert.Equal("1", Game.levelManager.GetCurrentLevel());
        Assert.Equal(new Vector3(0, 100, 0), Player.transform.position);
    }

    [Fact]
    public void Level0Decor()
    {
        Start();
        Assert.Contains(Get<SpriteRenderer>("Rocks").sprite.name, new[] { "rocks1", "rocks2", "rocks3" });
        Assert.Contains(Get<SpriteRenderer>("Floor").sprite.name, new[] { "floor1", "floor2", "floor3" });
        Keys(5, "w");
        Assert.True(Get<SpriteRenderer>("Button w").color.g < 1);
        Assert.Equal(Color.white, Get<SpriteRenderer>("Button a").color);
        Keys(1);
        Assert.Equal(Color.white, Get<SpriteRenderer>("Button w").color);
        var title = Get<TMPro.TextMeshProUGUI>("LevelTitle");
        Assert.Equal(0.07f, title.color.a, 3);
        Keys(150);
        Assert.Equal(151 / 255f, title.color.a);
    }

    // Level 1: the destroyed wall hides the overlay and its hint, and its narrative speaks.
    [Fact]
    public void Level1WallOpensThePassage()
    {
        Start();
        Jump("f1");
        var overlay = Find("Overlay");
        var hint = Find("WallHint");
        Shoot(3, "left");
        Keys(40);
        Assert.Null(Find("Level1Wall"));
        Assert.False(overlay.activeSelf);
        Assert.False(hint.activeSelf);
        Assert.Equal("A secret passage!", Dialogue);
    }

    // After Room 6 was visited, reloading level 0 must land in a fresh Room 1 (the elevator's OnDestroy must not fire the level 1 transition).
    [Fact]
    public void ReloadCurrentLevelAndGetCurrentLevel()
    {
        Start();
        Keys(14, "a");
        Assert.Null(Find("Uzi"));
        IntoEastDoor();
        Keys(30);
        Assert.Equal("0", Game.levelManager.GetCurrentLevel());
        Game.levelManager.ReloadCurrentLevel();
        Keys(20);
        Assert.Equal("0", Game.levelManager.GetCurrentLevel());
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.NotNull(Find("Uzi"));
        Jump("f9");
        Assert.Equal("9", Game.levelManager.GetCurrentLevel());
    }

    // The example's rooms pass; a neighbour that doesn't name Room 6 back and a side without its door are reported.
    [Fact]
    public void RoomIntegrityCheckReportsMisconfiguredRooms()
    {
        RoomIntegrityCheck.AssertRoomsProperlyConfigured();
        Assert.False(Printed("ERROR"));
        var room6 = ((GameObject)Resources.Load("Level0/Room 6")).GetComponent<Room>();
        room6.westRoomName = RoomName.Level1Room1;
        room6.northRoomName = RoomName.Level0Room1;
        RoomIntegrityCheck.AssertRoomsProperlyConfigured();
        Assert.Equal(4, Count("ERROR"));
        Assert.True(Printed("room Level0Room6 doesn't lead back to Level0Room1"));
        Assert.True(Printed("room Level0Room6 has a neighbour but no NorthDoor"));
    }

    // 30 -> 19 passes checkpoint one (20) without sleeping; 19 -> 10 hits checkpoint two exactly.
    [Fact]
    public void BossCheckpointsOnlyOnExactHp()
    {
        Start();
        Jump("f9");
        var boss = Get<BossEnemy>("Boss");
        boss.LoseHP(11);
        Keys(5);
        Assert.False(boss.invulnerable);
        Assert.False(boss.checkPointOneDialogue.activeSelf);
        Assert.Equal(2, Attacks(boss));
        boss.LoseHP(9);
        Keys(5);
        Assert.True(boss.invulnerable);
        Assert.True(boss.checkPointTwoDialogue.activeSelf);
        Assert.True(boss.forceFields[0].activeSelf);
        Assert.False(boss.forceFields[1].activeSelf);
        Assert.Equal(3, Attacks(boss));
    }

    // With both dynamite the checkpoints show the dynamite lines and the force fields stay up.
    [Fact]
    public void BossDynamiteKeepsTheForceFields()
    {
        Start();
        Keys(31, "s");
        Keys(20, "a");
        Keys(40, "d");
        Assert.True(Player.hasMultipleDynamite);
        Jump("f9");
        var boss = Get<BossEnemy>("Boss");
        boss.LoseHP(10);
        Keys(2);
        Assert.True(boss.dynamiteOneDialogue.activeSelf);
        Assert.False(boss.checkPointOneDialogue.activeSelf);
        Press("space");
        Press("space");
        Keys(170);
        boss.LoseHP(10);
        Keys(2);
        Assert.True(boss.dynamiteTwoDialogue.activeSelf);
        Assert.False(boss.checkPointTwoDialogue.activeSelf);
        Assert.True(boss.forceFields.All(f => f.activeSelf));
    }

    // A ghost's Basic shot carries no EnemyInformation of its own: the kill must still end in the death screen.
    [Fact]
    public void GhostShotKillsThePlayer()
    {
        Start();
        Keys(20, "d");
        Press("up");
        Keys(1, "r");
        Keys(20, "w", "d");
        Keys(120);
        Assert.True(Player.gameover);
        Assert.Equal("YOU DIED! YOU'RE A MESS!", TextOf("Title"));
        Assert.Equal("Killed By: Your Past Self", TextOf("KilledBy"));
    }

    // Restarting while the death screen still fades in must leave the watch whole.
    [Fact]
    public void QuickRestartLeavesTheWatchWhole()
    {
        Start();
        Jump("f3");
        Keys(330);
        Assert.True(In("WatchBG", "Shatter"));
        Keys(1, "r");
        Keys(5);
        Assert.False(In("WatchBG", "Shatter"));
        Assert.Equal(3, Get<President>("President").hp);
    }
}
