using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueScoreSoundEnemyTests : Play
{
    Text Box(string name) => Game.dialogueManager.transform.Find(name).GetComponent<Text>();
    string Line => Box("DialogueText").text;
    bool Shown(string box) => Game.dialogueManager.gameObject.activeSelf && Box(box).gameObject.activeSelf;
    static bool Paused => Game.levelManager.IsPaused();
    static int Score => int.Parse(TextOf("Score"));
    static Vector2[] Bullets(string from, float speed) => Object.FindObjectsOfType<EnemyProjectile>()
        .Where(p => Vector3.Distance(p.transform.position, Find(from).transform.position) < 1).Select(p => p.GetComponent<Rigidbody2D>().velocity)
        .Where(v => Mathf.Abs(v.magnitude - speed) < 0.01f).Select(v => v / speed).ToArray();
    static double Angle(Vector2 v) => System.Math.Round((System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI + 360) % 360, 1);
    static void Slide(string name, float value) => Object.FindObjectsOfType<Slider>().First(s => s.name == name).value = value;

    /// Walking into Level 0's frozen welcome: typed a character a frame, Space completes, Space dismisses; then the unfrozen hint times out.
    [Fact]
    public void DialogueTypesCompletesAndDismisses()
    {
        Start();
        Keys(45, "d");
        Assert.Equal("A", Line);
        Keys(4);
        Assert.Equal("Anoth", Line);
        Assert.True(Paused && Shown("SpaceToContinue"));
        Press("space");
        Assert.Equal("Another day, another mess. (space)", Line);
        Keys(250);
        Assert.True(Paused && Shown("SpaceToContinue"));
        Press("space");
        Assert.False(Paused);
        Keys(25);
        Assert.False(Game.dialogueManager.gameObject.activeSelf);
        Keys(20, "d");
        Assert.StartsWith("The exi", Line);
        Assert.False(Paused || Shown("SpaceToContinue"));
        Keys(190);
        Assert.Equal("The exit is to the east.", Line);
        Keys(20);
        Assert.False(Game.dialogueManager.gameObject.activeSelf);
    }

    /// The President's line shows his box; Room 6's wall narrative says its hint twice, then its second line.
    [Fact]
    public void NarrativeSpeakers()
    {
        Start();
        Press("f3");
        Keys(40);
        Assert.Equal("Janitor! Get me out of here!", Line);
        Assert.True(Shown("PresidentBox"));
        Press("f12");
        Keys(45, "d");
        Assert.False(Shown("PresidentBox"));
        Press("space");
        Press("space");
        Keys(125, "d");
        foreach (var said in new[] { "This wall looks suspicious...", "This wall looks suspicious...", "Maybe I should shoot it!" })
        {
            Keys(10, "d");
            Keys(30);
            Assert.Equal(said, Line);
            Keys(10, "a");
        }
    }

    /// While a frozen dialogue pauses Level 1, the chaser stands and no one counts toward a shot or dash; the boss idles too.
    [Fact]
    public void FrozenDialoguePausesEnemies()
    {
        Start();
        Press("f1");
        Keys(180);
        Keys(33, "a");
        Assert.True(Paused);
        int shots = Count("EnemyShoot");
        var chaser = Get<Rigidbody2D>("Chaser");
        var dasher = Find("Dasher").transform.position;
        Keys(300);
        Assert.Equal(Vector2.zero, chaser.velocity);
        Assert.Equal(dasher, Find("Dasher").transform.position);
        Press("space");
        Press("space");
        Keys(20);
        Assert.False(Paused);
        Assert.Equal(shots, Count("EnemyShoot"));
        Assert.True(In("Dasher", "Idle"));
        Assert.NotEqual(Vector2.zero, chaser.velocity);
        Press("f9");
        Game.levelManager.PauseGame();
        Keys(400);
        Assert.True(In("Boss", "Idle"));
        Game.levelManager.UnpauseGame();
        Keys(20);
        Assert.Equal(shots, Count("EnemyShoot"));
        Keys(250);
        Assert.True(Count("EnemyShoot") > shots);
    }

    /// 100000, -10 a half second, +100 a kill, +1000 the boss, frozen on game over, 100000 again on reset.
    [Fact]
    public void ScoreTicksAddsFreezesAndResets()
    {
        Start();
        Assert.Equal(100000, Score);
        Keys(25);
        Assert.Equal(99990, Score);
        Press("f1");
        int s = Score;
        Get<BaseEnemy>("Chaser").LoseHP(3);
        Assert.Equal(s + 100, Score);
        Press("f9");
        s = Score;
        Get<BaseEnemy>("Boss").LoseHP(30);
        Assert.Equal(s + 1000, Score);
        Player.LoseHP(5);
        Player.CheckGameover();
        s = Score;
        Keys(100);
        Assert.Equal(s, Score);
        Keys(1, "r");
        Assert.Equal(100000, Score);
        Keys(30);
        Assert.Equal(99990, Score);
    }

    /// The watch ticks while shown, rewinds to 0 with the soundtrack reversed, and shatters on the death screen.
    [Fact]
    public void WatchTicksRewindsAndShatters()
    {
        Start();
        Keys(50);
        Press("f2");
        Assert.Equal(0, Hand);
        Keys(100);
        Assert.Equal(50, Hand, 1);
        var music = Camera.main.GetComponent<AudioSource>();
        Keys(1, "r");
        Keys(14);
        Assert.True(music.pitch < 0 && Hand < 45);
        Keys(86);
        Assert.True(Hand < 1);
        Assert.Equal(1, music.pitch);
        Player.LoseHP(5);
        Player.CheckGameover();
        float stopped = Hand;
        Keys(50);
        Assert.True(In("WatchBG", "Shatter"));
        Assert.Equal(stopped, Hand);
    }

    /// Menu sliders set the track's volume and pitch and OptionStats; each new start fades the playing track out; the game plays at the kept volumes.
    [Fact]
    public void SlidersSetVolumeAndNewTracksFadeTheOld()
    {
        Start("MainMenu");
        Engine.Click("Music");
        Assert.True(Printed("sound: track_main_theme (volume 1)"));
        var cam = Camera.main.gameObject;
        var first = cam.GetComponent<AudioSource>();
        Slide("MusicVolume", 0.5f);
        Slide("EffectsVolume", 0.8f);
        Slide("Pitch", 1.5f);
        Assert.Equal((0.5f, 1.5f, 0.5f, 0.8f), (first.volume, first.pitch, OptionStats.musicvolume, OptionStats.effectvolume));
        Engine.Click("Music");
        Assert.True(Printed("sound: track_main_theme (volume 0.5)"));
        Keys(125);
        Assert.Equal(0.25f, first.volume, 2);
        var second = cam.GetComponents<AudioSource>()[1];
        Engine.Click("Music");
        Keys(125);
        Assert.Equal(0.25f, second.volume, 2);
        Keys(130);
        Assert.Single(cam.GetComponents<AudioSource>());
        Slide("Volume", 0.3f);
        Assert.Equal(0.3f, cam.GetComponent<AudioSource>().volume);
        Engine.Click("Play");
        Keys(3);
        var track = Camera.main.GetComponent<AudioSource>();
        Assert.Equal(("track_level_triangle", 0.5f, true), (track.clip.name, track.volume, track.loop));
        Press("left");
        Assert.True(Printed("sound: PlayerShoot (volume 0.8)"));
    }

    /// Move clears moving; the Dasher winds up, dashes and recovers; hits sound, the killing one scores once, dies and the body is removed.
    [Fact]
    public void EnemyLifeAndAttack()
    {
        Start();
        Press("f1");
        Get<Animator>("Shooter").SetBool("moving", true);
        var states = new System.Collections.Generic.List<string>();
        var body = Get<Rigidbody2D>("Dasher");
        Vector2 before = body.velocity;
        for (int i = 0; i < 190; i++)
        {
            Keys(1);
            var now = new[] { "AttackFrontSwing", "Attack", "AttackBackSwing", "Idle" }.First(s => In("Dasher", s) || s == "Idle");
            if (states.LastOrDefault() != now) states.Add(now);
            if (now == "AttackFrontSwing") Assert.Equal(before, body.velocity);
        }
        Assert.Equal(new[] { "Idle", "AttackFrontSwing", "Attack", "AttackBackSwing", "Idle" }, states);
        Assert.NotEqual(before, body.velocity);
        Assert.False(Get<Animator>("Shooter").GetBool("moving"));
        Assert.True(In("Shooter", "Idle"));
        var dasher = Get<BaseEnemy>("Dasher");
        dasher.LoseHP(1);
        Assert.Equal(1, Count("sound: EnemyHit"));
        Assert.Equal(0, Count("FlameDeath"));
        int s = Score;
        dasher.LoseHP(1);
        dasher.LoseHP(1);
        Assert.Equal((s + 100, 1), (Score, Count("sound: FlameDeath")));
        Keys(2);
        Assert.True(In("Dasher", "Death"));
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(Get<Collider2D>("Dasher").enabled);
        Keys(25);
        Assert.Null(Find("Dasher"));
    }

    /// The Shooter leads the moving player; the star shooters fire 8 and 16 ways, the turret 3 shots 20 degrees apart.
    [Fact]
    public void ShootingEnemies()
    {
        Start();
        Press("f1");
        Keys(130);
        Keys(19, "s");
        Assert.Empty(Bullets("Shooter", 3));
        Keys(1, "s");
        Vector2 aim = ((Vector2)(Player.transform.position - Find("Shooter").transform.position)).normalized;
        Vector2 shot = Assert.Single(Bullets("Shooter", 3));
        Assert.True(shot.y < aim.y - 0.05f && shot.x < 0);
        Keys(50);
        Assert.Equal(new[] { 0, 45, 90, 135, 180, 225, 270, 315 }, Bullets("StarShooter", 2.5f).Select(v => (int)Angle(v)).OrderBy(a => a));
        Press("f2");
        Keys(200);
        Assert.Equal(8, Bullets("DoubleStar", 2.5f).Length);
        Assert.Equal(new[] { 26.6, 63.4, 116.6, 153.4, 206.6, 243.4, 296.6, 333.4 }, Bullets("DoubleStar", 1.5f).Select(Angle).OrderBy(a => a));
        Keys(36);
        var spread = Bullets("Turret", 3).Select(Angle).OrderBy(a => a).ToArray();
        Assert.Equal(3, spread.Length);
        Assert.Equal(20, spread[1] - spread[0], 1);
        Assert.Equal(20, spread[2] - spread[1], 1);
    }

    /// A stun holds the Shooter's count; sleep resets the Sleeper's, so it waits a full round after waking.
    [Fact]
    public void StunAndSleepStopTimers()
    {
        Start();
        Press("f1");
        Keys(100);
        Get<BaseEnemy>("Shooter").LoseHP(1);
        Keys(55);
        Assert.Equal(0, Count("EnemyShoot"));
        Keys(10);
        Assert.Equal(1, Count("EnemyShoot"));
        Press("f3");
        Keys(100);
        Get<BaseEnemy>("Sleeper").LoseHP(3);
        Keys(400);
        Assert.Equal(1, Count("EnemyShoot"));
        Keys(100);
        Assert.Equal(2, Count("EnemyShoot"));
    }

    /// The score stops at 0 instead of going negative.
    [Fact]
    public void ScoreClampedAtZero()
    {
        Start();
        Game.ScoreManager.AddScore(-99995);
        Keys(25);
        Assert.Equal(0, Score);
        Keys(50);
        Assert.Equal(0, Score);
    }

    /// A death sound missing from the library logs an error and plays nothing.
    [Fact]
    public void UnknownSoundLogsAnError()
    {
        Start();
        Press("f1");
        Get<BaseEnemy>("Shooter").LoseHP(2);
        Assert.True(Printed("ERROR: Sound requested is neither a soundtrack nor an effect. Requested mars"));
        Assert.True(Printed("sound: <none>"));
    }

    /// A new line replaces one still typing, and the old line's hide timer does not close it early.
    [Fact]
    public void NewLineWhileTyping()
    {
        Start();
        Game.dialogueManager.Display(DialogueSpeaker.Janitor, "first line", 1, false);
        Keys(3);
        Game.dialogueManager.Display(DialogueSpeaker.President, "second", 2, false);
        Keys(60);
        Assert.Equal("second", Line);
        Assert.True(Shown("PresidentBox"));
        Keys(40);
        Assert.False(Game.dialogueManager.gameObject.activeSelf);
    }
}
