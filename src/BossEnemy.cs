/*
 * Runs a boss that fires patterned projectile attacks and changes phase at two health checkpoints.
 * Each frame Update waits out snoozeTime and lets a running Attack finish. It then counts frames
 * in ShouldShoot and starts a random Attack from the pool as a coroutine. When hp lands exactly on
 * a checkpoint value, LoseHP adds a new attack, stops the current one, puts the boss and the eye
 * enemies to sleep and sets invulnerable until WakeUp is called. The attack builders turn angle
 * lists into Shot lists and wrap them in an Attack bound to this animator and a trigger name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class BossEnemy : BaseEnemy
{
    public EnemyInformation enemyInformation;
    public List<GameObject> forceFields;

    /// <summary>
    /// ChooseAttack picks from this pool uniformly; it starts with two attacks and gains one at
    /// each checkpoint.
    /// </summary>
    List<Attack> attacks;       // A list of the attacks this boss enemy can do
    Attack currentAttack;

    Coroutine attackCoroutine;

    public GameObject projectile;

    public int checkPointOneHealth;
    public int checkPointTwoHealth;

    public GameObject checkPointOneDialogue;
    public GameObject checkPointTwoDialogue;
    public GameObject dynamiteOneDialogue;
    public GameObject dynamiteTwoDialogue;

    public GameObject deathDialogue;

    public GameObject explosion;
    ArrayList explosions = new ArrayList();


    public bool invulnerable;
    /// <summary>
    /// Frames to wait before the first attack. WakingUp counts it down to -1, so a value of 0 still
    /// costs one frame.
    /// </summary>
    public int snoozeTime = 0;
    int initialHP;
    /// <summary>
    /// Frames counted by ShouldShoot between the end of one attack and the start of the next; with
    /// 150, the 151st idle call fires.
    /// </summary>
    public int frequency = 150;
    int shotLag = 0;

    public int eyeSleepTime = 750;
    public int secondEyeSleepTime = 650;
    public int thirdEyeSleepTime = 500;

    int checkPoint = 0;

    protected override void Start() {
        SetForceFields(true);
        attacks = new List<Attack>();
        SetUpAttacks();
        initialHP = hp;
        GameManager.Instance.hud.SetBossHealthBar(true);
    }

    private void OnDisable() {
        GameManager.Instance.hud.SetBossHealthBar(false);
    }
    public void Update() {
        // Dont do things when paused
        if (GameManager.Instance.levelManager.IsPaused())
        {
            return;
        }
        // The snooze countdown must come first, and while an Attack is still shooting the shot
        // counter does not advance; currentAttack is tested with Unity's object-to-bool check.
        if (WakingUp()) {
        } else if (currentAttack && currentAttack.stillShooting) {
            // do nothing
        } else if (ShouldShoot()) {
            currentAttack = ChooseAttack();
            attackCoroutine = StartCoroutine(currentAttack.LaunchAttack());
        }
    }

    public void CheckPointOne() {
        invulnerable = true;
        checkPoint = 1;
        attacks.Add(BackAndForthAttack());
        // Stopping the coroutine mid-attack can leave that Attack's stillShooting true; clearing
        // currentAttack keeps Update from waiting on it forever.
        if (attackCoroutine != null) {
            StopCoroutine(attackCoroutine);
            currentAttack = null;
        }

        animator.SetTrigger("Sleep");
        SleepEyes();

        // Without single dynamite the first force field is turned off; with it, only the dynamite
        // dialogue is shown and the field stays.
        if (!PlayerHasSingleDynamite()) {
            checkPointOneDialogue.SetActive(true);
            forceFields[0].SetActive(false);
        } else {
            dynamiteOneDialogue.SetActive(true);
        }
    }

    public void CheckPointTwo() {
        checkPoint = 2;
        invulnerable = true;
        attacks.Add(GapArcAttack());
        if (attackCoroutine != null) {
            StopCoroutine(attackCoroutine);
            currentAttack = null;
        }

        animator.SetTrigger("Sleep");
        SleepEyes();

        // Same branching as CheckPointOne, but on the multiple-dynamite flag and the second force
        // field.
        if (!PlayerHasMultipleDynamite()) {
            checkPointTwoDialogue.SetActive(true);
            forceFields[1].SetActive(false);
        } else {
            dynamiteTwoDialogue.SetActive(true);
        }
    }

    public void WakeUp() {
        invulnerable = false;
        StartCoroutine(SetOffExplosion(0.2f, 8));

        animator.SetTrigger("Wake");
        WakeEyes();
    }

    /// <summary>
    /// Spawns each explosion at a random point within one unit of the boss and plays the sound on
    /// about half of them, since Random.Range(0, 2) yields 0 or 1. The stored explosions are
    /// destroyed only after all have spawned.
    /// </summary>
    private IEnumerator SetOffExplosion(float waitTime, int numExplosions) {
        for (int i = 0; i < numExplosions; i++) {
            explosions.Add(Instantiate(explosion, (Vector2) transform.position + Random.insideUnitCircle, Quaternion.identity));
            if (Random.Range(0, 2) == 0) {
                SoundManager.Instance.AttachSound(this.gameObject, SoundEnum.transition01Explosion);
            }
            yield return new WaitForSeconds(waitTime);
        }
        foreach (GameObject explosion in explosions) {
            Destroy(explosion);
        }
    }

    protected void SleepEyes() {
        // Only objects tagged Enemy that also have a SleepingEnemy are affected: each gets
        // timeToSleep set to int.MaxValue before Die is called.
        GameObject[] eyes = GameObject.FindGameObjectsWithTag("Enemy");
        SleepingEnemy sleepingEnemyScript = null;
        foreach(GameObject eye in eyes) {
            sleepingEnemyScript = eye.GetComponent<SleepingEnemy>();
            if (sleepingEnemyScript != null) {
                sleepingEnemyScript.timeToSleep = int.MaxValue;
                sleepingEnemyScript.Die();
            }
        }
    }

    protected void WakeEyes() {
        GameObject[] eyes = GameObject.FindGameObjectsWithTag("Enemy");
        SleepingEnemy sleepingEnemyScript = null;
        foreach(GameObject eye in eyes) {
            sleepingEnemyScript = eye.GetComponent<SleepingEnemy>();
            if (sleepingEnemyScript != null) {
                // timeToSleep resets to eyeSleepTime at every wake-up; only sleepTime shortens as
                // checkPoint rises, which gives 750, 650 and 500 with the defaults.
                sleepingEnemyScript.timeToSleep = eyeSleepTime;
                switch (checkPoint)
                {
                    case 0: 
                        sleepingEnemyScript.sleepTime = this.eyeSleepTime;
                        break;
                    case 1: 
                        sleepingEnemyScript.sleepTime = this.secondEyeSleepTime;
                        break;
                    case 2: 
                        sleepingEnemyScript.sleepTime = this.thirdEyeSleepTime;
                        break;
                    default: 
                        sleepingEnemyScript.sleepTime = this.eyeSleepTime;
                        break;
                }
            }
        }
    }
/* ---------------------------------------------------------------------- */

    public override bool LoseHP(int loss) {
        // While invulnerable, every hit is ignored but true is still returned.
        if (!invulnerable) {
            hp -= loss;
            GameManager.Instance.hud.UpdateBossHealthBar(hp, initialHP, this.checkPointOneHealth, this.checkPointTwoHealth);

            // Death is checked first. Checkpoints fire only when hp lands exactly on their value;
            // for example, with a checkpoint at 20, a hit of 3 from 22 to 19 passes it by.
            if (hp <= 0) {
                bool died = Die();
                Assert.IsTrue(died);
            } else if (hp == checkPointOneHealth) {
                CheckPointOne();
            } else if (hp == checkPointTwoHealth) {
                CheckPointTwo();
            }

            return true;
        } else {
            return true;
        }
    }

