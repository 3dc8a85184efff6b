/*
 * Runs the player from keyboard input on each frame the level is not paused, moving and shooting
 * through MoveAndShoot. Whenever a different Room becomes the only active one, a fresh
 * InputRecorder starts from the current position, weapon and ammo, and each ordinary frame is
 * recorded before it is acted on. The reset key ejects that recording into a new Ghost and puts
 * the player back at the recording's start, or, once CheckGameover has set gameover, reloads the
 * level instead. Trigger contacts with pickups change hp, weapon or flags and mirror them on the
 * HUD.
 */
using UnityEngine;

// The player: reads the keyboard, picks things up, uses doors. Its input is recorded from each room
// it enters; the reset key leaves a Ghost replaying the run and takes the player back to its start.
public class Player : BasePlayer
{
    public GameObject ghostPrefab;
    public bool hasKey = false;
    public bool hasSingleDynamite = false;
    public bool hasMultipleDynamite = false;
    public bool gameover = false;

    private const int MaxHP = 5;
    private IPlayerInputSource keyboard = new KeyboardInput();
    private InputRecorder recorder;
    private Room room; // where the recording began

    protected override IPlayerInputSource GetInputSource() { return keyboard; }

    public override void Update()
    {
        // Returning before the recorder runs keeps paused frames out of the recording, so a ghost
        // never replays them.
        if (GameManager.Instance.levelManager.IsPaused()) return;
        // A room is entered once its transition is over: it is then the only active room.
        Room[] rooms = FindObjectsOfType<Room>();
        // During a transition both rooms are active, and Transition.Finish deactivates the origin
        // only at the end, so the count drops to one right after arrival; FindObjectsOfType skips
        // inactive objects.
        if (rooms.Length == 1 && rooms[0] != room) {
            room = rooms[0];
            StartRecording();
        }

        PlayerInput input = keyboard.GetInput();
        if (gameover) {
            body.velocity = Vector2.zero;
            if (input.reset) RestartLevel();
            return;
        }
        // The reset frame itself is not recorded, and Rewind starts a new recording.
        if (input.reset) {
            Rewind();
        } else {
            recorder.Record();
            MoveAndShoot(input);
        }
    }

    private void StartRecording() { recorder = new InputRecorder(keyboard, transform.position, currentWeapon, ammo); }

    private void Rewind()
    {
        RecordedInput recording = recorder.Eject();
        GameObject ghost = Instantiate(ghostPrefab, recording.StartingPosition, Quaternion.identity);
        // As a child of the room, the ghost goes inactive along with the room when it is left.
        ghost.transform.SetParent(room.transform);
        ghost.GetComponent<Ghost>().recording = recording;

        // Restoring the recording's starting state puts the player where the ghost begins, so both
        // replay from the same point.
        transform.position = recording.StartingPosition;
        body.velocity = Vector2.zero;
        currentWeapon = recording.StartingWeapon;
        ammo = recording.StartingAmmo;
        GameManager.Instance.hud.SetPlayerAmmo(ammo, currentWeapon);
        GameManager.Instance.hud.ResetWatch();
        StartRecording();
    }

    private void RestartLevel()
    {
        GameManager game = GameManager.Instance;
        game.hud.HideDeathScreen();
        game.levelManager.ReloadCurrentLevel();
        game.ScoreManager.Reset();
        hp = MaxHP;
        game.hud.SetPlayerHealth(hp);
        // Once gameover is cleared, Update goes back to normal input on the next frame.
        gameover = false;
    }

    protected override void OnEnterDoor(string doorTag) { GameManager.Instance.levelManager.EnterDoor(doorTag); }

    // Also counts the player's own shots and keeps the HUD's ammo current.
    protected override void PlayShootSound(GameObject target)
    {
        base.PlayShootSound(target);
        GameManager.Instance.statsManager.shotsFired++;
        GameManager.Instance.hud.SetPlayerAmmo(ammo, currentWeapon);
    }

    public override int LoseHP(int loss)
    {
        int result = base.LoseHP(loss);
        if (result == 0) {
            GameManager.Instance.hud.SetPlayerHealth(hp);
            GameManager.Instance.soundManager.AttachSound(gameObject, SoundEnum.PlayerHurt);
        }
        return result;
    }

    public override void CheckGameover()
    {
        // The flag makes GameManager.GameOver fire only once, and only RestartLevel clears it.
        if (hp <= 0 && !gameover) {
            gameover = true;
            GameManager.Instance.GameOver();
        }
    }

    public void RemoveKey()
    {
        hasKey = false;
        GameManager.Instance.hud.GiveKey(false);
    }

    // Pickups are triggers: each is taken with its sound and shown on the HUD.
    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject item = other.gameObject;
        HUD hud = GameManager.Instance.hud;
        HealthPack pack = item.GetComponent<HealthPack>();
        Gun gun = item.GetComponent<Gun>();
        SoundEnum sound;
        if (pack != null) {
            // The total is capped at MaxHP: with hp 4 and a pack worth 3, hp becomes Mathf.Min(5,
            // 7) = 5.
            hp = Mathf.Min(MaxHP, hp + pack.healthRecovered);
            hud.SetPlayerHealth(hp);
            sound = SoundEnum.HeartPickup;
        } else if (gun != null) {
            currentWeapon = gun.weapon;
            ammo = gun.ammo;
            hud.SetPlayerAmmo(ammo, currentWeapon);
            sound = SoundEnum.GunPickup;
        } else if (item.CompareTag("Key")) {
            hasKey = true;
            hud.GiveKey(true);
            sound = SoundEnum.KeyPickup;
        } else if (item.CompareTag("Battery")) {
            hud.GiveBattery(true);
            sound = SoundEnum.BatteryPickup;
        } else if (item.CompareTag("Dynamite")) {
            // The first gives single dynamite, the next multiple.
            if (hasSingleDynamite) {
                hasMultipleDynamite = true;
                hud.GiveMultipleDynamite(true);
            } else {
                hasSingleDynamite = true;
                hud.GiveSingleDynamite(true);
            }
            sound = SoundEnum.DynamitePickup;
        } else if (item.CompareTag("Watch")) {
            hud.ShowWatch();
            sound = SoundEnum.WatchPickup;
        } else {
            // Any other trigger stays in place and makes no sound.
            return;
        }
        // The sound goes on the player rather than on the item, which is destroyed on the next
        // line.
        GameManager.Instance.soundManager.AttachSound(gameObject, sound);
        Destroy(item);
    }
}
