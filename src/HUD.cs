/*
 * Drives the on-screen HUD. Awake fills Gun's shared sprite table, finds every widget by tag,
 * scene name or child path, and starts with the watch, death screen and boss bar hidden; Start
 * then registers this instance with GameManager. Other code pushes state in through the setters
 * for hearts, ammo, pickups, boss health and the death screen. FixedUpdate turns the watch hands
 * while the watch is shown and ticking, winds them back after ResetWatch, and fades in the death
 * screen that GameOver starts.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
	public Sprite EmptyHeart = null;
  public Sprite FullHeart = null;
  /// <summary>
  /// Read as slots 0 to 3 for Basic, Uzi, Shotgun and Laser, both in Awake and in SetImage, so it
  /// needs at least four entries.
  /// </summary>
  public Sprite[] gun_sprites;
  public Sprite watchBGSprite = null;
	public GameObject deathScreenTitle = null;


	private GameObject watch = null;
	private GameObject watchbg = null;
	/// <summary>
	/// FixedUpdate turns hands[0] by the full angle and hands[1] by a twelfth of it, so the order
	/// of the tag search decides which hand is which.
	/// </summary>
	private GameObject[] hands;
	/// <summary>
	/// Any order works here; SetPlayerHealth reads each heart's slot from the last character of its
	/// name.
	/// </summary>
	private GameObject[] hearts;
	private GameObject ammo;
  private GameObject ammoImage;
	private GameObject deathScreen = null;
	private GameObject bg = null;
	private GameObject scroll;
	private GameObject battery = null;
  private GameObject key;
  private GameObject singleDynamite;
  private GameObject multipleDynamite;
  private Animator animator;
	private Animator test0;

	private GameObject bgHealthBar;
	private GameObject greenHealthBar;
	private GameObject yellowHealthBar;
	private GameObject redHealthBar;


  private bool deathscreenanimation;
  private float deathscreentimer;
  private bool _hasBattery;

  public bool HasBattery { get { return _hasBattery; } }

  /// <summary>
  /// Big-hand angle in degrees; it wraps at 4320, twelve full turns, which is exactly one turn of
  /// the small hand at angle / 12.
  /// </summary>
  private float angle = 0.0f;
  private bool ticking = true;
  private bool rewinding = false;
  private float rewindSpeed = 0.0f;

  // Use this for initialization
  public void Awake()
  {
    // Gun.sprites is static, so these entries are set only once some HUD has woken.
    Gun.sprites[(int) Gun.Weapon.Basic] = gun_sprites[0];
    Gun.sprites[(int) Gun.Weapon.Uzi] = gun_sprites[1];
    Gun.sprites[(int) Gun.Weapon.Shotgun] = gun_sprites[2];
    Gun.sprites[(int) Gun.Weapon.Laser] = gun_sprites[3];

        watch = GameObject.FindWithTag("Watch");
        Assert.IsNotNull(watch, "couldn't find watch");
        watchbg = GameObject.FindWithTag("WatchBG");
        Assert.IsNotNull(watchbg, "couldn't find watch background");

	      hands = GameObject.FindGameObjectsWithTag("WatchHand");
        Assert.IsTrue(hands.Length != 0, "couldn't find watch hands");

        hearts = GameObject.FindGameObjectsWithTag("HUDHeart");
        Assert.IsTrue(hearts.Length != 0, "couldn't find HUD hearts");

        ammo = GameObject.FindWithTag("HUDAmmo");
        Assert.IsNotNull(ammo, "couldn't find ammo");
        ammoImage = GameObject.FindWithTag("HUDAmmoImage");
        Assert.IsNotNull(ammoImage, "couldn't find ammo image");

        deathScreen = GameObject.FindWithTag("DeathScreen");
        Assert.IsNotNull(deathScreen, "couldn't find death screen");
        bg = GameObject.Find("Background");
        Assert.IsNotNull(bg, "couldn't find background");
        scroll = GameObject.Find("Scroll");
        Assert.IsNotNull(scroll, "couldn't find scroll");

        battery = transform.Find("battery").gameObject;
        Assert.IsNotNull(battery, "couldn't find battery");

        animator = watchbg.GetComponent<Animator>();
        Assert.IsNotNull(animator, "couldn't find watch animator");

        key = transform.Find("Key").gameObject;
        Assert.IsNotNull(key, "couldn't find Key");

        singleDynamite = transform.Find("SingleDynamite").gameObject;
        Assert.IsNotNull(singleDynamite, "couldn't find singleDynamite");
        
        multipleDynamite = transform.Find("MultipleDynamite").gameObject;
        Assert.IsNotNull(multipleDynamite, "couldn't find multipleDynamite");
				
				bgHealthBar = findHealthBar("BG");
				greenHealthBar = findHealthBar("Green");
				yellowHealthBar = findHealthBar("Yellow");
				redHealthBar = findHealthBar("Red");

      deathscreenanimation = false;

      HideWatch();
      HideDeathScreen();

			SetBossHealthBar(false);
  }
	
	/// <summary>
	/// Returns the first object tagged healthBar whose name matches exactly; with no match the
	/// assertion fails and null is returned.
	/// </summary>
	private GameObject findHealthBar(string name)
	{
		GameObject[] healthBars = GameObject.FindGameObjectsWithTag("healthBar");
		Assert.IsTrue(healthBars.Length != 3, "couldn't find health bars");
		
		foreach(GameObject healthBar in healthBars) {
			if (healthBar.name == name) {
					return healthBar;
			}
		}
		Assert.IsTrue(false, "couldn't find health bar with name: " + name);
		return null;
	}

  public void Start()
  {
    GameManager.Instance.hud = this;
  }
  public void FixedUpdate()
  {
    // The hands stay still while the death screen is up, since ShowDeathScreen clears ticking, and
    // while the watch is hidden.
    if (watch.activeSelf && ticking) {
      if (!rewinding) {
        // Half a degree per fixed step: at a 0.02 s step that is 25 degrees a second, a full
        // big-hand turn in 14.4 seconds.
        angle = (angle + .5f) % 4320;
      } else {
        angle -= rewindSpeed;
        if (angle <= 0.0f) {
          rewinding = false;
          angle = 0.0f;
        }
      }
      // Angles are negated because a positive z rotation turns counter-clockwise.
      hands[0].transform.rotation = Quaternion.Euler(0, 0, -angle);
      // Example: angle 720 leaves the big hand at two full turns and puts the small hand at 60
      // degrees.
      float smallhand = (angle / 12.0f) % 360;
      hands[1].transform.rotation = Quaternion.Euler(0, 0, -smallhand);
    }

    if(deathscreenanimation) {
      SetShatter(true);
      if(deathscreentimer < 0.6) {
        Color bgcol = bg.GetComponent<Image>().color;
        Color scrollcol = scroll.GetComponent<Image>().color;

        // The background fades to half the scroll's alpha: at timer 0.4 it is 0.2 against the
        // scroll's 0.4.
        bgcol.a = (deathscreentimer / 2);
        scrollcol.a = deathscreentimer;

        bg.GetComponent<Image>().color = bgcol;
        scroll.GetComponent<Image>().color = scrollcol;

        // Grows by a quarter of each fixed step, so reaching 0.6 takes 2.4 seconds of game time.
        deathscreentimer += Time.fixedDeltaTime / 4;
      } else {
        deathscreenanimation = false;
      }
    }
  }

  public void ResetWatch()
  {
    // A call during a rewind is ignored, so the speed is not recomputed mid-rewind.
    if (!rewinding) {
      rewinding = true;
      // 2 / fixedDeltaTime is the number of fixed steps in two seconds, matching the two-second
      // rewind sound; e.g. angle 300 at a 0.02 s step gives 3 degrees per step over 100 steps.
      rewindSpeed = angle / (2 / Time.fixedDeltaTime);
      SoundManager.Instance.RewindSoundTrack(2.0f);
      watchbg.GetComponent<Image>().sprite = watchBGSprite;
    }
  }


	public void HideWatch()
	{
    watchbg.GetComponent<Image>().sprite = watchBGSprite;
		watch.SetActive(false);
	}

	public void ShowWatch()
	{
		watch.SetActive(true);
	}

	public void HideDeathScreen()
	{
    ticking = true;
    deathscreenanimation = false;
    deathScreen.SetActive(false);
    SetShatter(false);
	}

	public void ShowDeathScreen()
	{
    ticking = false;
    deathScreen.SetActive(true);
	}

  public void SetShatter(bool shatter)
  {
    animator.SetBool("isShatter", shatter);
  }

  public void SetPlayerHealth(int hp)
	{
      Assert.IsTrue(0 <= hp && hp <= 5, "hearts must be between 0 and 5");

      // hearts may be in any order in hierarchy but have unique heartIndex
      for (int i = 0; i < hearts.Length; i++) {
          string heartName = hearts[i].name;
          // The name's last character is a 1-based slot, so a heart whose name ends in 3 gets
          // index 2 and is full only when hp is 3 or more; a name not ending in a digit makes
          // int.Parse throw.
          int heartIndex = int.Parse(heartName.Substring(heartName.Length - 1)) - 1;

          SetHeartFull(hearts[i], hp > heartIndex);
      }
	}

  protected void SetHeartFull(GameObject heart, bool isFull)
  {
    Image[] images = heart.GetComponentsInChildren<Image>();
    foreach (Image image in images) {
        image.sprite = (isFull ? FullHeart : EmptyHeart);
    }
  }

  public void SetPlayerAmmo(int bullets, Gun.Weapon weapon)
  {
    Text t = ammo.GetComponent<Text>();
    // Zero or fewer bullets stands for the unlimited basic gun: it shows the infinity sign at y
    // -186 rather than -174 and the Basic image, whatever weapon was passed.
    if (bullets <= 0) {
      t.text = "∞";
      Vector3 pos = t.rectTransform.anchoredPosition3D;
      pos[1] = -186f;
      t.rectTransform.anchoredPosition3D = pos;
      SetImage(Gun.Weapon.Basic);
    } else {
      t.text = "" + bullets;
      Vector3 pos = t.rectTransform.anchoredPosition3D;
      pos[1] = -174f;
      t.rectTransform.anchoredPosition3D = pos;
      SetImage(weapon);
    }
  }

  public void SetBossHealthBar(bool active)
  {
    bgHealthBar.SetActive(active);
    greenHealthBar.SetActive(active);
    yellowHealthBar.SetActive(active);
    redHealthBar.SetActive(active);

    // ChangeBarWidth(1, 1, 0, 1) gives a fill of (1 - 0) / (1 - 0) = 1, so each coloured bar
    // starts full.
    ChangeBarWidth(1, 1, 0, 1, greenHealthBar);
    ChangeBarWidth(1, 1, 0, 1, yellowHealthBar);
    ChangeBarWidth(1, 1, 0, 1, redHealthBar);
  }

  public void UpdateBossHealthBar(int hp, int initialHP, int checkOne, int checkTwo)
  {
    // check one is the first appearance of a different colour
    // check two is the second
    if (hp >= checkOne) {
      ChangeBarWidth(hp, initialHP, checkOne, initialHP, greenHealthBar);
    } else if (hp >= checkTwo) {
      ChangeBarWidth(hp, initialHP, checkTwo, checkOne, yellowHealthBar);
    } else {
      ChangeBarWidth(hp, initialHP, 0, checkTwo, redHealthBar);
    }
  }

  private void ChangeBarWidth(int hp, int initialHP, int checkPoint, int previousCheckPoint, GameObject healthBar)
  {
    // Fill is the part of this band left, (hp - checkPoint) / (previousCheckPoint - checkPoint),
    // floored at 0 when hp is below the band.
    float healthChunk = previousCheckPoint - checkPoint;
    float remaining = hp - checkPoint;
    if (remaining < 0.0f) {
      remaining = 0.0f;
    }

    float fill = remaining / healthChunk;

    healthBar.GetComponent<Image> ().fillAmount = fill;
  }

  public void GiveBattery(bool hasBattery)
  {
    _hasBattery = hasBattery;
    battery.SetActive (hasBattery);
  }

  public void GiveKey (bool hasKey){
    key.SetActive (hasKey);
  }

  public void GiveSingleDynamite (bool hasSingleDynamite){
    singleDynamite.SetActive (hasSingleDynamite);
  }

  public void GiveMultipleDynamite (bool hasMultipleDynamite){
    multipleDynamite.SetActive (hasMultipleDynamite);
  }

  private void SetImage(Gun.Weapon weapon)
  {
    Image image = ammoImage.GetComponent<Image>();
    Sprite sprite;
    // Uses the same slots Awake wrote into Gun.sprites; any other weapon value falls back to the
    // Basic sprite.
    switch(weapon) {
      case Gun.Weapon.Basic:   sprite = gun_sprites[0]; break;
      case Gun.Weapon.Uzi:     sprite = gun_sprites[1]; break;
      case Gun.Weapon.Shotgun: sprite = gun_sprites[2]; break;
      case Gun.Weapon.Laser:   sprite = gun_sprites[3]; break;
      default:                 sprite = gun_sprites[0]; break;
    }
    image.sprite = sprite;
  }

	/// <summary>
	/// Sets the default title last, so PresidentGameOver can run all of this and then overwrite
	/// only the title.
	/// </summary>
	public void GameOver() {
		ShowDeathScreen();
    	deathscreenanimation = true;
    	deathscreentimer = 0;
    	UpdateDeathScreen();
    	GameManager.Instance.ScoreManager.pause();
		UpdateTitle("YOU DIED! YOU'RE A MESS!");
	}


	public void PresidentGameOver() {
		GameOver();
		UpdateTitle("MISSION FAILED! THE PRESIDENT IS DEAD!");
	}

	public void UpdateTitle(string title) {
		Text deathTitle = deathScreenTitle.GetComponent<Text>();
		deathTitle.text = title;
	}

	public void UpdateDeathScreen() {
		// Each text is found by tag on every call, and FindWithTag returns only active objects, so
		// all five tagged texts must be active when this runs.
		Text killedBy = GameObject.FindWithTag("KilledBy").GetComponent<Text>();
		killedBy.text = "Killed By: " + GameManager.Instance.statsManager.killedBy;

		Text enemiesKilledC = GameObject.FindWithTag("EnemiesKilled").GetComponent<Text>();
		enemiesKilledC.text = "Enemies Killed: " + GameManager.Instance.statsManager.enemiesKilled;

		Text shotsFiredC = GameObject.FindWithTag("ShotsFired").GetComponent<Text>();
		shotsFiredC.text = "Shots Fired: " + GameManager.Instance.statsManager.shotsFired;

		Text accuracyC = GameObject.FindWithTag("Accuracy").GetComponent<Text>();
			// Read as floats so the division keeps its fraction: 2 hits from 3 shots gives 66.67,
			// cut to 66 by the cast; no shots leaves 0.
			float shotsHit = GameManager.Instance.statsManager.shotsHit;
			float shotsFired = GameManager.Instance.statsManager.shotsFired;
			int accuracy = 0;
			if (shotsFired != 0) {
				accuracy = (int)(shotsHit/shotsFired * 100);
			}
			string accuracyMessage = GetAccuracyMessage(accuracy);
		accuracyC.text =  "Accuracy: " + accuracy + "% " + accuracyMessage;

		Text betrayalsC = GameObject.FindWithTag("Betrayals").GetComponent<Text>();
		betrayalsC.text = "Betrayals: " +  GameManager.Instance.statsManager.betrayals;
	}

	private string GetAccuracyMessage(int accuracy)
	{
		// Ten-percent bands; a value above 100, reachable only when hits exceed shots, gets its
		// own message.
		if (accuracy < 10) {
		    return "[Poor]";
		} else if (accuracy < 20) {
		    return "[Just terrible]";
		} else if (accuracy < 30) {
		    return "[Aim much?]";
		} else if (accuracy < 40) {
		    return "[Weak sauce]";
		} else if (accuracy < 50) {
		    return "[Where's the barn?]";
		} else if (accuracy < 60) {
		    return "[F-]";
		} else if (accuracy < 70) {
		    return "[Getting there]";
		} else if (accuracy < 80) {
		    return "[C's get degrees!]";
		} else if (accuracy < 90) {
		    return "[Decent]";
		} else if (accuracy < 100) {
		    return "[Mildly Impressive]";
		} else if (accuracy == 100) {
		    return "[You cleaned up]";
		} else {
		    return "[#ShotgunSkillz]";
		}
	}
}