/* ---------------------------------------------------------------------- */

    private bool PlayerHasSingleDynamite() {
        return GameManager.Instance.Player.hasSingleDynamite;
    }

    private bool PlayerHasMultipleDynamite() {
        return GameManager.Instance.Player.hasMultipleDynamite;
    }

    /// <summary>
    /// Returns false without counting while invulnerable, so sleep phases build up no shot lag.
    /// </summary>
    private bool ShouldShoot() {
        if (invulnerable) {
            return false;
        } else if (shotLag >= frequency) {
            shotLag = 0;
            return true;
        } else {
            shotLag++;
            return false;
        }
    }

    private bool WakingUp() {
        if (snoozeTime >= 0) {
            snoozeTime--;
            return true;
        } else {
            return false;
        }
    }

    public Attack ChooseAttack() {
        // Random.Range with ints excludes the upper bound, so every attack in the pool, including
        // those added at checkpoints, is equally likely.
        return attacks[Random.Range(0, attacks.Count)];
    }

    /// <summary>
    /// Replaces the base death rather than extending it, so the boss is not destroyed. Its collider
    /// is disabled, invulnerable makes LoseHP ignore further hits, and the running attack is
    /// stopped.
    /// </summary>
    public override bool Die() {
        GameManager.Instance.ScoreManager.AddScore(1000);
        PolygonCollider2D collider = this.gameObject.GetComponent<PolygonCollider2D>();
        collider.enabled = false;

        GameManager.Instance.hud.SetBossHealthBar(false);             
        SetForceFields(false);
        animator.SetTrigger("Die");
        deathDialogue.SetActive(true);
        invulnerable = true;
        if (attackCoroutine != null) {
            StopCoroutine(attackCoroutine);
        }
        return true;
    }

    private void SetForceFields(bool active) {
        foreach(GameObject forceField in forceFields) {
            forceField.SetActive(active);
        }
    }

