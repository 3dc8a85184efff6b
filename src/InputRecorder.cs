/*
 * Run-length encodes inputs polled from a source: each Record call polls once, counts inputs that
 * compare equal with == to the previous one, and stores a run when the input changes. Eject stores
 * the open run and returns all runs with the starting position, weapon and ammo.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputRecorder
{
    private IPlayerInputSource source;

    private Vector3 startingPosition;
    private Gun.Weapon startingWeapon;
    private int startingAmmo;

    private PlayerInput lastInput;
    private List<InputEvents> inputs = new List<InputEvents>();
    private int repeats = 0;

    public InputRecorder(IPlayerInputSource source, Vector3 startingPosition, Gun.Weapon startingWeapon, int startingAmmo)
    {
        this.source = source;
        this.startingPosition = startingPosition;
        this.startingWeapon = startingWeapon;
        this.startingAmmo = startingAmmo;
    }

    public void Record()
    {
        PlayerInput input = source.GetInput();
        // Example: inputs A, A, A, B store (A, 2) once B arrives; B's run stays open until the
        // next change or Eject.
        if (input == lastInput) {
            repeats++;
        } else {
            if (lastInput != null) {
                Push();
            }
            lastInput = input;
            repeats = 0;
        }
    }

    private void Push()
    {
        inputs.Add(new InputEvents(lastInput, repeats));
        repeats = 0;
    }

    /// <summary>
    /// The run still held in lastInput is pushed first, so the returned list holds every input.
    /// </summary>
    public RecordedInput Eject()
    {
        if (lastInput != null) {
            Push();
        }
        return new RecordedInput(startingPosition, startingWeapon, startingAmmo, inputs.AsReadOnly());
    }

}
