// The engine's part that Unity keeps in scene and prefab files: the scenes, rooms and prefabs, built in code
// with blank placeholder sprites and sound clips.
using System;
using System.Linq;
using System.Reflection;
using NarrativeScenario;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The cut scene's stand-in: it goes straight on to the game.
public class CutScene : MonoBehaviour
{
    /// <summary>
    /// Each Update of this component calls LoadScene("Game").
    /// </summary>
    void Update() { SceneManager.LoadScene("Game"); }
}

/// <summary>
/// Register builds the animator controllers first, then the prefabs and rooms while inPrefab is
/// set, then registers the scene builders. The builders run later on load and reuse the prefab
/// objects kept in the static fields.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is set from --transition before the Game scene is built, and Game copies it into the
    /// LevelManager's TransitionStyle field.
    /// </summary>
    public static TransitionStyle Transition = TransitionStyle.BindingSwipe;

    /// <summary>
    /// While true, Obj creates objects through Engine.CreatePrefab instead of new GameObject. It is
    /// set only around Register's prefab block, so scene builders make ordinary objects.
    /// </summary>
    static bool inPrefab;
    static RuntimeAnimatorController enemyAnim, simpleAnim, bossAnim, watchAnim;
    static GameObject playerShot, enemyShot, explosion, ghost, slime, level0To1, gameManager, soundManager;

    public static void Register()
    {
        // Program.State prints the names it knows among these states. Move, Idle and Dead are not
        // among them, so those states print nothing.
        enemyAnim = new RuntimeAnimatorController("Enemy", "Move")
            .State("Move", 0.2f, "Idle", null, new MoveAnimatorBehaviour())
            .State("Idle")
            .State("AttackFrontSwing", 0.3f, "Attack")
            .State("Attack", 0.1f, "Idle", null, new AttackAnimatorBehaviour())
            .State("AttackBackSwing", 0.3f, "Idle")
            .State("Stunned", 0.2f, "Idle")
            .State("Death", 0.5f, "Dead", null, new DeathAnimatorBehaviour())
            .State("Dead")
            .State("Begin Sleep", 0.3f, "Sleeping")
            .State("Sleeping")
            .State("End Sleep", 0.3f, "Idle")
            .Trigger("die", "Death").Trigger("sleep", "Begin Sleep").Trigger("wake", "End Sleep")
            .Trigger("takeDamage", "Stunned", "Idle").Trigger("attack", "Attack", "Idle")
            .Trigger("attackFrontSwing", "AttackFrontSwing", "Idle").Bool("moving", true, "Move", "Idle");
        simpleAnim = new RuntimeAnimatorController("Simple", "Idle").State("Idle").State("Attack", 0.3f, "Idle")
            .Trigger("EnemyAttack", "Attack").Trigger("attack", "Attack");
        bossAnim = new RuntimeAnimatorController("Boss", "Idle").State("Idle").State("Attacking", 0.3f, "Idle")
            .State("Sleeping", 3f, "Waking", "WakeUp").State("Waking")
            .State("Death", 1f, "Dead", null, new DeathAnimatorBehaviour()).State("Dead")
            .Trigger("Die", "Death").Trigger("Sleep", "Sleeping").Trigger("Wake", "Idle", "Waking");
        // Each of the four StartAttack triggers is added with the same targets.
        for (int i = 1; i <= 4; i++) bossAnim.Trigger("StartAttack" + i, "Attacking", "Idle");
        watchAnim = new RuntimeAnimatorController("Watch", "Idle").State("Idle").State("Shatter")
            .Bool("isShatter", true, "Shatter").Bool("isShatter", false, "Idle", "Shatter");

        inPrefab = true;
        // The Component overload registers the component's GameObject.
        playerShot = Prefab("PlayerProjectile", Bullet("PlayerProjectile", 9).AddComponent<Projectile>());
        var pastSelf = Info(EnemyInformation.EnemyType.Ghost, "Your Past Self");
        // The ghost's shot is registered but kept only in a local. It is reached through the Ghost
        // prefab's projectile field.
        var ghostShot = Prefab("GhostProjectile", Set(Bullet("GhostProjectile", 9).AddComponent<GhostProjectile>(), "enemyInformation", pastSelf));
        enemyShot = Prefab("EnemyProjectile", Bullet("EnemyProjectile", 11).AddComponent<EnemyProjectile>());
        explosion = Prefab("Explosion", Sprite(Obj("Explosion", null, 0, 0, "Marker"), "explosion"));
        // The Ghost is on layer 8, like the Player in Game. Player and ghost bullets use layer 9,
        // enemy bullets 11, and enemies 10.
        var g = Body(Box(Obj("Ghost", null, 0, 0, "Ghost", 8)));
        Set(g.AddComponent<Ghost>(), "projectile", ghostShot, "enemyInformation", pastSelf);
        ghost = Prefab("Ghost", g);
        // Foe sets DeathSoundEffect to FlameDeath first, then the extra fields are applied after
        // it. The slime ends up with SlimeDeath.
        slime = Foe<BaseEnemy>("Slime", null, 0, 0, 2, enemyAnim, "DeathSoundEffect", SoundEnum.SlimeDeath);
        // Created while inPrefab, so it comes from Engine.CreatePrefab, though it is never
        // registered under a path. The Level0Room6 elevator refers to it.
        level0To1 = Obj("Level0To1");
        level0To1.AddComponent<LevelZeroToOneTransitionNarrative>();
        var t = Obj("TransitionObject");
        // The Blackout child starts inactive.
        Img(Obj("Blackout", t, 0, 0, "Marker"), new Color(0, 0, 0, 1)).gameObject.SetActive(false);
        Prefab("TransitionObject", t);
        gameManager = Obj("GameManager");
        gameManager.AddComponent<GameManager>();
        soundManager = Sound(Obj("SoundManager"));
        // The rooms must follow the prefabs above: Level0Room6 uses slime and level0To1, and the
        // shooters use enemyShot.
        Level0Room1(); Level0Room6(); Level1Room1(); Level2Room1(); Level3Room1(); Level5Room1(); Level9Room1();
        inPrefab = false;

        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("CutScene", () => Obj("CutScene").AddComponent<CutScene>());
        Engine.RegisterScene("Game", Game);
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        var go = inPrefab ? Engine.CreatePrefab(name) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // The position is local, so it is relative to the parent when there is one. For a room it
        // is the room's centre.
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        // The layer is always written, 0 by default.
        go.layer = layer;
        return go;
    }

    static GameObject Box(GameObject go, float w = 1, float h = 1, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return go;
    }

    static GameObject Body(GameObject go) { go.AddComponent<Rigidbody2D>(); return go; }

    static GameObject Sprite(GameObject go, string sprite)
    {
        // A null name gives a renderer with no sprite.
        go.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : new Sprite(sprite);
        return go;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();

    static GameObject Prefab(string path, Component c) => Prefab(path, c.gameObject);
    static GameObject Prefab(string path, GameObject go) { Engine.RegisterPrefab(path, go); return go; }

    // Sets fields, public or private, by name: Set(obj, "a", 1, "b", 2).
    static T Set<T>(T o, params object[] kv)
    {
        // Takes the arguments as name/value pairs, so an odd count throws on the missing value.
        // The type walk has no stop at null, so every name must be declared on the object's class
        // or one of its base classes.
        for (int i = 0; i < kv.Length; i += 2)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null; t = t.BaseType)
                f = t.GetField((string)kv[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object v = kv[i + 1];
            // Primitive fields get the value converted, so an int written to a float field becomes
            // 1f and the like. Enums are not primitive and are stored as given.
            f.SetValue(o, f.FieldType.IsPrimitive && v is IConvertible ? Convert.ChangeType(v, f.FieldType) : v);
        }
        return o;
    }

    static Text Txt(GameObject go, string text, float alpha = 1)
    {
        var t = go.AddComponent<Text>();
        t.text = text;
        // The text is white with the given alpha. Alpha 0, as on the menu's Loading text, keeps it
        // out of Program's screen output.
        t.color = new Color(1, 1, 1, alpha);
        return t;
    }

    static Image Img(GameObject go, Color color, Sprite sprite = null)
    {
        var i = go.AddComponent<Image>();
        i.color = color;
        i.sprite = sprite;
        return i;
    }

    static Animator Anim(GameObject go, RuntimeAnimatorController c)
    {
        var a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = c;
        return a;
    }

    static EnemyInformation Info(EnemyInformation.EnemyType type, string name) =>
        new EnemyInformation { enemyType = type, enemyName = name };

    static GameObject Sound(GameObject go)
    {
        var sm = go.AddComponent<SoundManager>();
        // Every public AudioClip field of SoundManager gets a clip named after that field.
        foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sm, new AudioClip(f.Name));
        return go;
    }

    static GameObject Camera()
    {
        var cam = Obj("Main Camera", null, 0, 0, "MainCamera");
        // z is -10, and the MainCamera tag lets Camera.main find it.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        return cam;
    }

    // An enemy (tag Enemy, layer 10) with a BaseEnemy of type T; an animator gives it a death animation.
    static GameObject Foe<T>(string name, GameObject room, float x, float y, int hp, RuntimeAnimatorController anim = null,
        params object[] fields) where T : BaseEnemy
    {
        // A solid 1x1 box on layer 10 with no sprite. deathAnimation is true only when a
        // controller is given, and the extra fields are applied last, so they override the
        // defaults set here.
        var go = Sprite(Box(Obj(name, room, x, y, "Enemy", 10)), null);
        if (anim != null) Anim(go, anim);
        Set(Set(go.AddComponent<T>(), "hp", hp, "deathAnimation", anim != null, "DeathSoundEffect", SoundEnum.FlameDeath), fields);
        return go;
    }

    /// <summary>
    /// Adds the shooting component to an existing object, usually a Foe. It fires enemyShot and is
    /// given Flame-type enemy information, and the extra fields come last.
    /// </summary>
    static T Shooter<T>(GameObject go, int freq, float speed, string enemyName, params object[] fields) where T : ShootingEnemy =>
        Set(Set(go.AddComponent<T>(), "projectile", enemyShot, "projectile_speed", speed, "freq", freq,
            "enemyInformation", Info(EnemyInformation.EnemyType.Flame, enemyName)), fields);

    /// <summary>
    /// A 0.3 by 0.3 solid box with a Rigidbody2D, on the given layer.
    /// </summary>
    static GameObject Bullet(string name, int layer) => Body(Box(Obj(name, null, 0, 0, null, layer), 0.3f, 0.3f));

    static GameObject Item(GameObject room, string name, float x, float y, string tag = null) =>
        Sprite(Box(Obj(name, room, x, y, tag), 1, 1, true), name.ToLower());

    static GameObject Gun(GameObject room, Gun.Weapon weapon, int ammo, float x, float y)
    {
        // The object is named after the weapon, such as Uzi.
        var go = Item(room, weapon.ToString(), x, y);
        Set(go.AddComponent<Gun>(), "weapon", weapon, "ammo", ammo);
        return go;
    }

    static GameObject Say(GameObject room, string name, float x, float y, float w, float h, string text,
        bool freeze = false, DialogueSpeaker speaker = DialogueSpeaker.Janitor, bool active = true)
    {
        // A trigger box of the given size holding a dialog that lasts 4. Dialogs created inactive
        // are activated later through the references passed to other components.
        var go = Box(Obj(name, room, x, y), w, h, true);
        Set(go.AddComponent<GenericNarrativeDialog>(), "text", text, "freeze", freeze, "speaker", speaker, "duration", 4f);
        go.SetActive(active);
        return go;
    }

    static GameObject Door(GameObject room, string tag)
    {
        // "NorthDoorLocked" gives the side "NorthDoor", placed at (0, 4) with the "locked door"
        // sprite. The object takes the side's name but keeps the full tag, which BasePlayer strips
        // the same way on collision. An unknown side sits at (0, 0).
        string side = tag.Replace("Locked", "");
        float x = side == "EastDoor" ? 7 : side == "WestDoor" ? -7 : 0, y = side == "NorthDoor" ? 4 : side == "SouthDoor" ? -4 : 0;
        var door = Sprite(Box(Obj(side, room, x, y, tag)), tag == side ? "door" : "locked door");
        door.AddComponent<Door>();
        return door;
    }

    // A room prefab under its ResourceName, centred at (x, y), with a floor.
    static GameObject Room(RoomName name, float x, float y, RoomName east = 0, RoomName west = 0, RoomName north = 0, RoomName south = 0)
    {
        string path = name.ResourceName();
        // The object is named after the part of the resource name past its first '/'. With no '/',
        // IndexOf gives -1, so the whole name is used.
        var room = Obj(path.Substring(path.IndexOf('/') + 1), null, x, y);
        // Neighbours left at 0 stay at RoomName 0.
        Set(room.AddComponent<Room>(), "eastRoomName", east, "westRoomName", west, "northRoomName", north, "southRoomName", south);
        Set(Sprite(Obj("Floor", room), null).AddComponent<Floor>(), "sprites", Sprites("floor1", "floor2", "floor3"));
        // Walls stop bullets (the stand-in's physics has no collision response, so they don't stop walkers).
        foreach (var (wx, wy, w, h) in new[] { (0f, 5.5f, 18f, 1f), (0f, -5.5f, 18f, 1f), (8.5f, 0f, 1f, 10f), (-8.5f, 0f, 1f, 10f) })
            Box(Obj("Wall", room, wx, wy), w, h);
        // The room is registered under the full resource name, not the object name.
        Engine.RegisterPrefab(path, room);
        return room;
    }

    // ---- rooms (16 x 10, doors at (+-7, 0) and (0, +-4); levels 100 units apart) ----
    static void Level0Room1()
    {
        // The east and north exits both lead to Level0Room6.
        var r = Room(RoomName.Level0Room1, 0, 0, east: RoomName.Level0Room6, north: RoomName.Level0Room6);
        Door(r, "EastDoor");
        Door(r, "NorthDoorLocked");
        Obj("Music", r).AddComponent<RoomSoundTrack>();
        Set(Sprite(Obj("Rocks", r, -5, 3), null).AddComponent<BreakFallingRocks>(), "sprites", Sprites("rocks1", "rocks2", "rocks3"));
        string[] keys = { "w", "a", "s", "d", "up", "left", "down", "right", "r" };
        for (int i = 0; i < keys.Length; i++)
            Set(Sprite(Obj("Button " + keys[i], r, -6 + i, -4.5f), "key_" + keys[i]).AddComponent<InstructionButton>(), "key", keys[i]);
        var title = Obj("LevelTitle", r, 0, 4.5f);
        title.AddComponent<TMPro.TextMeshProUGUI>().text = "Level 0";
        // The title starts fully transparent, so Program does not print it until FadeIn raises its
        // alpha.
        title.GetComponent<TMPro.TextMeshProUGUI>().color = new Color(1, 1, 1, 0);
        Set(title.AddComponent<FadeIn>(), "alphaChange", 0.5f);
        // global:: is needed because the method named Gun in this class hides the Gun type here.
        Gun(r, global::Gun.Weapon.Uzi, 30, -2, 0);
        Gun(r, global::Gun.Weapon.Shotgun, 6, -4, 0);
        Gun(r, global::Gun.Weapon.Laser, 3, -6, 0);
        Item(r, "Key", -3, 2, "Key");
        Item(r, "Battery", 3, 2, "Battery");
        Set(Item(r, "HealthPack", -3.5f, -2.5f).AddComponent<HealthPack>(), "healthRecovered", 1);
        Item(r, "Dynamite", -1.5f, -2.5f, "Dynamite");
        Item(r, "Dynamite", 1.5f, -2.5f, "Dynamite");
        Item(r, "Watch", 3.5f, -2.5f, "Watch");
        // The hint starts inactive. The welcome dialog freezes and names it as its next narrative,
        // and the hint names the welcome as its previous one.
        var hint = Say(r, "ExitHint", 5.5f, 0, 1, 3, "The exit is to the east.", active: false);
        var welcome = Say(r, "Welcome", 4.5f, 0, 1, 3, "Another day, another mess. (space)", true);
        Set(welcome.GetComponent<GenericNarrativeDialog>(), "nextNarrative", hint);
        Set(hint.GetComponent<GenericNarrativeDialog>(), "prevNarrative", welcome);
    }

    static void Level0Room6()
    {
        var r = Room(RoomName.Level0Room6, 16, 10, west: RoomName.Level0Room1, south: RoomName.Level0Room1);
        Door(r, "WestDoor");
        Door(r, "SouthDoor");
        Set(Box(Obj("WallNarrative", r, 2, 0), 1, 8, true).AddComponent<DestructableWallNarrative>(), "duration", 3f);
        var hidden = Obj("HiddenRoom", r, 6, 0, "Marker");
        hidden.AddComponent<HiddenRoomLoader>();
        foreach (float y in new[] { 2f, -2f })
            Set(Sprite(Obj("SlimeLoader", hidden, 0, y, "EnemyLoader"), "spawner").AddComponent<EnemyLoader>(), "enemy", slime);
        // The hidden room, with its two slime loaders at y 2 and -2, starts inactive. The cracked
        // wall gets a reference to it.
        hidden.SetActive(false);
        var wall = Foe<DestructibleWallLevelZero>("CrackedWall", r, 4, 0, 3, null, "damageSprites", Sprites("crack3", "crack2", "crack1"), "hiddenRoom", hidden);
        // Resized after Foe, which made the box 1x1.
        wall.GetComponent<BoxCollider2D>().size = new Vector2(1, 8);
        var lift = Foe<BaseEnemy>("Elevator", r, 0, 3, 3);
        // A 3 hp BaseEnemy that also carries the component tied to the level 0 to 1 transition
        // object.
        Set(lift.AddComponent<ActivateLevelZeroToOneTransition>(), "transition_manager_obj", level0To1);
    }

    static void Level1Room1()
    {
        var r = Room(RoomName.Level1Room1, 0, 100);
        var overlay = Sprite(Obj("Overlay", r, -6.5f, 0, "Marker"), "overlay");
        var open = Say(r, "WallOpen", 0, 0, 16, 10, "A secret passage!", active: false);
        var hint = Say(r, "WallHint", -3.5f, 0, 1, 4, "Something is behind this wall. (space)", true);
        // The wall gets the overlay, the hint to hide and the inactive "WallOpen" dialog to
        // activate.
        var wall = Foe<DestructableWallLevel1>("Level1Wall", r, -5, 0, 3, null, "HideMainOverlay", overlay, "NarrativeToHide", hint, "NarrativeToActivate", open);
        wall.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
        // Its death sound is not in the sound library: it logs an error.
        Shooter<ShootingEnemy>(Foe<BaseEnemy>("Shooter", r, 5, 3.5f, 2, enemyAnim, "DeathSoundEffect", SoundEnum.mars), 150, 3, "Shooter");
        Shooter<StarShootingEnemy>(Foe<BaseEnemy>("StarShooter", r, 5, -3.5f, 2, enemyAnim), 200, 2.5f, "Star Shooter", "backSwing", true);
        Set(Item(r, "HealthPack", -2.5f, 2).AddComponent<HealthPack>(), "healthRecovered", 3);
        // The Dasher gets a Rigidbody2D before DashingEnemy is added.
        var dasher = Body(Foe<BaseEnemy>("Dasher", r, -6, 3.5f, 2, enemyAnim));
        Set(dasher.AddComponent<DashingEnemy>(), "dashPower", 100, "dashFreq", 150, "frontSwing", true, "backSwing", true,
            "enemyInformation", Info(EnemyInformation.EnemyType.Bat, "Dasher"));
        Chaser(r, "Chaser", 6.5f, 0, 0.5f, 100);
    }

    /// <summary>
    /// Every chaser has 3 hp, a body, and collision damage 1.
    /// </summary>
    static void Chaser(GameObject r, string name, float x, float y, float speed, int snooze) =>
        Set(Body(Foe<BaseEnemy>(name, r, x, y, 3, enemyAnim)).AddComponent<ChasingEnemy>(), "maxVelocity", speed, "snoozeTime", snooze,
            "collisionDamage", 1, "enemyInformation", Info(EnemyInformation.EnemyType.Slime, name));

    static void Level2Room1()
    {
        var r = Room(RoomName.Level2Room1, 0, 200);
        Shooter<DoubleStarShotEnemy>(Foe<BaseEnemy>("DoubleStar", r, -5, 3.5f, 2, enemyAnim), 200, 2.5f, "Double Star", "secondProjectileSpeed", 1.5f);
        var turret = Foe<BaseEnemy>("Turret", r, 5, 3.5f, 2, enemyAnim);
        Shooter<PredictiveShotgunEnemy>(turret, 220, 3, "Turret", "frontSwing", true);
        // The four sprites are given in the order west, east, north, south.
        Set(turret.AddComponent<LookAtPlayer>(), "sprites", Sprites("look_west", "look_east", "look_north", "look_south"));
        var hunter = Body(Foe<BaseEnemy>("Hunter", r, 6, -3.5f, 2));
        Anim(hunter, simpleAnim);
        Set(hunter.AddComponent<ChasingShootingScript>(), "maxVelocity", 1, "distance", 4, "freq", 180, "collisionDamage", 1,
            "projectile", enemyShot, "projectile_speed", 3f, "enemyInformation", Info(EnemyInformation.EnemyType.Flame, "Hunter"));
        // The blob is not made by Foe, so it has no BaseEnemy. It carries a solid 1x1 box and a
        // 1.2 trigger box, and Program reads its hp from Simple_Enemy.health.
        var blob = Body(Box(Box(Sprite(Obj("Blob", r, -6, 0, "Enemy", 10), "blob")), 1.2f, 1.2f, true));
        Anim(blob, simpleAnim);
        blob.AddComponent<Simple_Enemy>();
    }

    static void Level3Room1()
    {
        var r = Room(RoomName.Level3Room1, 0, 300);
        // Tagged President with no Enemy layer. Program lists it by its tag.
        Sprite(Box(Obj("President", r, 3, 0, "President")), "president").AddComponent<President>();
        Say(r, "PresidentLine", 0, 0, 3, 3, "Janitor! Get me out of here!", speaker: DialogueSpeaker.President);
        Chaser(r, "Assassin", 7, 0, 0.6f, 50);
        // A SleepingEnemy that also shoots, so Program shows its currentHp.
        var sleeper = Foe<SleepingEnemy>("Sleeper", r, -5, 3, 3, enemyAnim, "timeToSleep", 200);
        Shooter<ShootingEnemy>(sleeper, 200, 3, "Sleeper");
    }

    static void Level5Room1()
    {
        var r = Room(RoomName.Level5Room1, 0, 500);
        // Program's room line lists the sprite RandomSprite picks for this rubble.
        Set(Sprite(Obj("Rubble", r, -5, 3), null).AddComponent<RandomSprite>(), "sprites", Sprites("rubble1", "rubble2"));
        Foe<DestructableWall>("Crate", r, 0, 3, 2);
        Set(Item(r, "HealthPack", -3, 0).AddComponent<HealthPack>(), "healthRecovered", 2);
        Gun(r, global::Gun.Weapon.Uzi, 100, 3, 0);
        Item(r, "Dynamite", -3, -2, "Dynamite");
        Item(r, "Dynamite", 3, -2, "Dynamite");
    }

    static void Level9Room1()
    {
        var r = Room(RoomName.Level9Room1, 0, 900);
        Gun(r, global::Gun.Weapon.Uzi, 100, -6, 3.5f);
        var fields = new[] { Sprite(Obj("ForceField1", r, -7, 0, "Marker"), "forcefield"), Sprite(Obj("ForceField2", r, 7, 0, "Marker"), "forcefield") };
        var boss = Sprite(Obj("Boss", r, 0, 2.5f, "Enemy", 10), "boss");
        boss.AddComponent<PolygonCollider2D>().size = new Vector2(3, 2.4f);
        Anim(boss, bossAnim);
        // The boss has 30 hp, with checkpoints at 20 and 10. Its dialogs are created inactive
        // inside this same call and stored in its fields.
        Set(boss.AddComponent<BossEnemy>(), "hp", 30, "deathAnimation", true, "checkPointOneHealth", 20, "checkPointTwoHealth", 10,
            "frequency", 150, "snoozeTime", 100, "projectile", enemyShot, "explosion", explosion, "forceFields", fields.ToList(),
            "enemyInformation", Info(EnemyInformation.EnemyType.Flame, "The Boss"),
            "checkPointOneDialogue", Say(r, "CheckPointOne", 0, 0, 16, 10, "It's asleep! A force field is down. (space)", true, active: false),
            "checkPointTwoDialogue", Say(r, "CheckPointTwo", 0, 0, 16, 10, "Asleep again! The last force field is down.", active: false),
            "dynamiteOneDialogue", Say(r, "DynamiteOne", 0, 0, 16, 10, "It's asleep! My dynamite could blow that force field. (space)", true, active: false),
            "dynamiteTwoDialogue", Say(r, "DynamiteTwo", 0, 0, 16, 10, "All that dynamite... not yet.", active: false),
            "deathDialogue", Say(r, "BossDeath", 0, 0, 16, 10, "It's over. Time to clean up.", speaker: DialogueSpeaker.President, active: false));
        foreach (float x in new[] { -2f, 2f })
            Shooter<ShootingEnemy>(Foe<SleepingEnemy>(x < 0 ? "LeftEye" : "RightEye", r, x, 4.6f, 2, enemyAnim, "timeToSleep", 300), 300, 2.5f, "Boss Eye");
    }

    // ---- scenes ----
    static void MainMenu()
    {
        Camera();
        var menu = Obj("MainMenu");
        var mm = menu.AddComponent<MainMenu>();
        Txt(Obj("Title", menu), "MAIN MENU");
        Set(mm, "loadingText", Txt(Obj("Loading", menu), "Loading...", 0));
        Button(menu, "Play", mm.PlayGame);
        Button(menu, "Quit", mm.QuitGame);
        // The menu's SoundManager lives on its own "Options" object with its own clips, not the
        // game's soundManager prefab.
        var sm = Sound(Obj("Options")).GetComponent<SoundManager>();
        Button(menu, "Music", () => sm.StartSoundTrack(SoundEnum.main_theme));
        // The music and effects sliders get empty listeners and are stored in the SoundManager's
        // fields. The Volume and Pitch sliders call its methods directly.
        Set(sm, "musicslider", Slider(menu, "MusicVolume", delegate { }), "effectslider", Slider(menu, "EffectsVolume", delegate { }));
        Slider(menu, "Volume", sm.SetGlobalVolume);
        Slider(menu, "Pitch", sm.SetSoundTrackPitch);
    }

    static void Button(GameObject parent, string name, UnityEngine.Events.UnityAction action) =>
        Obj(name, parent).AddComponent<Button>().onClick.AddListener(action);

    static Slider Slider(GameObject parent, string name, UnityEngine.Events.UnityAction<float> action)
    {
        var s = Obj(name, parent).AddComponent<Slider>();
        // value is set before the listener is added, so building the slider does not call the
        // action.
        s.value = 1;
        s.onValueChanged.AddListener(action);
        return s;
    }

    static void Game()
    {
        // The Loader receives the gameManager and soundManager prefab objects built in Register.
        Set(Obj("Loader").AddComponent<Loader>(), "gameManager", gameManager, "soundManager", soundManager);
        Camera();

        var hud = Obj("HUD");
        var h = hud.AddComponent<HUD>();
        var guns = Sprites("gun_basic", "gun_uzi", "gun_shotgun", "gun_laser");
        Set(h, "FullHeart", new Sprite("heart_full"), "EmptyHeart", new Sprite("heart_empty"), "gun_sprites", guns, "watchBGSprite", new Sprite("watch_bg"));
        // The five hearts start with the full-heart sprite, which is what Program counts.
        for (int i = 1; i <= 5; i++) Img(Obj("HUDHeart" + i, hud, 0, 0, "HUDHeart"), Color.white, h.FullHeart);
        Txt(Obj("Ammo", hud, 0, 0, "HUDAmmo"), "∞");
        Img(Obj("AmmoImage", hud, 0, 0, "HUDAmmoImage"), Color.white, guns[0]);
        Txt(Obj("Score", hud, 0, 0, "HUDScore"), "");
        var watch = Obj("Watch", hud, 0, 0, "Watch");
        // The children's order matters: WatchBG is child 0, BigHand 1 and SmallHand 2, as Program
        // reads them by index.
        var bg = Obj("WatchBG", watch, 0, 0, "WatchBG");
        Img(bg, Color.white);
        Anim(bg, watchAnim);
        Obj("BigHand", watch, 0, 0, "WatchHand");
        Obj("SmallHand", watch, 0, 0, "WatchHand");
        var death = Obj("DeathScreen", hud, 0, 0, "DeathScreen");
        Img(Obj("Background", death), new Color(0, 0, 0, 0));
        Img(Obj("Scroll", death), new Color(1, 1, 1, 0));
        Set(h, "deathScreenTitle", Txt(Obj("Title", death), "").gameObject);
        foreach (var tag in new[] { "KilledBy", "EnemiesKilled", "ShotsFired", "Accuracy", "Betrayals" }) Txt(Obj(tag, death, 0, 0, tag), "");
        // The item icons start inactive. Program lists each one once it is active.
        foreach (var n in new[] { "battery", "Key", "SingleDynamite", "MultipleDynamite" }) Img(Obj(n, hud), Color.white, new Sprite(n)).gameObject.SetActive(false);
        // The boss bar images are created active and tagged healthBar. Program shows the bar while
        // Green is active.
        foreach (var n in new[] { "BG", "Green", "Yellow", "Red" }) Img(Obj(n, hud, 0, 0, "healthBar"), Color.white);

        var dm = Obj("DialogueManager");
        dm.AddComponent<Text>();
        dm.AddComponent<DialogueManager>();
        Txt(Obj("DialogueText", dm, 0, 0, "DialogueText"), "");
        Txt(Obj("SpaceToContinue", dm, 0, 0, "PlayerTextBox"), "Press space to continue");
        Txt(Obj("PresidentBox", dm, 0, 0, "PresidentTextBox"), "[President]");
        Obj("ScoreManager").AddComponent<ScoreManager>();

        // The Player is on layer 8, shared with the Ghost prefab.
        var p = Sprite(Body(Box(Obj("Player", null, 0, 0, "Player", 8))), "janitor");
        Set(p.AddComponent<Player>(), "projectile", playerShot, "ghostPrefab", ghost);

        Set(Obj("LevelManager").AddComponent<LevelManager>(), "unlockedDoorSprite", new Sprite("door unlocked"), "TransitionStyle", Transition);
    }
}