/* ---------------------------------------------------------------------- */

    private void SetUpAttacks() {
        attacks.Add(QuadArcAttack());
        attacks.Add(QuadZigZagAttack());
    }

    /* ---------------------------------------------------------------------- */

    private Attack QuadZigZagAttack() {
        // Angles 90 to 270 in steps of 10 give 19 shots; forward, reversed, forward and reversed
        // again makes 76 shots, each with a wait of 0.1.
        List<float> angles = GenerateAnglesWithOffset(90, 270, 10);
        List<float> newAngles = new List<float>(angles);
        newAngles.Reverse();
        List<float> angles2 = new List<float>(angles);
        angles2.AddRange(newAngles);
        angles2.AddRange(angles);
        angles2.AddRange(newAngles);
        List<Shot> shots = GenerateShotsWithConstantWaitTime(angles2, 0.1f, 2f); 
        return CreateAttackFromShotsList(shots, "StartAttack1");
    }

    private Attack QuadArcAttack() {
        // 90 to 280 in steps of 12 stops at 270, giving 16 angles; the second arc is offset by 5
        // degrees, from 95 to 275, also 16 angles.
        List<float> angles = GenerateAnglesWithOffset(90, 280, 12);
        List<float> angles2 = GenerateAnglesWithOffset(95, 280, 12);

        // Each 16-shot arc has no wait except on its last shot, which is set to 1. Appending the
        // list to itself gives 64 shots, and the second half holds the same Shot objects.
        List<Shot> shots = GenerateShotsWithConstantWaitTime(angles, 0, 2f);
        shots[shots.Count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles2, 0, 2f));
        shots[shots.Count - 1].SetWaitTime(1);
        shots.AddRange(shots);
        return CreateAttackFromShotsList(shots, "StartAttack2");
    }

    private Attack BackAndForthAttack() {
        List<float> angles = GenerateAnglesWithOffset(90, 150, 5);
        List<float> angles2 = GenerateAnglesWithOffset(150, 210, 5);
        List<float> angles3 = GenerateAnglesWithOffset(210, 270, 5);

        // Builds three 13-angle sectors: 90-150, 150-210 and 210-270. Sectors one and three form
        // one 26-shot batch ending in wait 1, then sector two also ends in wait 1. These 39 shots
        // are repeated as the same objects, so setting the 78th shot touches the 39th again.
        // Sectors one and three follow once more with no wait set, for 104 shots in all.
        List<Shot> shots = GenerateShotsWithConstantWaitTime(angles, 0, 2f);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles3, 0, 2f));
        shots[shots.Count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles2, 0, 2f));
        shots[shots.Count - 1].SetWaitTime(1);
        shots.AddRange(shots);
        shots[shots.Count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles, 0, 2f));
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles3, 0, 2f));
        return CreateAttackFromShotsList(shots, "StartAttack3");
    }

    private Attack GapArcAttack() {
        // 37 angles from 90 to 270 in steps of 5. Each of the four arcs drops five consecutive
        // shots, alternating between indices 10-14 (140-160 degrees) and indices 20-24 (190-210
        // degrees).
        List<float> angles =  GenerateAnglesWithOffset(90, 270, 5);

        List<Shot> shots = GenerateShotsWithConstantWaitTime(angles, 0, 2f);
        shots.RemoveRange(10,5);
        int count = shots.Count;
        shots[count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles, 0, 2f)); 
        // count marks where the newly added arc starts, so count + 20 and count + 10 index into
        // it. The totals run 32, 64, 96 and 128 shots, and only the first three arcs end with a
        // wait of 1.
        shots.RemoveRange(count + 20,5);
        count = shots.Count;
        shots[count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles, 0, 2f));
        shots.RemoveRange(count + 10,5);
        count = shots.Count;
        shots[count - 1].SetWaitTime(1);
        shots.AddRange(GenerateShotsWithConstantWaitTime(angles, 0, 2f)); 
        shots.RemoveRange(count + 20,5); 
        count = shots.Count;

        return CreateAttackFromShotsList(shots, "StartAttack4");
    }


    /// <summary>
    /// Includes endVal when the stepping lands on it; for example, (90, 270, 10) gives 90, 100, ...
    /// 270. The loop needs a positive step to end.
    /// </summary>
    private List<float> GenerateAnglesWithOffset(float startVal, float endVal,  float step) {
        List<float> angles = new List<float>();
        for (float i = startVal; i <= endVal; i+= step) {
            angles.Add(i);
        }
        return angles;
    }

    private List<Shot> GenerateShotsWithConstantWaitTime(List<float> angles, float waitTime, float speed) {
        List<Shot> shots = new List<Shot>();
        Shot newShot;
        foreach(float angle in angles) {
            // Each angle gets its own Shot, so a later SetWaitTime changes only that one shot.
            newShot = (Shot) ScriptableObject.CreateInstance("Shot");
            newShot.SetValues(this.gameObject.transform, angle, speed, waitTime, this.projectile, enemyInformation);
            shots.Add(newShot);
        }
        return shots;
    }

    private Attack CreateAttackFromShotsList(List<Shot> shots, string trigger) {
        // Attack pulses this trigger halfway through each positive wait returned by Shot.Shoot, so
        // shots with no wait fire without animating.
        Attack attack = (Attack) ScriptableObject.CreateInstance("Attack");
        attack.SetValues(shots, this.animator, trigger);
        return attack;
    }
}
