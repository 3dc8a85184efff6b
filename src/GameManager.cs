using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-wide hub. Other scripts reach the managers through Instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public HUD hud;
    private static GameManager _instance;
    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public LevelManager levelManager;
    [HideInInspector]
    public DialogueManager dialogueManager;
    [HideInInspector]
    public StatsManager statsManager;

    [HideInInspector]
    public Player Player;
    [HideInInspector]
    public ScoreManager ScoreManager;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    } 


    /// <summary>
    /// The Awake method will get called before the start is called
    /// It will also get called even if the script is not active (only if the object that it is attached to is active)
    /// </summary>
    void Awake()
    {
        // If no one is using the instance yet, then we will allocate the memory of this instance into it
        // Because we never destroy the instance this will always be the same
        if (GameManager.Instance == null)
        {
            _instance = this;
        }

        this.levelManager = (LevelManager)FindObjectOfType(typeof(LevelManager));
        Assert.IsNotNull(levelManager, "cannot find level manager in Main Scene");

        // From here on, failed assertions throw instead of only logging.
        Assert.raiseExceptions = true;

        this.soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
        Assert.IsNotNull(soundManager, "cannot find sound manager in main scene");

        this.dialogueManager = (DialogueManager)FindObjectOfType(typeof(DialogueManager));
        this.dialogueManager.gameObject.SetActive(false);
        Assert.IsNotNull(dialogueManager, "cannot find dialogue manager in Main Scene camera");

        // Taken from its own singleton, so StatsManager must be initialised first.
        this.statsManager = StatsManager.Instance;

        this.Player = (Player)FindObjectOfType(typeof(Player));
        Assert.IsNotNull(this.Player, "cannot find player in Main Scene");

        this.ScoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        Assert.IsNotNull(this.ScoreManager, "cannot find score manager in Main Scene");
    }

    // Update is called once per frame
    public void Update()
    {
        // Debug level jumps. GetKeyUp fires once on release, and else-if handles at most one key
        // per frame.
        if(Input.GetKeyUp(KeyCode.F12))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level0Room1);
        }
        else if (Input.GetKeyUp(KeyCode.F1))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level1Room1);
        }
        else if (Input.GetKeyUp(KeyCode.F2))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level2Room1);
            // From level 2 onward the watch is shown after the jump.
            hud.ShowWatch();
        }
        else if (Input.GetKeyUp(KeyCode.F3))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level3Room1);
            hud.ShowWatch();
        }
        else if (Input.GetKeyUp(KeyCode.F5))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level5Room1);
            hud.ShowWatch();
        }
        else if (Input.GetKeyUp(KeyCode.F9))
        {
            this.levelManager.ImmediatelyLoadRoom(RoomName.Level9Room1);
            hud.ShowWatch();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            levelManager.Paused = false;
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void GameOver()
    {
        hud.GameOver();
        levelManager.GameOver();
    }

    public void PresidentGameOver()
    {
        // Marks the player as game over, because this path does not start from the player's own
        // check.
        this.Player.gameover = true;
        hud.PresidentGameOver();
        levelManager.GameOver();
    }
}
