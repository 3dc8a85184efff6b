using System.Collections.Generic;
using UnityEngine;

// Moves and shoots from an input source: the Player from the keyboard, a Ghost from a recording.
public abstract class BasePlayer : MonoBehaviour
{
    public int hp = 5;
    public Gun.Weapon currentWeapon = Gun.Weapon.Basic;
    public int ammo = 0;
    public GameObject projectile;
    public float speed = 10f;      // of the bullets
    public float moveSpeed = 4f;

    protected bool decAmmo = false; // set by each shot that spent ammo
    protected Rigidbody2D body;
    private const float UziInterval = 0.1f;
    private float nextUziShot = 0f;

    // Up, left, down, right: the order of PlayerInput.fire.
    private static readonly Vector2[] directions = { new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1), new Vector2(1, 0) };
    private static readonly string[] doorTags = { "EastDoor", "WestDoor", "NorthDoor", "SouthDoor" };

    public virtual void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public virtual void Update()
    {
        if (!GameManager.Instance.levelManager.IsPaused()) MoveAndShoot(GetInputSource().GetInput());
    }

    protected void MoveAndShoot(PlayerInput input)
    {
        body.velocity = input.move * moveSpeed;
        GameObject shot;
        switch (currentWeapon) {
            case Gun.Weapon.Uzi: shot = shootUzi(input); break;
            case Gun.Weapon.Shotgun:
                List<GameObject> pellets = shootShotgun(input);
                shot = (pellets == null) ? null : pellets[0];
                break;
            case Gun.Weapon.Laser: shot = shootLaser(input); break;
            default: shot = shootBasic(input); break;
        }
        if (shot != null) PlayShootSound(shot);
    }

    protected abstract IPlayerInputSource GetInputSource();

    protected abstract void OnEnterDoor(string doorTag);

    private void OnCollisionEnter2D(Collision2D coll)
    {
        string tag = coll.gameObject.tag;
        if (System.Array.IndexOf(doorTags, tag.Replace("Locked", "")) >= 0) OnEnterDoor(tag);
    }

    protected virtual void PlayShootSound(GameObject target)
    {
        GameManager.Instance.soundManager.AttachSound(target, SoundEnum.PlayerShoot);
    }

    // The first direction whose flag is set (offset 0: pressed this frame, 1: held), else zero.
    private Vector2 Aim(PlayerInput input, int offset)
    {
        for (int i = 0; i < directions.Length; i++) {
            if (input.fire[2 * i + offset]) return directions[i];
        }
        return Vector2.zero;
    }

    // A bullet 1 unit from the centre, flying in that direction.
    private GameObject Spawn(Vector2 direction, float bulletSpeed)
    {
        GameObject bullet = Instantiate(projectile, transform.position + (Vector3)direction, Quaternion.identity);
        bullet.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
        return bullet;
    }

    // One round of a weapon with ammo; at 0 it falls back to Basic.
    private void SpendAmmo()
    {
        decAmmo = true;
        if (--ammo <= 0) {
            ammo = 0;
            currentWeapon = Gun.Weapon.Basic;
        }
    }

    protected virtual GameObject shootBasic(PlayerInput input)
    {
        Vector2 direction = Aim(input, 0);
        return (direction == Vector2.zero) ? null : Spawn(direction, speed);
    }

    protected virtual GameObject shootUzi(PlayerInput input)
    {
        Vector2 direction = Aim(input, 1);
        if (direction == Vector2.zero || Time.time < nextUziShot) return null;
        nextUziShot = Time.time + UziInterval;
        SpendAmmo();
        return Spawn(direction, speed);
    }

    protected virtual List<GameObject> shootShotgun(PlayerInput input)
    {
        Vector2 direction = Aim(input, 0);
        if (direction == Vector2.zero) return null;
        SpendAmmo();
        List<GameObject> pellets = new List<GameObject>();
        for (int angle = -15; angle <= 15; angle += 15) {
            pellets.Add(Spawn(Quaternion.Euler(0, 0, angle) * (Vector3)direction, speed));
        }
        return pellets;
    }

    // A bolt twice as fast with three times the damage.
    protected virtual GameObject shootLaser(PlayerInput input)
    {
        Vector2 direction = Aim(input, 0);
        if (direction == Vector2.zero) return null;
        SpendAmmo();
        GameObject bolt = Spawn(direction, 2 * speed);
        bolt.GetComponent<Projectile>().damage *= 3;
        return bolt;
    }

    // Lowers hp, not below 0; 0 when the hit lowered hp, else 1.
    public virtual int LoseHP(int loss)
    {
        int before = hp;
        hp = Mathf.Max(0, hp - loss);
        return (hp < before) ? 0 : 1;
    }

    // A ghost at 0 hp is removed.
    public virtual void CheckGameover()
    {
        if (hp <= 0) Destroy(gameObject);
    }
}
