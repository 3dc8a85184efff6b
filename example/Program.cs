// Plays the game from standard input: `<frames> [keys held...]`, `click <button>` or `slide <slider> <value>`,
// one a line; after each line it prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the engine from standard input. The fields hold the output state shared by the helpers
/// below: room is used by Room(), and held and count by Out() and Flush().
/// </summary>
public static class Program
{
    /// <summary>
    /// room is the last room name Room() saw, so it prints a room only when it changes. held is the
    /// pending output line and count is how many times it came in a row.
    /// </summary>
    static string room, held;
    static int count;

    // Repeated lines are printed once with their count.
    static void Out(string line)
    {
        // A line equal to the pending one only raises its count. Any other line first writes the
        // pending one. For example, "a", "a", "b" writes "a x2" when "b" arrives, and "b" waits
        // for the next Out or Flush.
        if (line == held) { count++; return; }
        Flush();
        held = line;
        count = 1;
    }

    static void Flush()
    {
        // A count of 1 prints the bare line. Clearing held makes a second Flush write nothing.
        if (held != null) Console.WriteLine(count > 1 ? $"{held} x{count}" : held);
        held = null;
    }

    public static void Main(string[] args)
    {
        // With the invariant culture, float.Parse and the "0.##" formats use '.' on any machine
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = "MainMenu";
        for (int i = 0; i < args.Length; i++)
        {
            // --transition consumes the next argument as a TransitionStyle name, and Enum.Parse
            // throws on an unknown one. Any other argument is taken as the scene, so the last one
            // wins.
            if (args[i] == "--transition") Scenes.Transition = Enum.Parse<TransitionStyle>(args[++i]);
            else scene = args[i];
        }
        // Every Engine.Print goes through Out, so runs of identical lines collapse into one.
        Engine.Output = Out;
        // Seeding with a fixed value gives UnityEngine.Random the same sequence on each run.
        UnityEngine.Random.InitState(1);
        // Register must run before LoadScene, because it registers the scenes and prefabs the load
        // looks up by name.
        Scenes.Register();
        RoomIntegrityCheck.AssertRoomsProperlyConfigured(); // as the editor does on play
        Engine.LoadScene(scene);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with '#' are skipped without being
            // echoed.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Engine.Print("> " + line);
            // A click line needs a button name as its second word.
            if (w[0] == "click") Engine.Click(w[1]);
            else if (w[0] == "slide")
            {
                // The slider is matched by GameObject name, and an unknown name does nothing.
                // Setting value fires the slider's onValueChanged listeners.
                var slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == w[1]);
                if (slider) slider.value = float.Parse(w[2]);
            }
            else
            {
                // Any other first word must be an integer frame count, or int.Parse throws. The
                // remaining words are the keys held for every one of those frames.
                Engine.SetKeys(w.Skip(1).ToArray());
                // The loop stops early once quit is requested. Calling Room() after each step
                // prints a room change at the frame it happens, not only at the end.
                for (int n = int.Parse(w[0]); n > 0 && !Engine.QuitRequested; n--)
                {
                    Engine.Step();
                    Room();
                }
            }
            if (Engine.QuitRequested) Engine.Print("quit");
            else Screen();
            // Flushing after each command writes its output before the next input line is read.
            Flush();
        }
        Flush();
    }

    /// <summary>
    /// Walks the base types because GetField with NonPublic does not return private fields declared
    /// on a base class. It returns null when no class declares the name.
    /// </summary>
    static object Get(object o, string field)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) return f.GetValue(o);
        }
        return null;
    }

    /// <summary>
    /// Turns Unity's counterclockwise z angle into clockwise degrees in [0, 360). For example, z 90
    /// gives 270, and z 0 gives 360 % 360 = 0.
    /// </summary>
    static string Angle(Transform t) => $"{(360 - t.eulerAngles.z) % 360:0.#}";

    static string P(Vector3 v) => $"({v.x:0.##}, {v.y:0.##})";

    // Prints the room the level manager holds when it changes.
    static void Room()
    {
        var lm = Object.FindObjectOfType<LevelManager>();
        string now = lm ? Get(lm, "currentRoomName").ToString() : null;
        // With no LevelManager, now is null and nothing prints, but room still becomes null. A
        // room is printed again once a manager reappears.
        if (now != room && now != null)
        {
            // Lists the sprite names picked by the current room's RandomSprite and
            // BreakFallingRocks children.
            var sprites = ((GameObject)Get(lm, "currentRoom")).GetComponentsInChildren<SpriteRenderer>()
                .Where(r => r.GetComponent<RandomSprite>() || r.GetComponent<BreakFallingRocks>()).Select(r => r.sprite.name);
            Engine.Print($"room: {now} (level {lm.GetCurrentLevel()}) " + string.Join(" ", sprites));
        }
        room = now;
    }

    /// <summary>
    /// These are checked in this order against the layer 0 state, and the first match is reported.
    /// Any other state, such as Move or Idle, yields null, and TrimEnd drops the empty slot.
    /// </summary>
    static readonly string[] States = { "Stunned", "AttackFrontSwing", "Attack", "AttackBackSwing", "Attacking", "Death",
        "Begin Sleep", "Sleeping", "End Sleep", "Waking", "Shatter" };

    static string State(GameObject go)
    {
        var a = go.GetComponent<Animator>();
        return a ? States.FirstOrDefault(s => a.GetCurrentAnimatorStateInfo(0).IsName(s)) : null;
    }

    static void Screen()
    {
        var live = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
        foreach (var g in live)
        {
            // Text is tried first, then TextMeshProUGUI. Both are Graphics, so t.color serves
            // either one. Empty or fully transparent text is not printed.
            Graphic t = g.GetComponent<Text>();
            string text = (t as Text)?.text;
            if (t == null && (t = g.GetComponent<TMPro.TextMeshProUGUI>()) != null) text = ((TMPro.TextMeshProUGUI)t).text;
            if (!string.IsNullOrEmpty(text) && t.color.a > 0)
                Engine.Print($"  {g.name}: {text}" + (t.color.a < 1 ? $" (alpha {t.color.a:0.##})" : ""));
            var s = g.GetComponent<Slider>();
            if (s) Engine.Print($"  slider {g.name}: {s.value:0.##}");
        }
        var cam = UnityEngine.Camera.main;
        foreach (var a in cam ? cam.gameObject.GetComponents<AudioSource>() : new AudioSource[0])
            Engine.Print($"  camera sound: {a.clip} volume {a.volume:0.##} pitch {a.pitch:0.##}");
        var buttons = live.Where(g => g.GetComponent<Button>()).Select(g => g.name).ToList();
        if (buttons.Count > 0) Engine.Print("  buttons: " + string.Join(" ", buttons));

        var hud = Object.FindObjectOfType<HUD>();
        if (hud)
        {
            // Counts HUDHeart-tagged objects whose sprite is the HUD's full heart. The /5 is
            // fixed.
            int full = GameObject.FindGameObjectsWithTag("HUDHeart").Count(g => g.GetComponent<Image>().sprite == hud.FullHeart);
            var icons = new[] { "battery", "Key", "SingleDynamite", "MultipleDynamite" }.Where(n => hud.transform.Find(n).gameObject.activeSelf);
            Engine.Print($"  hearts: {full}/5  weapon image: {GameObject.FindWithTag("HUDAmmoImage").GetComponent<Image>().sprite}  items: {string.Join(" ", icons)}");
            var watch = hud.transform.Find("Watch");
            if (watch.gameObject.activeSelf)
                Engine.Print($"  watch: hands {Angle(watch.GetChild(1))} {Angle(watch.GetChild(2))} {State(watch.GetChild(0).gameObject)}".TrimEnd());
            if (hud.transform.Find("Green").gameObject.activeSelf)
                Engine.Print("  boss bar: " + string.Join(" ", new[] { "Green", "Yellow", "Red" }.Select(n => $"{n} {hud.transform.Find(n).GetComponent<Image>().fillAmount:0.##}")));
        }

        var player = Object.FindObjectOfType<Player>();
        if (player)
        {
            var lm = Object.FindObjectOfType<LevelManager>();
            Engine.Print($"  player {P(player.transform.position)} hp {player.hp} {player.currentWeapon} ammo {player.ammo}" +
                (player.gameover ? " GAME OVER" : "") + (lm.IsPaused() ? "  [paused]" : ""));
            Engine.Print($"  camera {P(cam.transform.position)} size {cam.orthographicSize:0.##} angle {cam.transform.eulerAngles.z:0.#}");
        }
        foreach (var g in live.Where(g => g.CompareTag("Enemy") || g.CompareTag("President") || g.CompareTag("Ghost")))
        {
            var sleeper = g.GetComponent<SleepingEnemy>();
            // The conditional binds looser than ??, so the ?? chain is its else branch. A
            // SleepingEnemy is checked first, so its private currentHp is shown rather than its
            // BaseEnemy hp. A ghost falls through to BasePlayer.hp.
            object hp = sleeper ? Get(sleeper, "currentHp") : (object)g.GetComponent<BaseEnemy>()?.hp ?? (object)g.GetComponent<Simple_Enemy>()?.health ??
                (object)g.GetComponent<President>()?.hp ?? g.GetComponent<BasePlayer>()?.hp;
            string sprite = g.GetComponent<SpriteRenderer>()?.sprite?.name;
            Engine.Print($"  {g.tag.ToLower()} {g.name} {P(g.transform.position)} hp {hp} {State(g)} {sprite}".TrimEnd());
        }
        // Key, Battery, Dynamite and Watch tags count only with a Collider2D. This keeps the HUD's
        // Watch, which is also tagged Watch but has no collider, off the list.
        var things = live.Where(g => g.CompareTag("Marker") || g.GetComponent<HealthPack>() || g.GetComponent<Gun>() ||
            (g.CompareTag("Key") || g.CompareTag("Battery") || g.CompareTag("Dynamite") || g.CompareTag("Watch")) && g.GetComponent<Collider2D>());
        Print("  shown:", things.Select(g => g.name));
        // An instruction button counts as lit when its sprite colour's green channel is below 1.
        Print("  lit:", live.Where(g => g.GetComponent<InstructionButton>() && g.GetComponent<SpriteRenderer>().color.g < 1).Select(g => g.name));
        Print("  bullets:", live.Where(g => g.GetComponent<Projectile>()).GroupBy(g => g.name).Select(b => $"{b.Key} x{b.Count()}"));
    }

    static void Print(string head, System.Collections.Generic.IEnumerable<string> items)
    {
        string s = string.Join(" ", items);
        // An empty list prints nothing, not even its heading.
        if (s != "") Engine.Print(head + " " + s);
    }
}
