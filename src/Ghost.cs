/*
 * Replays a RecordedInput through the BasePlayer logic, so the ghost moves and shoots the way the
 * recorded input does. Start loads the weapon and ammo the recording starts with. It also
 * registers a callback that runs when the recording finishes: the callback moves the ghost back to
 * its start position, restores weapon and ammo, and rewinds, so the replay loops. GetInputSource
 * supplies the recording to the base class in place of live input. The shoot overrides tag each
 * spawned GhostProjectile with enemyInformation so player hits are reported under this ghost.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ghost : BasePlayer
{
    public RecordedInput recording;
    public EnemyInformation enemyInformation;
    public override void Start()
    {
        base.Start();

        // this is needed in order to ensure that recorded shots have limited ammo
        // and to ensure that the Uzi/howevermany shotgun ammo requirement is necessary

        this.currentWeapon = this.recording.StartingWeapon;
        this.ammo = this.recording.StartingAmmo;

        this.recording.OnFinish(() =>
        {
            this.transform.position = this.recording.StartingPosition;
            this.currentWeapon = this.recording.StartingWeapon;
            this.ammo = this.recording.StartingAmmo;
            this.recording.Rewind();
        });
    }
    /// <summary>
    /// Left empty, so reaching a door does nothing for the ghost.
    /// </summary>
    protected override void OnEnterDoor(string _)
    {
    }
    protected override void PlayShootSound(GameObject target)
    {
        // The ghost's shots play at half volume.
        GameManager.Instance.soundManager.AttachSound(target, SoundEnum.PlayerShoot, false, volume: 0.5f);
    }
    protected override IPlayerInputSource GetInputSource()
    {
        return recording;
    }
    protected override GameObject shootBasic(PlayerInput input)
    {
        GameObject toReturn = base.shootBasic(input);
        // Tags only when decAmmo is set, and clears the flag afterward.
        if (toReturn != null && this.decAmmo)
        {
            this.decAmmo = false;
            toReturn.GetComponent<GhostProjectile>().enemyInformation = this.enemyInformation;
        }
        return toReturn;
    }
    protected override List<GameObject> shootShotgun(PlayerInput input)
    {
        List<GameObject> toReturn = base.shootShotgun(input);
        
        // Every pellet in the returned list is tagged, with no decAmmo check.
        if(toReturn != null)
        {
            foreach(GameObject obj in toReturn)
            {
                obj.GetComponent<GhostProjectile>().enemyInformation = this.enemyInformation;
            }
        }
        return toReturn;
    }
    protected override GameObject shootUzi(PlayerInput input)
    {
        GameObject toReturn = base.shootUzi(input);
        if (toReturn != null && this.decAmmo)
        {
            this.decAmmo = false;
            toReturn.GetComponent<GhostProjectile>().enemyInformation = this.enemyInformation;
        }
        return toReturn;
    }
    protected override GameObject shootLaser(PlayerInput input)
    {
        GameObject toReturn = base.shootLaser(input);
        if (toReturn != null && this.decAmmo)
        {
            this.decAmmo = false;
            toReturn.GetComponent<GhostProjectile>().enemyInformation = this.enemyInformation;
        }

        return toReturn;
    }
}
