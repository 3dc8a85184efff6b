using System;
using System.Collections.Generic;
using UnityEngine;

// A recorded run played back a frame at a time: each input for its repeats + 1 frames.
public class RecordedInput : IPlayerInputSource
{
    public readonly Vector3 StartingPosition;
    public readonly Gun.Weapon StartingWeapon;
    public readonly int StartingAmmo;

    private IList<InputEvents> events;
    private int index = 0;
    private int frame = 0;
    private Action onFinish;

    public RecordedInput(Vector3 startingPosition, Gun.Weapon startingWeapon, int startingAmmo, IList<InputEvents> events)
    {
        StartingPosition = startingPosition;
        StartingWeapon = startingWeapon;
        StartingAmmo = startingAmmo;
        this.events = events;
    }

    public PlayerInput GetInput()
    {
        // Past the last input: the finish action usually rewinds, and play goes on from the start.
        if (index >= events.Count && onFinish != null) onFinish();
        if (index >= events.Count) return new PlayerInput(Vector2.zero, new bool[8], false);
        InputEvents current = events[index];
        if (++frame > current.repeats) {
            index++;
            frame = 0;
        }
        return current.input;
    }

    public void OnFinish(Action action) { onFinish = action; }

    public void Rewind() { index = frame = 0; }
}
