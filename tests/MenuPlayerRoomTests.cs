/*
 * These tests drive the game's scenes frame by frame through Engine, using the Play base class's
 * Start, Keys and Press. They then check game objects, manager singletons, HUD elements and the
 * Log lines Engine writes. Each test gets a freshly reset world from the base constructor. So the
 * walking distances here are fixed counts of held-key frames from the first room's spawn point.
 * Sounds and scene loads are checked by counting "sound:" and "scene:" entries in Log.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuPlayerRoomTests : Play
{
    static Transform Cam => Camera.main.transform;
    /// <summary>
    /// LINQ First throws if no object has the name, failing the test. Where several objects share a
    /// name, it returns the first one Engine lists.
    /// </summary>
    static GameObject Obj(string name) => Engine.Objects().First(g => g.name == name);
    /// <summary>
    /// Finds a direct child of the HUD by name and reads activeSelf. The result reflects only that
    /// child's own flag, not whether its parents are active.
    /// </summary>
    static bool Icon(string name) => Game.hud.transform.Find(name).gameObject.activeSelf;
    /// <summary>
    /// Counts only hearts showing the FullHeart sprite, so with 3 hp this reads 3 even if more
    /// heart images exist.
    /// </summary>
    static int Hearts => GameObject.FindGameObjectsWithTag("HUDHeart").Count(h => h.GetComponent<Image>().sprite == Game.hud.FullHeart);
    /// <summary>
    /// Relies on Unity's implicit bool conversion of the component, counting every object that
    /// carries a Projectile.
    /// </summary>
    static int Bullets => Engine.Objects().Count(g => g.GetComponent<Projectile>());
    static string AmmoImage => GameObject.FindWithTag("HUDAmmoImage").GetComponent<Image>().sprite.name;

    /// <summary>
    /// Compares x and y within 0.1 each and ignores z, so small physics drift around a door or room
    /// center still passes.
    /// </summary>
    static void At(float x, float y, Vector3 p)
    {
        Assert.Equal(x, p.x, 0.1);
        Assert.Equal(y, p.y, 0.1);
    }

    // Holds the keys frame by frame until done (at most 300 frames).
    void Until(Func<bool> done, params string[] keys)
    {
        // Checks done before every frame and holds the keys one frame at a time, stopping as soon
        // as it is true. The 300-frame cap plus the final assert makes a condition that never
        // comes true fail instead of hanging.
        for (int i = 0; i < 300 && !done(); i++) Keys(1, keys);
        Assert.True(done());
    }


    [Fact]
    public void MenuPlayResetsStatsPulsesLoadingAndLoadsCutSceneThenGame()
    {
        Start("MainMenu");
        // Sets a nonzero count first so that the reset done by the Play button can be observed.
        StatsManager.Instance.shotsFired = 7;
        var loading = Find("Loading").GetComponent<Text>();
        Assert.Equal(0, loading.color.a);
        Engine.Click("Play");
        Assert.Equal(0, StatsManager.Instance.shotsFired);
        // One frame after the click, the Loading text must be partway through its fade, neither
        // hidden nor fully opaque.
        Engine.Step();
        Assert.InRange(loading.color.a, 0.01f, 0.99f);
        Engine.Run(3);
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(new[] { "scene: MainMenu", "scene: CutScene", "scene: Game" }, Log.Where(l => l.StartsWith("scene:")));
        Assert.NotNull(Player);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuitButtonOrEscapeEndsTheProgram(bool button)
    {
        Start("MainMenu");
        Assert.False(Engine.QuitRequested);
        // Both inputs must end in the same quit request.
        if (button) Engine.Click("Quit"); else Press("escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void GameStartMakesManagersFirstRoomAndHidesWatchAndDeathScreen()
    {
        Start();
        // Single also catches duplicate managers, not just missing ones.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        Assert.NotNull(Game.levelManager);
        Assert.Same(SoundManager.Instance, Game.soundManager);
        Assert.NotNull(Game.dialogueManager);
        Assert.Same(StatsManager.Instance, Game.statsManager);
        Assert.Same(Object.FindObjectOfType<Player>(), Player);
        Assert.Same(Object.FindObjectOfType<ScoreManager>(), Game.ScoreManager);
        Assert.NotNull(Find("TransitionObject(Clone)"));
        Assert.Equal("Room 1(Clone)", Object.FindObjectOfType<Room>().name);
        Assert.Equal("0", Game.levelManager.GetCurrentLevel());
        Assert.False(Icon("Watch"));
        Assert.False(Icon("DeathScreen"));
    }

    [Fact]
    public void PlayerMovesAndShootsEachWeapon()
    {
        Start();
        Keys(10, "s");
        Assert.InRange(Player.transform.position.y, -0.85f, -0.7f);
        Keys(10, "w");
        // Ten frames of holding produce one bullet, so Basic fires once per press rather than
        // while held.
        Keys(10, "up"); // Basic: one shot per press, upward
        Assert.Equal(1, Bullets);
        Assert.True(Obj("PlayerProjectile(Clone)").GetComponent<Rigidbody2D>().velocity.y > 0);
        Keys(14, "a"); // Uzi picked up
        Assert.Equal(Gun.Weapon.Uzi, Player.currentWeapon);
        Assert.Equal("30", TextOf("Ammo"));
        Assert.Equal("gun_uzi", AmmoImage);
        Keys(10, "left"); // Uzi: fires while held
        // Ten held frames of Uzi fire use two rounds, taking ammo from 30 to 28.
        Assert.Equal(28, Player.ammo);
        Assert.Equal("28", TextOf("Ammo"));
        Keys(24, "a");
        Keys(1, "left"); // Shotgun picked up and fired: a spread of three
        Assert.Equal(Gun.Weapon.Shotgun, Player.currentWeapon);
        Assert.Equal(5, Player.ammo);
        Assert.Equal("gun_shotgun", AmmoImage);
        // Pellets are picked out by position past the pickup. Their distinct vertical speeds show
        // the three directions of one shotgun shot.
        var pellets = Engine.Objects().Where(g => g.GetComponent<Projectile>() && g.transform.position.x < -3.5f)
            .Select(g => g.GetComponent<Rigidbody2D>().velocity.y).Distinct().ToList();
        Assert.Equal(3, pellets.Count);
        Keys(1);
        Keys(25, "a");
        // Each Press is one frame held and one released, giving three separate laser shots. After
        // the third, ammo hits 0 and the weapon falls back to Basic with the infinite-ammo text.
        for (int i = 0; i < 3; i++) Press("left"); // Laser: 3 rounds, then Basic
        Assert.Equal(Gun.Weapon.Basic, Player.currentWeapon);
        Assert.Equal(0, Player.ammo);
        Assert.Equal("∞", TextOf("Ammo"));
        Assert.Equal("gun_basic", AmmoImage);
        // Basic 1, Uzi 2, Shotgun 1 and Laser 3 make 7. This matches the 7 PlayerShoot sounds, so
        // a three-pellet shotgun blast counts as one shot.
        Assert.Equal(1 + 2 + 1 + 3, StatsManager.Instance.shotsFired);
        Assert.Equal(7, Count("sound: PlayerShoot"));
    }

    [Fact]
    public void PickupsWithSoundAndHudIcon()
    {
        Start();
        Assert.Equal("gun_laser", Obj("Laser").GetComponent<SpriteRenderer>().sprite.name);
        Player.LoseHP(3);
        Keys(25, "w");
        Keys(40, "a");
        Assert.True(Player.hasKey && Icon("Key"));
        Keys(80, "d");
        Assert.True(Icon("battery"));
        Keys(56, "s");
        Assert.True(Icon("Watch"));
        Keys(40, "a");
        Assert.True(Player.hasSingleDynamite && Icon("SingleDynamite"));
        // Along this path the single dynamite is reached first. The multiple one must not be
        // flagged until it is picked up separately.
        Assert.False(Player.hasMultipleDynamite || Icon("MultipleDynamite"));
        Keys(60, "a");
        Assert.True(Player.hasMultipleDynamite && Icon("MultipleDynamite"));
        Assert.Equal(3, Player.hp);
        Assert.Equal(3, Hearts);
        foreach (var s in new[] { "KeyPickup", "BatteryPickup", "WatchPickup", "HeartPickup" })
            Assert.Equal(1, Count("sound: " + s));
        Assert.Equal(2, Count("sound: DynamitePickup"));
        // Collected health packs and dynamite must not leave an object with a collider behind.
        Assert.DoesNotContain(Engine.Objects(), g => g.GetComponent<Collider2D>() && (g.GetComponent<HealthPack>() || g.CompareTag("Dynamite")));
    }

    [Fact]
    public void HealthPackCapsHeartsAtFive()
    {
        Start();
        Keys(32, "s");
        Keys(60, "a");
        Assert.Equal(5, Player.hp);
        Assert.Equal(5, Hearts);
        Assert.Equal(1, Count("sound: HeartPickup"));
    }

    [Fact]
    public void LockedDoorOpensWithKeyAndRoomsKeepTheirState()
    {
        Start();
        Keys(25, "w");
        Keys(40, "a");
        Keys(39, "d");
        // Walks north until the camera starts leaving the first room. The idle frames that follow
        // let the transition finish.
        Until(() => Cam.position.y != 0, "w");
        Keys(30);
        Assert.True(Printed("sound: DoorUnlock"));
        Assert.False(Player.hasKey || Icon("Key"));
        At(16, 10, Cam.position);
        At(16, 7.5f, Player.transform.position); // inside Room 6's south door
        Assert.False(Obj("Room 1(Clone)").activeSelf);
        Until(() => Cam.position.y < 10, "s");
        Keys(30);
        At(0, 2.5f, Player.transform.position); // inside Room 1's north door
        Assert.False(Obj("Room 6(Clone)").activeSelf);
        // After the return trip exactly two rooms exist, so going back to Room 1 reuses it instead
        // of making a copy.
        Assert.Equal(2, Engine.Objects().Count(g => g.GetComponent<Room>()));
        var door = Obj("NorthDoor");
        Assert.Equal("NorthDoor", door.tag);
        // The door keeps its unlocked tag and sprite after the player leaves and comes back.
        Assert.Equal("door unlocked", door.GetComponent<SpriteRenderer>().sprite.name);
        Assert.DoesNotContain(Engine.Objects(), g => g.CompareTag("Key") && g.GetComponent<Collider2D>());
    }

    [Fact]
    public void LockedDoorWithoutKeyStaysAndSaysSo()
    {
        Start();
        Keys(48, "w");
        Keys(40);
        Assert.Equal("It seems this door needs a key.", TextOf("DialogueText"));
        At(0, 0, Cam.position);
        Assert.InRange(Player.transform.position.y, 3, 4);
        Assert.Equal("NorthDoorLocked", Obj("NorthDoor").tag);
        Assert.Single(Engine.Objects(), g => g.GetComponent<Room>());
    }

    [Theory]
    [InlineData(TransitionStyle.None, "")]
    [InlineData(TransitionStyle.BindingSwipe, "swipe")]
    [InlineData(TransitionStyle.ZoomInThenOut, "swipe zoom")]
    [InlineData(TransitionStyle.BatmanSpin, "swipe zoom spin")]
    [InlineData(TransitionStyle.FadeToBlack, "black fade")]
    [InlineData(TransitionStyle.BlackFrames, "black")]
    public void EachTransitionStyleBringsCameraAndPlayerToTheNewRoom(TransitionStyle style, string midway)
    {
        // Set after the base constructor, this replaces its BindingSwipe default for this run.
        Scenes.Transition = style;
        Start();
        IntoEastDoor();
        Keys(5);
        var black = Obj("Blackout");
        // The order of this array fixes the word order of the expected strings. For FadeToBlack,
        // only black and fade are true, giving "black fade".
        var seen = new[] { ("swipe", Cam.position.x > 0 && Cam.position.x < 16), ("zoom", Camera.main.orthographicSize < 4),
            ("spin", Cam.eulerAngles.z > 1), ("black", black.activeSelf), ("fade", black.activeSelf && black.GetComponent<Image>().color.a < 0.9f) };
        Assert.Equal(midway, string.Join(" ", seen.Where(f => f.Item2).Select(f => f.Item1)));
        Keys(30);
        // After the transition, the camera's position, depth, size and rotation must all be back
        // to their resting values whatever the style.
        At(16, 10, Cam.position);
        Assert.Equal(-10, Cam.position.z);
        Assert.Equal(5, Camera.main.orthographicSize, 0.001);
        Assert.Equal(0, Cam.eulerAngles.z, 0.001);
        At(10.5f, 10, Player.transform.position);
        Assert.False(Obj("Blackout").activeSelf);
        Assert.False(Obj("Room 1(Clone)").activeSelf);
    }

    [Fact]
    public void RequestDuringATransitionIsDropped()
    {
        Start();
        IntoEastDoor();
        // The level key is pressed while the east-door move is still running. The level must stay
        // "0" and no level-1 copy of Room 1 may appear at y 100.
        Press("f1");
        Keys(30);
        At(16, 10, Cam.position);
        Assert.Equal("0", Game.levelManager.GetCurrentLevel());
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "Room 1(Clone)" && g.transform.position.y == 100);
    }

    /// <summary>
    /// Key fN moves the camera and player to y = N × 100 and sets level "N". f12 changes nothing,
    /// and the watch icon shows only from level 2 on.
    /// </summary>
    [Theory]
    [InlineData("f12", 0, "0", false)]
    [InlineData("f1", 100, "1", false)]
    [InlineData("f2", 200, "2", true)]
    [InlineData("f3", 300, "3", true)]
    [InlineData("f5", 500, "5", true)]
    [InlineData("f9", 900, "9", true)]
    public void DebugKeysJumpToRoomOneOfTheLevel(string key, float y, string level, bool watch)
    {
        Start();
        // Walking first moves the player away from the origin, so the jump itself must place them
        // at x 0.
        Keys(5, "d");
        Press(key);
        Keys(2);
        At(0, y, Cam.position);
        At(0, y, Player.transform.position);
        Assert.Equal(level, Game.levelManager.GetCurrentLevel());
        Assert.Equal(watch, Icon("Watch"));
    }

    [Fact]
    public void EscapeReturnsToMainMenu()
    {
        Start();
        // Seventy frames east reach the frozen welcome line, where the level manager reports
        // paused.
        Keys(70, "d");
        Assert.True(Game.levelManager.IsPaused());
        Press("escape");
        Keys(2);
        Assert.Equal("MainMenu", Engine.SceneName);
        // Leaving from the paused state must restore time scale to 1. In the game scene, escape
        // goes to the menu and does not quit.
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("Play"));
        Assert.False(Engine.QuitRequested);
    }
}
