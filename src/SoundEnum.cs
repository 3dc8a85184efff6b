/*
 * Sound names, grouped by comment into music and effects; none comes first, so it is the zero
 * default value.
 */
using UnityEngine;

public enum SoundEnum
{
    //Default Value
    none,
    
    //Interlevel Music
    mars,
    /// <summary>
    /// Values are numbered in order, so inserting a member shifts every later value.
    /// </summary>
    fanfare,
    bolero,
    symphony,
    nocturne,

    //Normal Level Music
    level_normal,
    level_alt_square,
    level_saw,
    level_triangle,
    main_theme,
    boss_theme,
    dies_irae,

    //Sound Effects
    explosion1,
    whoosh1,
    walking,
    transition01Explosion,
    BatDeath,
    BossDeath,
    FlameDeath,
    SlimeDeath,
    DoorUnlock,
    ElevatorMotion,
    ElevatorShake,
    EnemyShoot,
    EnemyHit,
    PlayerShoot,
    PlayerHurt,
    BatteryPickup,
    GunPickup,
    HeartPickup,
    KeyPickup,
    WatchPickup,
    DynamitePickup
}
